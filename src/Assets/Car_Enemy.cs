using UnityEngine;

namespace Assets
{
  /// <summary>
  /// A vehicle that does not race. A Grinder knocks it away.
  /// </summary>
  [System.Serializable]
  public class Car_Enemy : MonoBehaviour
  {
    public virtual void grind(Grinder grinder)
    {
      this.rigidbody.AddForce((this.transform.position - grinder.transform.position).normalized * grinder.impactForce);
    }

    public void Main()
    {
    }
  }
}
