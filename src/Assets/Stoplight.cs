/*
 * Runs the pre-race sequence as a coroutine in Start. It puts Game into "pan" and waits for a key
 * to be pressed and released, then switches to "countdown" and shows the instructions. A second
 * press and release clears the title screens. It then places the camera behind and above the car,
 * optionally plays the flag animation, and steps through the red, yellow and green lights,
 * switching Game to "race" on the third step. FixedUpdate moves the light object while isActive is
 * set, and the object destroys itself once the count ends.
 */
using System.Collections;
using UnityEngine;

namespace Assets
{
  [System.Serializable]
  public class Stoplight : MonoBehaviour
  {
    private Game g;
    public float countTime;
    public Light redLight;
    public Light yellowLight;
    public Light greenLight;
    public GameObject FlagGirl;
    public GameObject FlagGirlBody;
    public GameObject FlagStick;
    private int cCount;
    private bool isActive;
    public AudioClip snd_ignition;
    public AudioClip snd_Count;
    public AudioClip snd_Go;
    public AudioClip snd_Gunshot;
    private AudioSource snd;

    public Stoplight()
    {
      this.countTime = 2f;
    }

    public virtual void Awake()
    {
      // FlagGirlBody and FlagStick are hidden before any Start runs, and are shown again only when
      // FlagGirl is assigned.
      if (!this.FlagGirlBody)
        return;
      this.FlagGirlBody.active = false;
      this.FlagStick.active = false;
    }

    public virtual IEnumerator Start()
    {
      this.g = (Game) FindObjectOfType(typeof (Game));
      // In authoring, each light step shortens to 0.5 seconds and the 3-second flag wait is
      // skipped.
      if (Game.inAuthoring)
        this.countTime = 0.5f;
      Light[] lights = new Light[] { this.redLight, this.yellowLight, this.greenLight };
      this.snd = (AudioSource) this.gameObject.AddComponent(typeof (AudioSource));
      this.g.setMode("pan");
      // Each wait needs a full press and release. Without the release loop, one held key would
      // pass both prompts at once.
      while (!Input.anyKey)
        yield return new WaitForSeconds(0.01f);
      while (Input.anyKey)
        yield return new WaitForSeconds(0.01f);
      this.g.setMode("countdown");
      this.g.setVisible(this.g.screen_inst, true);
      while (!Input.anyKey)
        yield return new WaitForSeconds(0.01f);
      while (Input.anyKey)
        yield return new WaitForSeconds(0.01f);
      this.g.setVisible(this.g.screen_PressAnyKey, false);
      this.g.setVisible(this.g.screen_inst, false);
      this.g.setVisible(this.g.txt_staticInfo.gameObject, false);
      this.g.setVisible(this.g.screen_title.gameObject, false);
      Camera cam = (Camera) FindObjectOfType(typeof (Camera));
      GameObject car = GameObject.Find("Car");
      // Puts the camera 3 units behind the car along its forward axis, then sets its height to 4
      // units above the car.
      cam.transform.position = car.transform.position - car.transform.forward * 3f;
      float posY = car.transform.position.y + 4;
      Vector3 camPosition = cam.transform.position;
      camPosition.y = posY;
      cam.transform.position = camPosition;
      if (this.FlagGirl != null)
      {
        this.FlagGirlBody.active = true;
        this.FlagStick.active = true;
        this.FlagGirl.animation.Play();
        if (!Game.inAuthoring)
          yield return new WaitForSeconds(3f);
      }
      this.isActive = true;
      // The post-increment runs the body with cCount 1 through 4. On step 1 the ignition and count
      // sounds play with red. On step 2 the count sound plays with yellow. On step 3 the go and
      // gunshot sounds play, green lights and racing starts. Step 4 only waits once more before
      // cleanup.
      while (this.cCount++ < 4)
      {
        if (this.cCount == 1)
          this.snd.audio.PlayOneShot(this.snd_ignition);
        if (this.cCount < 3)
          this.snd.audio.PlayOneShot(this.snd_Count);
        else if (this.cCount == 3)
        {
          this.snd.audio.PlayOneShot(this.snd_Go);
          this.snd.audio.PlayOneShot(this.snd_Gunshot);
          Game g = (Game) FindObjectOfType(typeof (Game));
          g.setMode("race");
        }
        if (this.cCount < 4)
        {
          // Turns on the light for this step and turns off the one before it, so only one lamp is
          // lit at a time.
          lights[this.cCount - 1].gameObject.active = true;
          if (this.cCount > 1)
            lights[this.cCount - 2].gameObject.active = false;
        }
        yield return new WaitForSeconds(this.countTime);
      }
      if (this.FlagGirl)
        Object.Destroy(this.FlagGirl.gameObject, 1f);
      Object.Destroy(this.gameObject);
    }

    public virtual void FixedUpdate()
    {
      if (!this.isActive)
        return;
      // Before green, the lights drop 0.1 per physics step until y reaches -0.8. From step 3 on,
      // they move back along z by 0.1 per step until the object is destroyed.
      if (this.cCount >= 3)
      {
        Vector3 localPosition = this.transform.localPosition;
        localPosition.z -= 0.1f;
        this.transform.localPosition = localPosition;
      }
      else
      {
        if (this.transform.localPosition.y <= -0.8f)
          return;
        Vector3 localPosition = this.transform.localPosition;
        localPosition.y -= 0.1f;
        this.transform.localPosition = localPosition;
      }
    }

    public void Main()
    {
    }
  }
}
