/*
 * Keeps four effect objects hidden from Start until Game calls finish at the end of a race, which
 * then plays the finish sound once and activates all four.
 */
using Boo.Lang.Runtime;
using UnityEngine;

namespace Assets
{
  [System.Serializable]
  public class FinishBox : MonoBehaviour
  {
    private Game g;
    public AudioClip finishSnd;
    public bool isLanded;
    public GameObject ps1;
    public GameObject ps2;
    public GameObject ps3;
    public GameObject ps4;
    private int cTiresLanded;

    public void Start()
    {
      this.g = (Game) FindObjectOfType(typeof (Game));
      this.ps1.active = false;
      this.ps2.active = false;
      this.ps3.active = false;
      this.ps4.active = false;
    }

    public virtual void finish()
    {
      // PlayOneShot lets the clip overlap anything the attached AudioSource is already playing.
      this.audio.PlayOneShot(this.finishSnd);
      this.ps1.active = true;
      this.ps2.active = true;
      this.ps3.active = true;
      this.ps4.active = true;
    }

    public void Main()
    {
    }
  }
}
