/*
 * Runs a continue button that is enabled only when a saved unlock level above zero exists. Start
 * reads that level and the saved track number, and normalizes the track number. While the button
 * is active, hover and release swap the material texture and play sounds. On release it slides its
 * parent and a loading label rightward in small timed steps, then loads the saved scene index.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(AudioSource))]
public class splash_btn_Continue : MonoBehaviour
{
    public string parentSiteURL = "studio-site.example";
    public string _mochiads_game_id = "YOUR_MOCHIADS_GAME_ID";
    public GameObject loadingTxt;
    public Texture btnTexture;
    public Texture btnTextureOV;
    public AudioClip snd_Hover;
    public AudioClip snd_MouseUp;
    /// <summary>
    /// Start only ever sets this to true, so a true value set in the inspector keeps the button
    /// live even without saved progress.
    /// </summary>
    public bool _active;
    private bool isPirated;
    private int _unlockLevel;
    /// <summary>
    /// Scene build index loaded on continue; it stays 1 if reading the preference throws.
    /// </summary>
    private int _trackNum = 1;

    public virtual void Start()
    {
        this.renderer.material.mainTexture = this.btnTexture;
        try
        {
            this._unlockLevel = PlayerPrefs.GetInt("unlockLevel");
        }
        catch (Exception error)
        {
            print(error.ToString());
            this._unlockLevel = 0;
        }
        if (this._unlockLevel > 0)
        {
            this._active = true;
        }
        else
        {
            // The grey tint only signals the locked state; the handlers check _active.
            this.renderer.material.color = Color.grey;
        }
        try
        {
            this._trackNum = PlayerPrefs.GetInt("trackNum");
        }
        catch (Exception error)
        {
            print(error.ToString());
        }
        // A missing key reads as 0, so it is replaced by 1 and saved back so later reads agree.
        if (this._trackNum == 0)
        {
            this._trackNum = 1;
            PlayerPrefs.SetInt("trackNum", this._trackNum);
        }
        print(RuntimeServices.op_Addition("ContinueBtn.Start:  _trackNum=", this._trackNum));
        print(RuntimeServices.op_Addition("ContinueBtn.Start:  _unlockLevel=", this._unlockLevel));
    }

    public virtual void OnMouseEnter()
    {
        if (!this._active) return;
        this.audio.PlayOneShot(this.snd_Hover);
        this.renderer.material.mainTexture = this.btnTextureOV;
    }

    public virtual void OnMouseExit()
    {
        if (!this._active) return;
        this.renderer.material.mainTexture = this.btnTexture;
    }

    public virtual IEnumerator OnMouseUp()
    {
        if (!this._active) yield break;
        this.audio.PlayOneShot(this.snd_MouseUp);
        this.renderer.material.mainTexture = this.btnTexture;
        for (; ; )
        {
            this.transform.parent.transform.localPosition = new Vector3(this.transform.parent.transform.localPosition.x + 0.2f, this.transform.parent.transform.localPosition.y, this.transform.parent.transform.localPosition.z);
            // The loop ends once the label reaches x = -0.2, but the parent has already moved on
            // that final pass. A label already at -0.2 therefore gives one parent step and no
            // wait.
            if (!(this.loadingTxt.transform.localPosition.x >= -0.2f))
            {
                this.loadingTxt.transform.localPosition = new Vector3(this.loadingTxt.transform.localPosition.x + 0.2f, this.loadingTxt.transform.localPosition.y, this.loadingTxt.transform.localPosition.z);
                yield return new WaitForSeconds(0.04f);
                continue;
            }
            break;
        }
        if (this.isPirated) Application.OpenURL(RuntimeServices.op_Addition("http://", this.parentSiteURL));
        else Application.LoadLevel(this._trackNum);
    }

    public virtual void Main()
    {
    }
}
