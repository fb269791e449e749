/*
 * Plays races through the frame loop and checks the race flow: title pan and countdown, stoplight,
 * clock, rank and lap texts, speedometer, steering and rival laps, the finish and its save,
 * escape, and the chase camera. Tests read the Game object, text meshes, camera position and
 * printed output, and some set car fields or positions directly to force a case.
 */
using System.Text.RegularExpressions;
using Assets;
using UnityEngine;
using Xunit;

public class RaceTests
{
    private static Vector3 CameraAt() => ((Camera)Object.FindObjectOfType(typeof(Camera))).transform.position;

    private static void Near(Vector3 expected, Vector3 actual, float within) =>
        Assert.True(Vector3.Distance(expected, actual) < within, expected + " is not near " + actual);

    [Fact]
    public void StartPansCountsDownAndRaces()
    {
        Play.Start(1, unlockLevel: 2);
        var game = Play.Game();
        Assert.True(Play.Printed("Game.Start trackNum=1 unlockLevel=2"));
        Assert.True(game.screen_title.active && game.screen_PressAnyKey.active);
        Assert.Equal("pan", game.mode);
        Assert.True(Play.Printed("sound ambient"));
        // The title pan starts at CamPan1 and reaches CamPan2 by 2.5 s.
        Near(Play.Find("CamPan1").transform.position, CameraAt(), 0.1f);
        Play.Wait(2.5f);
        Near(Play.Find("CamPan2").transform.position, CameraAt(), 0.1f);

        // The first key press moves to countdown, showing the instruction screen with the camera
        // near CamPan4 under a looser tolerance.
        Play.Tap(KeyCode.Space);
        Assert.Equal("countdown", game.mode);
        Assert.True(game.screen_inst.active);
        Near(Play.Find("CamPan4").transform.position, CameraAt(), 0.5f);

        Play.Tap(KeyCode.Space);
        Assert.False(game.screen_title.active || game.screen_PressAnyKey.active || game.screen_inst.active);
        var car = game.car.transform;
        // The second press hides all three title screens and puts the camera 3 behind and 4 above
        // the car.
        Near(car.position - car.forward * 3 + Vector3.up * 4, CameraAt(), 0.1f);
        Assert.True(Play.Find("FlagGirl").animation.isPlaying);
        var stoplight = Play.Find("Stoplight");
        var script = (Stoplight)stoplight.GetComponent(typeof(Stoplight));
        var lights = new[] { script.redLight.gameObject, script.yellowLight.gameObject, script.greenLight.gameObject };
        // Ignition sounds by 3 s; then red, yellow and green each light alone at 2 s steps, and
        // the mode turns to race only with green.
        Play.Wait(3f);
        Assert.True(Play.Printed("sound ignition"));
        for (int lit = 0; lit < 3; lit++)
        {
            for (int i = 0; i < 3; i++)
                Assert.Equal(i == lit, lights[i].active);
            Assert.Equal(lit == 2 ? "race" : "countdown", game.mode);
            Play.Wait(2f);
        }
        Assert.Matches("sound count\\s+sound count\\s+sound go\\s+sound gunshot", Play.Output.ToString());
        Play.Wait(2f);
        // Two more 2 s waits after green is checked, so the stoplight must be gone within 4 s of
        // green.
        Assert.False(stoplight);
    }

    [Fact]
    public void AHeldKeyPassesOnlyOneScreen()
    {
        Play.Start(1);
        // While space stays held the mode stays pan; only after release does it move, and just one
        // screen on, to countdown.
        Host.Press(KeyCode.Space);
        Play.Wait(1f);
        Assert.Equal("pan", Play.Game().mode);
        Host.Release(KeyCode.Space);
        Play.Wait(1f);
        Assert.Equal("countdown", Play.Game().mode);
        Assert.True(Play.Game().screen_inst.active);
    }

    [Fact]
    public void ClockAndRankRunThroughTheRace()
    {
        var game = Play.Race(1);
        Play.Wait(1.5f);
        // The clock reads minutes, seconds and two more digits; 1.5 s after the green light the
        // seconds read 01 or 02.
        Assert.Matches("^00:0[12]:\\d\\d$", game.clockTxt.text);
        Assert.Matches("^(1st|2nd|3rd|4th)$", game.txt_rank.text);
    }

    [Fact]
    public void ClockPadsEachPartToTwoDigitsAndShowsThreeDigitMinutes()
    {
        var game = Play.Race(1);
        // Backdating the start by 65 s reads 01:05; by 6005 s it is 100 minutes and 5 seconds, so
        // minutes grow past two digits.
        game.startTime = Time.time - 65f;
        Play.Wait(0.06f);
        Assert.Matches("^01:05:0\\d$", game.clockTxt.text);
        game.startTime = Time.time - 6005f;
        Play.Wait(0.06f);
        Assert.Matches("^100:05:0\\d$", game.clockTxt.text);
    }

