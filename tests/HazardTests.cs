/*
 * Plays track one through the frame loop and checks its hazards and props: the player's rocket and
 * blast, the grinder, the turret, healthbars, mouse look, water renderers and the blast tire.
 * Tests act through Host input or by setting bodies directly, wait whole frames, then check
 * transforms, velocities or printed sounds.
 */
using Assets;
using UnityEngine;
using Xunit;

public class HazardTests
{
    /// <summary>
    /// World direction of the transform's local x axis, used to place objects beside a car and to
    /// read which way a healthbar faces.
    /// </summary>
    private static Vector3 Side(Transform t) => t.rotation * new Vector3(1, 0, 0);

    [Fact]
    public void RocketLaunchesWithItsTrailAndRemovesItselfUnhit()
    {
        var game = Play.Race(1);
        Host.Press(KeyCode.LeftControl);
        Play.Wait(0.1f);
        Host.Release(KeyCode.LeftControl);
        Assert.True(Play.Printed("sound rocket_launch"));
        var rocket = Play.Find("Rocket");
        Assert.True(game.car.transform.InverseTransformPoint(rocket.transform.position).z > 3);
        Assert.Equal(rocket.transform.position, Play.Find("SmokeTrail").transform.position);
        // A destroyed object tests false, so these two checks place the rocket's end between 3.8
        // and 4.0 s after the key is released.
        Play.Wait(3.8f);
        Assert.True(rocket);
        Play.Wait(0.2f);
        Assert.False(rocket);
    }

    // Push of a rocket at rocketAt moving at velocity on a rival at rivalAt: within 15, harder
    // when nearer, with nearer than 5 counted as 5; then spread over one step of a 100 kg car
    // with drag 1.5.
    private static Vector3 Push(Vector3 rocketAt, Vector3 velocity, Vector3 rivalAt)
    {
        float d = Vector3.Distance(rocketAt, rivalAt);
        if (d >= 15)
            return Vector3.zero;
        // A rival 3 away counts as 5 away, which caps how hard the push can get.
        d = Mathf.Clamp(d, 5, 15);
        // For a rival 10 straight ahead of a resting rocket: offset (0,0,10) plus lift (0,0.1,0),
        // over 10, times 10000 gives (0,100,10000); times 0.0002 and then 0.97 gives a velocity of
        // (0,0.0194,1.94).
        var force = (rivalAt - rocketAt + velocity / d + new Vector3(0, 1 / d, 0)) / d * 10000;
        return force * (0.02f / 100) * (1 - 1.5f * 0.02f);
    }

    [Fact]
    public void RocketExplodesOnContactAndPushesRivalsByDistance()
    {
        var game = Play.Race(1);
        var car = game.car.transform;
        var rivals = game.enemies;
        // Rivals 8 ahead of the car, one in line, one 10 to the right and one 20 to the left, so
        // the blast reaches them at different distances.
        var places = new[] { car.position + car.forward * 8, car.position + car.forward * 8 + Side(car) * 10, car.position + car.forward * 8 - Side(car) * 20 };
        for (int i = 0; i < 3; i++)
        {
            // With no engine power or speed, a rival's velocity after the blast is the push alone.
            rivals[i].enginePower = 0;
            rivals[i].rigidbody.position = places[i];
            rivals[i].rigidbody.velocity = Vector3.zero;
        }
        Host.Press(KeyCode.LeftControl);
        Play.Wait(0.02f);
        Host.Release(KeyCode.LeftControl);
        var rocket = Play.Find("Rocket");
        // Frames pass until contact destroys the rocket; its last position and velocity feed Push,
        // and the one further frame below applies the blast.
        while (rocket)
            Play.Wait(0.02f);
        Assert.True(Play.Find("Detonator"));
        var at = rocket.rigidbody.position;
        var velocity = rocket.rigidbody.velocity;
        Play.Wait(0.02f);
        for (int i = 0; i < 3; i++)
        {
            var expected = Push(at, velocity, places[i]);
            Assert.True(Vector3.Distance(expected, rivals[i].rigidbody.velocity) < 0.01f, i + ": " + expected + " " + rivals[i].rigidbody.velocity);
        }
        // Besides matching Push, the rival in line must move faster than the one 10 aside, and the
        // one 20 aside must not move at all.
        Assert.True(rivals[0].rigidbody.velocity.magnitude > rivals[1].rigidbody.velocity.magnitude);
        Assert.Equal(Vector3.zero, rivals[2].rigidbody.velocity);
    }

