/*
 * Runs the race flow for one track as a mode string that other components advance through setMode:
 * "pan" starts ambient sound, "countdown" moves the camera, "race" starts the clock coroutine and
 * "finish" shows results and saves progress. While racing, StartRace redraws the clock and the
 * player's rank every 0.05 seconds. The rank text it leaves behind decides at finish whether the
 * player qualified. Progress is kept in PlayerPrefs, and trackNum also serves as the scene index
 * loaded on continue. Short on-screen messages go through the inform overloads, which start a
 * fading text coroutine.
 */
using Boo.Lang.Runtime;
using System.Collections;
using UnityEngine;

namespace Assets
{
  [System.Serializable]
  public class Game : MonoBehaviour
  {
    public bool dbFinish;
    [System.NonSerialized]
    public static int totalTracks = 4;
    [System.NonSerialized]
    public static bool inAuthoring;
    public int trackNum;
    public int unlockLevel;
    public Car car;
    public Car[] enemies;
    public FinishBox finishBox;
    public int totalLaps;
    public GameObject screen_title;
    public GameObject screen_PressAnyKey;
    public GameObject screen_finish;
    public GameObject screen_inst;
    public GameObject speedometer;
    public TextMesh infoTxt;
    public TextMesh clockTxt;
    public TextMesh txt_staticInfo;
    public TextMesh txt_rank;
    public TextMesh txt_finish_rank;
    public TextMesh txt_finish_time;
    public TextMesh txt_finish_topSpeed;
    public object lapTime;
    public float startTime;
    /// <summary>
    /// Counts physics steps since the scene started; it is incremented in FixedUpdate in every
    /// mode.
    /// </summary>
    public int cframe;
    [System.NonSerialized]
    public static Paths paths;
    /// <summary>
    /// Compared by exact string in Update, FixedUpdate, StartRace and the speedometer, so a
    /// misspelt mode matches nothing.
    /// </summary>
    public string mode;
    private AudioSource src_music;
    public AudioClip snd_music;
    private AudioSource src_ambient;
    public AudioClip snd_ambient;

    public Game()
    {
      this.trackNum = 1;
      this.totalLaps = 2;
      this.mode = "init";
    }

    public void Start()
    {
      // GetInt returns 0 when the key was never saved, so a first run starts at unlock level 0.
      this.unlockLevel = PlayerPrefs.GetInt("unlockLevel");
      Game.paths = new Paths(this.trackNum);
      MonoBehaviour.print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Game.Start trackNum=", this.trackNum), " unlockLevel="), this.unlockLevel));
      this.setVisible(this.screen_finish, false);
      this.setVisible(this.screen_title.gameObject, true);
      this.setVisible(this.screen_PressAnyKey, true);
    }

