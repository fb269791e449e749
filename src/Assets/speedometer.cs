/*
 * Shows the player car's speed as a rotating needle and a zero-padded readout during "race" mode.
 * It also tracks the highest speed reached and writes it to the car each frame, where Game reads
 * it for the finish screen.
 */
using Boo.Lang.Runtime;
using UnityEngine;

namespace Assets
{
  [System.Serializable]
  public class speedometer : MonoBehaviour
  {
    private Game g;
    public Car car;
    public float sensitivity;
    public float needleSensitivity;
    public TextMesh speedTxt;
    public TextMesh topSpeedTxt;
    private float mph;
    private float topMph;

    public speedometer()
    {
      this.sensitivity = 1.6f;
      this.needleSensitivity = 1.2f;
    }

    public void Start()
    {
      this.g = (Game) FindObjectOfType(typeof (Game));
    }

    public void Update()
    {
      if (!(this.g.mode == "race"))
        return;
      this.transform.localRotation = Quaternion.identity;
      // Example: a velocity length of 25 gives mph floor(25 × 1.6) = 40. The needle is then set to
      // -180 + 40 × 1.2 = -132 degrees from its reset rotation, and the readout shows "040".
      this.mph = Mathf.Floor(this.car.rigidbody.velocity.magnitude * this.sensitivity);
      this.transform.Rotate(0f, -180f + this.mph * this.needleSensitivity, 0f);
      string str = RuntimeServices.op_Addition(string.Empty, this.mph);
      // Pads the readout to three digits for speeds below 100.
      if (this.mph < 10f)
        str = RuntimeServices.op_Addition("00", this.mph);
      else if (this.mph < 100f)
        str = RuntimeServices.op_Addition("0", this.mph);
      this.speedTxt.text = str;
      if (this.topMph < this.mph)
      {
        this.topMph = this.mph;
        this.topSpeedTxt.text = RuntimeServices.op_Addition(string.Empty, this.topMph);
      }
      // Copied every frame, so the car always holds the highest speed seen so far in this race.
      this.car.topMph = this.topMph;
    }

    public void Main()
    {
    }
  }
}