    [Fact]
    public void GrinderKnocksCarsAndVehiclesAndLeavesOthers()
    {
        Play.Start(1);
        var grinder = Play.Find("Grinder").transform;
        var car = Play.Game().car;
        var vehicle = Play.Find("Vehicle");
        var other = new GameObject("Crate");
        other.AddComponent(typeof(Rigidbody));
        ((SphereCollider)other.AddComponent(typeof(SphereCollider))).radius = 1;
        var side = Side(car.transform);
        // Car and vehicle sit 2 to either side of the grinder and the crate 2 above it; after two
        // frames car and vehicle move straight away from it at 5.82, while the crate keeps still.
        car.rigidbody.position = grinder.position - side * 2;
        vehicle.rigidbody.position = grinder.position + side * 2;
        other.rigidbody.position = grinder.position + Vector3.up * 2;
        Play.Wait(0.04f);
        Assert.True(Vector3.Distance(-side * 5.82f, car.rigidbody.velocity) < 0.01f);
        Assert.True(Vector3.Distance(side * 5.82f, vehicle.rigidbody.velocity) < 0.01f);
        Assert.Equal(Vector3.zero, other.rigidbody.velocity);
    }

    [Fact]
    public void TurretTurnsTowardTheCarKeepingItsMountsRoll()
    {
        Play.Start(1);
        // The mount rolls 10 degrees about z; the turret must keep that roll while turning, still
        // off aim after 0.1 s and on aim 3 s later.
        Play.Find("TurretMount").transform.rotation = Quaternion.AngleAxis(10, new Vector3(0, 0, 1));
        var turret = Play.Find("Turret").transform;
        var car = Play.Game().car.transform;
        Play.Wait(0.1f);
        var aim = (car.position - turret.position).normalized;
        Assert.True(Vector3.Distance(aim, turret.forward) > 0.1f);
        Play.Wait(3f);
        Assert.True(Vector3.Distance(aim, turret.forward) < 0.01f);
        Assert.Equal(10f, turret.rotation.eulerAngles.z, 1);
    }

    [Fact]
    public void HealthbarsFaceTheCameraTurnedAQuarter()
    {
        Play.Start(1);
        var bar = Play.Find("Healthbar").transform;
        var cam = ((Camera)Object.FindObjectOfType(typeof(Camera))).transform;
        Play.Wait(0.02f);
        var toCam = (cam.position - bar.position).normalized;
        // The bar's side axis, not its forward axis, must point at the camera.
        Assert.True(Vector3.Distance(toCam, Side(bar)) < 0.01f);
    }

    [Fact]
    public void MouseTurnsTheLookWithMomentum()
    {
        Play.Start(1);
        var look = Play.Find("InsideCarCam").transform;
        Host.Mouse(30, 0);
        Play.Wait(0.02f);
        // Each expected yaw is 0.9 times the one before it: 30, then 27, then 24.3.
        Assert.Equal(27f, look.localRotation.eulerAngles.y, 2);
        Play.Wait(0.02f);
        Assert.Equal(24.3f, look.localRotation.eulerAngles.y, 2);
    }

    [Fact]
    public void MouseLookClampsPitch()
    {
        Play.Start(1);
        var look = Play.Find("InsideCarCam").transform;
        Host.Mouse(0, 100);
        Play.Wait(0.02f);
        // Unity reports the angle in 0 to 360, so 300 here is a pitch of -60; the move of 100
        // stops there.
        Assert.Equal(300f, look.localRotation.eulerAngles.x, 2);
    }

    [Fact]
    public void WaterShowsNearInsideAndFarOutside()
    {
        Play.Start(1);
        var water = Play.Find("Water").transform;
        var near = Play.Find("NearWater").renderer;
        var far = Play.Find("FarWater").renderer;
        var car = Play.Game().car.rigidbody;
        var outside = car.position;
        // Far water renders while the car is away, near water while the car sits on the water
        // object, and the switch reverses once it leaves.
        Assert.True(far.enabled && !near.enabled);
        car.position = water.position;
        Play.Wait(0.02f);
        Assert.True(near.enabled && !far.enabled);
        car.position = outside;
        Play.Wait(0.02f);
        Assert.True(far.enabled && !near.enabled);
    }

    [Fact]
    public void BlastTireRemovesItselfAfterSixSeconds()
    {
        Play.Start(1);
        var tire = Play.Find("BlastTire");
        // The tire is still there 5.9 s after Start and gone by 6.0 s.
        Play.Wait(5.9f);
        Assert.True(tire);
        Play.Wait(0.1f);
        Assert.False(tire);
    }
}
