/*
 * Destroys its own game object six seconds after it starts.
 */
using Boo.Lang.Runtime;
using UnityEngine;

namespace Assets
{
  [System.Serializable]
  public class BlastTire : MonoBehaviour
  {
    public void Start()
    {
      Object.Destroy(this.gameObject, 6f);
    }

    public void Main()
    {
    }
  }
}
