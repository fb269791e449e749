using UnityEngine;

namespace Assets
{
  /// <summary>
  /// A racing car. The player's car (Game.car) is driven by the arrow keys and fires rockets with
  /// LeftControl; every other car follows Game.paths. Every car counts the waypoints it meets and
  /// its laps.
  /// </summary>
  [System.Serializable]
  public class Car : MonoBehaviour
  {
    private Game g;
    public int pCurLap;
    public int pcPathsMetCurLap;
    public float topMph;
    public float enginePower;
    public float turnSpeed;
    public float pathMeetDist;
    public Rocket rocket;
    public float rocketSpeed;
    private bool isRacing;

    public Car()
    {
      this.pCurLap = 1;
      this.enginePower = 4500f;
      this.turnSpeed = 90f;
      this.pathMeetDist = 8f;
      this.rocketSpeed = 40f;
    }

    public void Start()
    {
      this.g = (Game) FindObjectOfType(typeof (Game));
    }

    public void Update()
    {
      if (!(this.g.mode == "race") || this != this.g.car || !Input.GetKeyDown(KeyCode.LeftControl))
        return;
      Rocket rocket = (Rocket) Object.Instantiate(this.rocket, this.transform.position + this.transform.forward * 3f, this.transform.rotation);
      rocket.rigidbody.velocity = this.rigidbody.velocity + this.transform.forward * this.rocketSpeed;
      rocket.fire(this);
    }

    public void FixedUpdate()
    {
      if (!(this.g.mode == "race"))
        return;
      bool isPlayer = this == this.g.car;
      if (!this.isRacing)
      {
        this.isRacing = true;
        if (isPlayer)
          this.g.setLap(this.pCurLap);
      }
      Point point = (Point) Game.paths.points[this.pcPathsMetCurLap];
      // The engine has no ground, so the height is left out and every car keeps the start's height.
      Vector3 offset = point.position - this.transform.position;
      offset.y = 0f;
      if (isPlayer)
      {
        this.rigidbody.AddForce(this.transform.forward * (Input.GetAxis("Vertical") * this.enginePower));
        this.transform.Rotate(0f, Input.GetAxis("Horizontal") * this.turnSpeed * Time.deltaTime, 0f);
      }
      else
      {
        this.rigidbody.AddForce(offset.normalized * this.enginePower);
        this.transform.rotation = Quaternion.Slerp(this.transform.rotation, point.rotation, Time.deltaTime * 4f);
      }
      if (offset.magnitude >= this.pathMeetDist)
        return;
      ++this.pcPathsMetCurLap;
      if (this.pcPathsMetCurLap < Game.paths.pFinishLinePathNum)
        return;
      // Meeting the last waypoint crosses the finish line.
      ++this.pCurLap;
      this.pcPathsMetCurLap = 0;
      if (!isPlayer)
        return;
      this.g.setLap(this.pCurLap);
      if (this.pCurLap > this.g.totalLaps)
        this.g.setMode("finish");
    }

    public virtual void grind(Grinder grinder)
    {
      this.rigidbody.AddForce((this.transform.position - grinder.transform.position).normalized * grinder.impactForce);
    }

    public void Main()
    {
    }
  }
}
