using Boo.Lang.Runtime;
using UnityEngine;

namespace Assets
{
  [System.Serializable]
  public class BlastTire : MonoBehaviour
  {
    public void Start()
    {
      // The tire removes itself 6 seconds after it spawns.
      Object.Destroy(this.gameObject, (float) 6);
    }

    public void Main()
    {
    }
  }
}
