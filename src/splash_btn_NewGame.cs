/*
 * Runs the new-game button. Hover swaps textures and plays a sound. Release starts a coroutine
 * that saves an unlock level of 1, slides the parent and a loading label rightward in 0.2 steps
 * every 0.04 seconds, then loads scene index 1.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(AudioSource))]
public class splash_btn_NewGame : MonoBehaviour
{
    public string parentSiteURL = "studio-site.example";
    public GameObject loadingTxt;
    public Texture btnTexture;
    public Texture btnTextureOV;
    public AudioClip soundhover;
    public AudioClip beep;
    private bool isPirated;

    public virtual void Start()
    {
        this.renderer.material.mainTexture = this.btnTexture;
    }

    public virtual void OnMouseEnter()
    {
        this.audio.PlayOneShot(this.soundhover);
        this.renderer.material.mainTexture = this.btnTextureOV;
    }

    public virtual void OnMouseExit()
    {
        this.renderer.material.mainTexture = this.btnTexture;
    }

    public virtual IEnumerator OnMouseUp()
    {
        this.audio.PlayOneShot(this.beep);
        this.renderer.material.mainTexture = this.btnTexture;
        // Saving 1 here lets the continue button enable itself on its next Start, since it
        // activates for any value above zero.
        PlayerPrefs.SetInt("unlockLevel", 1);
        for (; ; )
        {
            this.transform.parent.transform.localPosition = new Vector3(this.transform.parent.transform.localPosition.x + 0.2f, this.transform.parent.transform.localPosition.y, this.transform.parent.transform.localPosition.z);
            // The label stops at x >= -0.2 while the parent moves once more on that last pass.
            // Because this is a coroutine, the wait yields frames instead of blocking.
            if (!(this.loadingTxt.transform.localPosition.x >= -0.2f))
            {
                this.loadingTxt.transform.localPosition = new Vector3(this.loadingTxt.transform.localPosition.x + 0.2f, this.loadingTxt.transform.localPosition.y, this.loadingTxt.transform.localPosition.z);
                yield return new WaitForSeconds(0.04f);
                continue;
            }
            break;
        }
        if (this.isPirated) Application.OpenURL(RuntimeServices.op_Addition("http://", this.parentSiteURL));
        else Application.LoadLevel(1);
    }

    public virtual void Main()
    {
    }
}
