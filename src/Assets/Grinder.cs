/*
 * On collision, passes itself to the grind method of the other object's Car component or, if it
 * has none, its Car_Enemy component; objects with neither are ignored.
 */
using Boo.Lang.Runtime;
using UnityEngine;

namespace Assets
{
  [System.Serializable]
  public class Grinder : MonoBehaviour
  {
    public float impactForce;

    public Grinder()
    {
      this.impactForce = 30000f;
    }

    public void Start()
    {
    }

    /// <summary>
    /// Trigger contacts are only logged.
    /// </summary>
    public void OnTriggerEnter(Collider col)
    {
      MonoBehaviour.print(col.gameObject);
    }

    public void OnCollisionEnter(Collision col)
    {
      Car car = (Car) col.gameObject.GetComponent(typeof (Car));
      if (car)
        car.grind(this);
      else
      {
        Car_Enemy enemy = (Car_Enemy) col.gameObject.GetComponent(typeof (Car_Enemy));
        if (!enemy)
          return;
        enemy.grind(this);
      }
    }

    public void Main()
    {
    }
  }
}