    [Fact]
    public void RankCountsRivalsAheadByLapWaypointsOrPositionAndSkipsNone()
    {
        var game = Play.Race(1);
        var car = game.car;
        // All rivals are level with the car in lap and waypoints and 5 behind it, so the car is
        // 1st.
        foreach (var rival in game.enemies)
        {
            rival.pCurLap = car.pCurLap;
            rival.pcPathsMetCurLap = car.pcPathsMetCurLap;
            rival.transform.position = car.transform.position - car.transform.forward * 5;
        }
        game.updateRankTxt();
        Assert.Equal("1st", game.txt_rank.text);
        // A rival a lap ahead leads even with no waypoints met on its new lap; the next two lead
        // by one waypoint and by position 5 ahead.
        game.enemies[0].pCurLap++;
        game.enemies[0].pcPathsMetCurLap = 0;
        game.updateRankTxt();
        Assert.Equal("2nd", game.txt_rank.text);
        game.enemies[1].pcPathsMetCurLap++;
        game.updateRankTxt();
        Assert.Equal("3rd", game.txt_rank.text);
        game.enemies[2].transform.position = car.transform.position + car.transform.forward * 5;
        game.updateRankTxt();
        Assert.Equal("4th", game.txt_rank.text);
        // A null rival is skipped with a printed warning, so the rank drops back to 3rd.
        game.enemies[2] = null;
        game.updateRankTxt();
        Assert.Equal("3rd", game.txt_rank.text);
        Assert.True(Play.Printed("WARNING!!:  enemy is NULL!"));
    }

    [Fact]
    public void LapMessagesShowAndFade()
    {
        var game = Play.Race(1);
        Assert.Equal("Lap 1 of 2", game.infoTxt.text);
        Assert.True(game.infoTxt.gameObject.active);
        // The lap message hides within 1.8 s; driving a full lap of waypoints starts lap 2 of 2
        // with Final Lap!
        Play.Wait(1.8f);
        Assert.False(game.infoTxt.gameObject.active);
        Play.Drive(game.car, Game.paths.pFinishLinePathNum);
        Assert.Equal(2, game.car.pCurLap);
        Assert.Equal("Final Lap!", game.infoTxt.text);
        Assert.True(game.infoTxt.gameObject.active);
    }

    [Fact]
    public void NoLapMessagePastTheTotal()
    {
        var game = Play.Race(1);
        Play.Wait(2f);
        // A lap past the total of 2 shows no message.
        game.setLap(3);
        Play.Wait(0.02f);
        Assert.False(game.infoTxt.gameObject.active);
    }

    [Fact]
    public void SpeedometerShowsSpeedNeedleAndTopSpeed()
    {
        var game = Play.Race(1);
        var needle = Play.Find("needle").transform;
        Host.Press(KeyCode.UpArrow);
        Play.Wait(2f);
        Host.Release(KeyCode.UpArrow);
        // Mph is the speed times 1.6, floored; for example 50 mph shows as 050 with the needle at
        // 180 + 60 = 240 degrees.
        float mph = Mathf.Floor(game.car.rigidbody.velocity.magnitude * 1.6f);
        Assert.InRange(mph, 10, 99);
        Assert.Equal("0" + mph, Play.Text("speedTxt"));
        Assert.Equal((180 + mph * 1.2f) % 360, needle.localRotation.eulerAngles.y, 1);
        Play.Wait(2f);
        Assert.Equal(mph.ToString(), Play.Text("topSpeedTxt"));
        Assert.Equal(mph, game.car.topMph);
    }

    [Fact]
    public void SpeedometerPadsToThreeDigits()
    {
        var game = Play.Race(1);
        var body = game.car.rigidbody;
        body.velocity = game.car.transform.forward * 5;
        Play.Wait(0.02f);
        // At speed 5 about 8 mph shows as 008; at 70 about 112 shows unpadded.
        Assert.Equal("00" + Mathf.Floor(body.velocity.magnitude * 1.6f), Play.Text("speedTxt"));
        body.velocity = game.car.transform.forward * 70;
        Play.Wait(0.02f);
        Assert.Equal("" + Mathf.Floor(body.velocity.magnitude * 1.6f), Play.Text("speedTxt"));
    }

