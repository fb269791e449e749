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
    public int cframe;
    [System.NonSerialized]
    public static Paths paths;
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
      // GetInt returns 0 when the key was never saved, so on a first run unlockLevel starts at 0.
      this.unlockLevel = PlayerPrefs.GetInt("unlockLevel");
      Game.paths = new Paths(this.trackNum);
      MonoBehaviour.print((object) RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Game.Start trackNum=", (object) this.trackNum), " unlockLevel="), (object) this.unlockLevel));
      this.setVisible(this.screen_finish, false);
      this.setVisible(this.screen_title.gameObject, true);
      this.setVisible(this.screen_PressAnyKey, true);
    }

    /// <summary>
    /// Needs setMode("pan") to have run first, because that is what creates src_ambient.
    /// </summary>
    public virtual IEnumerator StartRace()
    {
      this.src_ambient.audio.Stop();
      this.src_music = (AudioSource) this.gameObject.AddComponent(typeof (AudioSource));
      this.src_music.audio.clip = this.snd_music;
      this.src_music.audio.Play();
      this.src_music.loop = true;
      this.clockTxt.gameObject.active = true;
      this.txt_rank.gameObject.active = true;
      this.startTime = Time.time;
      // Runs until setMode sets mode to "finish". Clock and rank refresh every 0.05 s, and nothing
      // updates them after the finish.
      while (this.mode != "finish")
      {
        // Clock as mm:ss:hh. For 75.437 s elapsed: hundredths floor(7543.7) % 100 = 43, minutes
        // floor(75 / 60) = 1, seconds 75 % 60 = 15, giving "01:15:43".
        float num1 = Time.time - this.startTime;
        float num2 = Mathf.Floor(num1 * 100f) % 100f;
        float time = Mathf.Floor(num1);
        float num4 = time / 60f;
        time %= 60f;
        string str1 = Mathf.FloorToInt(num4).ToString();
        string str2 = Mathf.FloorToInt(time).ToString();
        string str3 = Mathf.FloorToInt(num2).ToString();
        // Each part is padded to two digits only. From 100 minutes on, the minutes show three
        // digits.
        if (str1.Length < 2)
          str1 = RuntimeServices.op_Addition("0", str1);
        if (str2.Length < 2)
          str2 = RuntimeServices.op_Addition("0", str2);
        if (str3.Length < 2)
          str3 = RuntimeServices.op_Addition("0", str3);
        string str4 = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(str1, ":"), str2), ":"), str3);
        this.clockTxt.text = str4;
        this.updateRankTxt();
        yield return new WaitForSeconds(0.05f);
      }
    }

    public virtual void updateRankTxt()
    {
      int num = 1;
      // Place is 1 plus every enemy ahead. An enemy counts as ahead with a higher lap, or the same
      // lap and more paths met, or both tied and a positive local z from the player's car. Null
      // enemies are logged and not counted.
      foreach (Car car in this.enemies)
      {
        if ((Object) car == (Object) null)
          MonoBehaviour.print((object) "WARNING!!:  enemy is NULL!");
        else
        {
          if (car.pCurLap > this.car.pCurLap)
            ++num;
          else if (car.pCurLap == this.car.pCurLap)
          {
            if (car.pcPathsMetCurLap > this.car.pcPathsMetCurLap)
              ++num;
            else if (car.pcPathsMetCurLap == this.car.pcPathsMetCurLap)
            {
              Vector3 vector3 = this.car.transform.InverseTransformPoint(car.transform.position);
              if (!((double) vector3.z <= 0.0))
                ++num;
            }
          }
        }
      }
      int num1 = num;
      if (num1 == 1)
        this.txt_rank.text = "1st";
      else if (num1 == 2)
        this.txt_rank.text = "2nd";
      else if (num1 == 3)
        this.txt_rank.text = "3rd";
      else
        this.txt_rank.text = RuntimeServices.op_Addition((object) num, "th");
    }

    /// <summary>
    /// Only the object and its direct children are switched. Grandchildren keep their own active
    /// state.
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
      string mode = this.mode;
      if (mode == "pan")
      {
        this.src_ambient = (AudioSource) this.gameObject.AddComponent(typeof (AudioSource));
        this.src_ambient.audio.clip = this.snd_ambient;
        this.src_ambient.audio.Play();
        this.src_ambient.loop = true;
        this.setVisible(this.speedometer, false);
        this.setVisible(this.screen_PressAnyKey, true);
      }
      else if (mode == "countdown")
      {
        CarCam objectOfType = (CarCam) FindObjectOfType(typeof (CarCam));
        // A scene object named "CamPan" plus totalPans must exist, or Find returns null here.
        objectOfType.transform.position = GameObject.Find(RuntimeServices.op_Addition("CamPan", (object) objectOfType.totalPans)).transform.position;
      }
      else if (mode == "race")
      {
        this.StartCoroutine_Auto(this.StartRace());
        this.setVisible(this.speedometer, true);
      }
      else if (mode == "finish")
      {
        this.setVisible(this.speedometer, false);
        this.setVisible(this.screen_finish, true);
        // The finish screen starts at local y -6. Update and FixedUpdate each raise it by 0.02
        // until it reaches 0.26.
        int num1 = -6;
        Vector3 localPosition = this.screen_finish.transform.localPosition;
        float num2 = (float) num1;
        localPosition.y = num2;
        Vector3 vector3 = localPosition;
        this.screen_finish.transform.localPosition = vector3;
        this.txt_staticInfo.gameObject.active = true;
        // Qualifying is decided by the rank text. It is read after mode became "finish", so
        // StartRace no longer changes it.
        if (this.txt_rank.text == "1st")
        {
          ++this.unlockLevel;
          ++this.trackNum;
          // After track totalTracks (4), play wraps back to 1. unlockLevel keeps rising with no
          // limit.
          if (this.trackNum > Game.totalTracks)
            this.trackNum = 1;
          PlayerPrefs.SetInt("unlockLevel", this.unlockLevel);
          PlayerPrefs.SetInt("trackNum", this.trackNum);
          this.txt_staticInfo.text = "You Qualified for the next Race!\n-Press SPACE To Continue-";
          MonoBehaviour.print((object) "---FINISHED---");
          MonoBehaviour.print((object) RuntimeServices.op_Addition("unlockLevel=", (object) this.unlockLevel));
          MonoBehaviour.print((object) RuntimeServices.op_Addition("trackNum=", (object) this.trackNum));
        }
        else
        {
          // Saves trackNum unchanged, so Space reloads the same track.
          PlayerPrefs.SetInt("trackNum", this.trackNum);
          this.txt_staticInfo.text = "Failed To Qualify\n-Press SPACE To Try Again-";
        }
        this.finishBox.finish();
        this.screen_finish.gameObject.active = true;
        this.txt_rank.gameObject.active = false;
        this.txt_finish_rank.gameObject.active = true;
        // Copied before the live rank text is hidden, so the finish screen shows the place at the
        // moment of finishing.
        this.txt_finish_rank.text = this.txt_rank.text;
        this.txt_rank.gameObject.active = false;
        this.txt_finish_time.gameObject.active = true;
        this.txt_finish_time.text = this.clockTxt.text;
        this.clockTxt.gameObject.active = false;
        this.txt_finish_topSpeed.gameObject.active = true;
        this.txt_finish_topSpeed.text = RuntimeServices.op_Addition((object) this.car.topMph, " Mph");
      }
    }

    public void Update()
    {
      // Escape loads scene 0 in every mode, including mid-race.
      if (Input.GetKey(KeyCode.Escape))
        Application.LoadLevel(0);
      if (!(this.mode == "finish"))
        return;
      // Runs in both Update and FixedUpdate, so the slide speed depends on frame rate plus the
      // physics step.
      if ((double) this.screen_finish.transform.localPosition.y < 0.260000002384186)
      {
        float num = this.screen_finish.transform.localPosition.y + 0.02f;
        Vector3 localPosition = this.screen_finish.transform.localPosition;
        float num1 = num;
        localPosition.y = num1;
        Vector3 vector3 = localPosition;
        this.screen_finish.transform.localPosition = vector3;
      }
      if (!Input.GetKeyUp("space"))
        return;
      // Scene index equals trackNum, so track N must be build scene N.
      Application.LoadLevel(this.trackNum);
    }

    public void FixedUpdate()
    {
      ++this.cframe;
      if (!(this.mode == "finish"))
        return;
      if ((double) this.screen_finish.transform.localPosition.y < 0.260000002384186)
      {
        float num = this.screen_finish.transform.localPosition.y + 0.02f;
        Vector3 localPosition = this.screen_finish.transform.localPosition;
        float num1 = num;
        localPosition.y = num1;
        Vector3 vector3 = localPosition;
        this.screen_finish.transform.localPosition = vector3;
      }
    }

    /// <summary>
    /// Laps past totalLaps show nothing. With totalLaps 2, lap 1 shows "Lap 1 of 2" and lap 2 shows
    /// "Final Lap!".
    /// </summary>
    public virtual void setLap(int num)
    {
      if (num > this.totalLaps)
        return;
      if (num == this.totalLaps)
        this.inform("Final Lap!");
      else
        this.inform(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Lap ", (object) num), " of "), (object) this.totalLaps));
    }

    /// <summary>
    /// Shows txt for dur seconds. Then, every 0.02 s, alpha and scale are multiplied by 0.9 until
    /// the scale magnitude is at most 0.1, and the text is hidden. From scale (1,1,1), magnitude
    /// 1.732, that takes 28 steps, about 0.56 s.
    /// </summary>
    public virtual IEnumerator inform(string txt, float dur, Color clr)
    {
      this.infoTxt.gameObject.active = true;
      int num1 = 100;
      Color color1 = this.infoTxt.renderer.material.color;
      float num3 = (float) num1;
      color1.a = num3;
      Color color2 = color1;
      this.infoTxt.renderer.material.color = color2;
      this.infoTxt.transform.localScale = new Vector3((float) 1, (float) 1, (float) 1);
      this.infoTxt.text = txt;
      this.infoTxt.renderer.material.color = clr;
      yield return new WaitForSeconds(dur);
      while (true)
      {
        if ((double) this.infoTxt.renderer.material.color.a > 0.0)
        {
          float alpha = this.infoTxt.renderer.material.color.a * 0.9f;
          Color fadeColor = this.infoTxt.renderer.material.color;
          fadeColor.a = alpha;
          this.infoTxt.renderer.material.color = fadeColor;
        }
        if ((double) this.infoTxt.transform.localScale.magnitude > 0.100000001490116)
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
    /// Messages are not queued. Each call starts its own coroutine on the same infoTxt.
    /// </summary>
    public virtual void inform(string txt, int dur)
    {
      this.StartCoroutine_Auto(this.inform(txt, (float) dur, Color.white));
    }

    public virtual void inform(string txt)
    {
      this.StartCoroutine_Auto(this.inform(txt, (float) 1, Color.white));
    }

    public void Main()
    {
    }
  }
}
