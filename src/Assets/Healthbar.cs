/*
 * Each frame it turns to face the camera, then yaws a further -90 degrees about its own up axis.
 */
using UnityEngine;

namespace Assets
{
  [System.Serializable]
  public class Healthbar : MonoBehaviour
  {
    public Transform cam;

    public void Start()
    {
    }

    public void Update()
    {
      this.transform.LookAt(this.cam.position);
      this.transform.Rotate(new Vector3(0f, -90f, 0f));
    }

    public void Main()
    {
    }
  }
}