    [Fact]
    public void ArrowsDriveThePlayerAndRivalsLapTheTrack()
    {
        var game = Play.Race(1);
        var car = game.car;
        // Waypoint 23 lies 8.1 below the start.
        for (float t = 0; t < 30 && car.pcPathsMetCurLap < 24; t += Time.deltaTime)
            Play.Steer(car);
        // Steering runs at most 30 s of frames, stopping once waypoint 24 is met.
        Assert.True(car.pcPathsMetCurLap >= 24, "met " + car.pcPathsMetCurLap);
        var rival = game.enemies[0];
        // Each second the first rival must meet a new waypoint or finish its lap, and it must
        // reach lap 2 within 120 s.
        for (int seconds = 0; seconds < 120 && rival.pCurLap == 1; seconds++)
        {
            int met = rival.pcPathsMetCurLap;
            Play.Wait(1f);
            Assert.True(rival.pCurLap > 1 || rival.pcPathsMetCurLap > met);
        }
        Assert.Equal(2, rival.pCurLap);
    }

    [Fact]
    public void FirstPlaceQualifiesAndSpaceLoadsTheNextTrack()
    {
        var game = Play.Race(1);
        Play.Drive(game.car, 2 * Game.paths.pFinishLinePathNum);
        Assert.Equal("finish", game.mode);
        // The finish screen starts below -5.9 and rises to near 0.26 over 4 s; the win saves
        // unlock level 1 and the next track, 2, which space then loads.
        Assert.True(game.screen_finish.transform.localPosition.y < -5.9f);
        Assert.Equal("1st", game.txt_finish_rank.text);
        Assert.Equal(game.clockTxt.text, game.txt_finish_time.text);
        Assert.Equal(game.car.topMph + " Mph", game.txt_finish_topSpeed.text);
        Assert.True(game.finishBox.ps1.active && game.finishBox.ps4.active);
        Assert.True(Play.Printed("sound finish"));
        Assert.StartsWith("You Qualified", game.txt_staticInfo.text);
        Assert.Equal(1, PlayerPrefs.GetInt("unlockLevel"));
        Assert.Equal(2, PlayerPrefs.GetInt("trackNum"));
        Play.Wait(4f);
        Assert.Equal(0.26f, game.screen_finish.transform.localPosition.y, 1);
        Play.Tap(KeyCode.Space);
        Assert.Equal(2, Play.Game().trackNum);
    }

    [Fact]
    public void FinishSavesTheNextTrackAfterAWinAndTheSameTrackOtherwise()
    {
        var game = Play.Race(4);
        // Winning track 4 saves track 1 as the next one.
        Play.Finish(game);
        Assert.Equal(1, PlayerPrefs.GetInt("trackNum"));

        game = Play.Race(3);
        // A rival on lap 3 is ahead when the car finishes, so the car places 2nd, fails to
        // qualify, saves unlock level 0 and stays on track 3.
        game.enemies[0].pCurLap = 3;
        Play.Wait(0.1f);
        Play.Finish(game);
        Assert.Equal("2nd", game.txt_finish_rank.text);
        Assert.StartsWith("Failed To Qualify", game.txt_staticInfo.text);
        Assert.Equal(0, PlayerPrefs.GetInt("unlockLevel"));
        Assert.Equal(3, PlayerPrefs.GetInt("trackNum"));
        Play.Tap(KeyCode.Space);
        Assert.Equal(3, Play.Game().trackNum);
    }

    [Fact]
    public void EscapeGoesBackToTheTitle()
    {
        Play.Race(2);
        // Escape loads scene 0 with the menu and leaves no Game.
        Play.Tap(KeyCode.Escape);
        Assert.True(Play.Printed("LoadLevel 0"));
        Assert.True(Play.Find("Menu"));
        Assert.Null(Play.Game());
    }

    [Fact]
    public void ChaseCameraFollowsSlowlyBeforeTheRaceAndSwingsAheadAtTheFinish()
    {
        Play.Start(1);
        Play.Tap(KeyCode.Space);
        // Before the green light the camera covers only 5 to 15 percent of the way toward a point
        // 7.5 behind and 1 above the car within 1 s.
        var from = CameraAt();
        var car = Play.Game().car.transform;
        var wanted = car.position - car.forward * 7.5f;
        wanted.y = car.position.y + 1;
        Play.Wait(1f);
        float share = Vector3.Distance(from, CameraAt()) / Vector3.Distance(from, wanted);
        Assert.InRange(share, 0.05f, 0.15f);

        var game = Play.Race(1);
        Play.Wait(5f);
        wanted = car.position - car.forward * 7.5f;
        wanted.y = car.position.y + 1;
        // During the race it stays within 1 of that point; 5 s after finishing it is over 10 ahead
        // of the car with zero pitch.
        Near(wanted, CameraAt(), 1f);
        Play.Finish(game);
        Play.Wait(5f);
        Assert.True(car.InverseTransformPoint(CameraAt()).z > 10);
        Assert.Equal(0f, ((Camera)Object.FindObjectOfType(typeof(Camera))).transform.localEulerAngles.x, 2);
    }
}