    public virtual IEnumerator StartRace()
    {
      // Relies on src_ambient having been added by setMode("pan"), which the Stoplight sequence
      // calls before "race".
      this.src_ambient.audio.Stop();
      this.src_music = (AudioSource) this.gameObject.AddComponent(typeof (AudioSource));
      this.src_music.audio.clip = this.snd_music;
      this.src_music.audio.Play();
      this.src_music.loop = true;
      this.clockTxt.gameObject.active = true;
      this.txt_rank.gameObject.active = true;
      this.startTime = Time.time;
      // Loops until mode becomes "finish"; the last clock text written stays on screen and is
      // copied to the finish screen.
      while (this.mode != "finish")
      {
        float elapsed = Time.time - this.startTime;
        // Example: elapsed 75.437 gives hundredths floor(7543.7) % 100 = 43, seconds 75, minutes
        // 1.25, then seconds 75 % 60 = 15, so the clock reads "01:15:43".
        float hundredths = Mathf.Floor(elapsed * 100f) % 100f;
        float seconds = Mathf.Floor(elapsed);
        float minutes = seconds / 60f;
        seconds %= 60f;
        string minutesTxt = Mathf.FloorToInt(minutes).ToString();
        string secondsTxt = Mathf.FloorToInt(seconds).ToString();
        string hundredthsTxt = Mathf.FloorToInt(hundredths).ToString();
        // Pads each part to two digits; minutes past 99 simply grow wider.
        if (minutesTxt.Length < 2)
          minutesTxt = RuntimeServices.op_Addition("0", minutesTxt);
        if (secondsTxt.Length < 2)
          secondsTxt = RuntimeServices.op_Addition("0", secondsTxt);
        if (hundredthsTxt.Length < 2)
          hundredthsTxt = RuntimeServices.op_Addition("0", hundredthsTxt);
        this.clockTxt.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(minutesTxt, ":"), secondsTxt), ":"), hundredthsTxt);
        this.updateRankTxt();
        yield return new WaitForSeconds(0.05f);
      }
    }

    /// <summary>
    /// Rank starts at 1 and gains one for each enemy ahead. An enemy is ahead on a higher lap, or
    /// on the same lap with more paths met. If both of those are equal, it is ahead when it sits in
    /// front of the player car. Example: the player and an enemy are both on lap 2 and the enemy
    /// has met more paths, so the rank is 2nd. Null entries are logged and counted as behind.
    /// </summary>
    public virtual void updateRankTxt()
    {
      int rank = 1;
      foreach (Car enemy in this.enemies)
      {
        if (enemy == null)
          MonoBehaviour.print("WARNING!!:  enemy is NULL!");
        else
        {
          if (enemy.pCurLap > this.car.pCurLap)
            ++rank;
          else if (enemy.pCurLap == this.car.pCurLap)
          {
            if (enemy.pcPathsMetCurLap > this.car.pcPathsMetCurLap)
              ++rank;
            else if (enemy.pcPathsMetCurLap == this.car.pcPathsMetCurLap)
            {
              // Moves the enemy's position into the player car's local space, where a positive z
              // means the enemy is in front of the car.
              Vector3 enemyPos = this.car.transform.InverseTransformPoint(enemy.transform.position);
              if (!(enemyPos.z <= 0f))
                ++rank;
            }
          }
        }
      }
      if (rank == 1)
        this.txt_rank.text = "1st";
      else if (rank == 2)
        this.txt_rank.text = "2nd";
      else if (rank == 3)
        this.txt_rank.text = "3rd";
      else
        this.txt_rank.text = RuntimeServices.op_Addition(rank, "th");
    }

    /// <summary>
    /// Only direct children are switched as well; grandchildren keep their own active flag.
    /// </summary>
    public virtual void setVisible(GameObject obj, bool @bool)
    {
      obj.gameObject.active = @bool;
      for (int index = 0; index < obj.transform.childCount; ++index)
        obj.transform.GetChild(index).gameObject.active = @bool;
    }

    public virtual void setMode(string newMode)
    {
      this.mode = newMode;
      if (newMode == "pan")
      {
        this.src_ambient = (AudioSource) this.gameObject.AddComponent(typeof (AudioSource));
        this.src_ambient.audio.clip = this.snd_ambient;
        this.src_ambient.audio.Play();
        this.src_ambient.loop = true;
        this.setVisible(this.speedometer, false);
        this.setVisible(this.screen_PressAnyKey, true);
      }
      else if (newMode == "countdown")
      {
        CarCam carCam = (CarCam) FindObjectOfType(typeof (CarCam));
        // Places the camera at the object named "CamPan" followed by the car camera's totalPans
        // count.
        carCam.transform.position = GameObject.Find(RuntimeServices.op_Addition("CamPan", carCam.totalPans)).transform.position;
      }
      else if (newMode == "race")
      {
        this.StartCoroutine_Auto(this.StartRace());
        this.setVisible(this.speedometer, true);
      }
      else if (newMode == "finish")
      {
        this.setVisible(this.speedometer, false);
        this.setVisible(this.screen_finish, true);
        Vector3 localPosition = this.screen_finish.transform.localPosition;
        localPosition.y = -6f;
        this.screen_finish.transform.localPosition = localPosition;
        this.txt_staticInfo.gameObject.active = true;
        // Only a first place qualifies, and it is judged by the rank text that updateRankTxt wrote
        // last.
        if (this.txt_rank.text == "1st")
        {
          ++this.unlockLevel;
          ++this.trackNum;
          // Example: finishing first on track 4 with totalTracks 4 moves trackNum to 5, which
          // wraps to 1.
          if (this.trackNum > Game.totalTracks)
            this.trackNum = 1;
          PlayerPrefs.SetInt("unlockLevel", this.unlockLevel);
          PlayerPrefs.SetInt("trackNum", this.trackNum);
          this.txt_staticInfo.text = "You Qualified for the next Race!\n-Press SPACE To Continue-";
          MonoBehaviour.print("---FINISHED---");
          MonoBehaviour.print(RuntimeServices.op_Addition("unlockLevel=", this.unlockLevel));
          MonoBehaviour.print(RuntimeServices.op_Addition("trackNum=", this.trackNum));
        }
        else
        {
          // On a failed race, the unchanged trackNum is still saved, so continuing reloads the
          // same track.
          PlayerPrefs.SetInt("trackNum", this.trackNum);
          this.txt_staticInfo.text = "Failed To Qualify\n-Press SPACE To Try Again-";
        }
        this.finishBox.finish();
        this.screen_finish.gameObject.active = true;
        this.txt_rank.gameObject.active = false;
        this.txt_finish_rank.gameObject.active = true;
        this.txt_finish_rank.text = this.txt_rank.text;
        this.txt_rank.gameObject.active = false;
        this.txt_finish_time.gameObject.active = true;
        this.txt_finish_time.text = this.clockTxt.text;
        this.clockTxt.gameObject.active = false;
        this.txt_finish_topSpeed.gameObject.active = true;
        // Reads the top speed that the speedometer copies into the car each frame.
        this.txt_finish_topSpeed.text = RuntimeServices.op_Addition(this.car.topMph, " Mph");
      }
    }

    /// <summary>
    /// Escape loads scene 0 in any mode. Only in "finish" mode does it slide the results panel up
    /// and let space load the scene numbered trackNum.
    /// </summary>
    public void Update()
    {
      if (Input.GetKey(KeyCode.Escape))
        Application.LoadLevel(0);
      if (!(this.mode == "finish"))
        return;
      // The panel starts at y = -6 from setMode and rises 0.02 per call until it reaches 0.26.
      // FixedUpdate raises it too, so the rise speed depends on frame and physics rates together.
      if (this.screen_finish.transform.localPosition.y < 0.260000002384186)
      {
        Vector3 localPosition = this.screen_finish.transform.localPosition;
        localPosition.y += 0.02f;
        this.screen_finish.transform.localPosition = localPosition;
      }
      if (!Input.GetKeyUp("space"))
        return;
      Application.LoadLevel(this.trackNum);
    }

    public void FixedUpdate()
    {
      ++this.cframe;
      if (!(this.mode == "finish"))
        return;
      if (this.screen_finish.transform.localPosition.y < 0.260000002384186)
      {
        Vector3 localPosition = this.screen_finish.transform.localPosition;
        localPosition.y += 0.02f;
        this.screen_finish.transform.localPosition = localPosition;
      }
    }

    /// <summary>
    /// Example: with totalLaps 2, setLap(1) shows "Lap 1 of 2", setLap(2) shows "Final Lap!" and
    /// setLap(3) shows nothing.
    /// </summary>
    public virtual void setLap(int num)
    {
      if (num > this.totalLaps)
        return;
      if (num == this.totalLaps)
        this.inform("Final Lap!");
      else
        this.inform(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Lap ", num), " of "), this.totalLaps));
    }

    /// <summary>
    /// Shows txt in colour clr at full scale and waits dur seconds. Then, every 0.02 seconds, it
    /// multiplies alpha and scale by 0.9 until the scale's length drops to 0.1 or below, and hides
    /// the text.
    /// </summary>
    public virtual IEnumerator inform(string txt, float dur, Color clr)
    {
      this.infoTxt.gameObject.active = true;
      Color color = this.infoTxt.renderer.material.color;
      color.a = 100f;
      this.infoTxt.renderer.material.color = color;
      this.infoTxt.transform.localScale = Vector3.one;
      this.infoTxt.text = txt;
      // The colour passed in replaces the one just set, including its alpha.
      this.infoTxt.renderer.material.color = clr;
      yield return new WaitForSeconds(dur);
      while (true)
      {
        if (this.infoTxt.renderer.material.color.a > 0f)
        {
          float alpha = this.infoTxt.renderer.material.color.a * 0.9f;
          Color fadeColor = this.infoTxt.renderer.material.color;
          fadeColor.a = alpha;
          this.infoTxt.renderer.material.color = fadeColor;
        }
        // Starting from scale one (length about 1.732), it takes 28 shrink steps to fall to 0.1 or
        // below, roughly 0.56 seconds plus frame delays.
        if (this.infoTxt.transform.localScale.magnitude > 0.100000001490116)
          this.infoTxt.transform.localScale = this.infoTxt.transform.localScale * 0.9f;
        else
        {
          this.infoTxt.gameObject.active = false;
          break;
        }
        yield return new WaitForSeconds(0.02f);
      }
    }

    /// <summary>
    /// The integer duration is passed on as seconds, with a white colour.
    /// </summary>
    public virtual void inform(string txt, int dur)
    {
      this.StartCoroutine_Auto(this.inform(txt, dur, Color.white));
    }

    public virtual void inform(string txt)
    {
      this.StartCoroutine_Auto(this.inform(txt, 1f, Color.white));
    }

    public void Main()
    {
    }
  }
}
