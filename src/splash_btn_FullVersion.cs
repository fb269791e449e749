/*
 * Drives a link button: hover shows the highlight texture with a sound, and release plays a beep,
 * restores the normal texture and opens the parent site over http.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(AudioSource))]
public class splash_btn_FullVersion : MonoBehaviour
{
    public string parentSiteURL = "studio-site.example";
    public Texture btnTexture;
    public Texture btnTextureOV;
    public string levelToLoad;
    public AudioClip soundhover;
    public AudioClip beep;
    public bool QuitButton;

    public virtual void Start()
    {
        // Sets the idle texture so the button starts un-highlighted.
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

    public virtual void OnMouseUp()
    {
        this.audio.PlayOneShot(this.beep);
        this.renderer.material.mainTexture = this.btnTexture;
        // The scheme is prefixed here, so parentSiteURL must hold only the host and path.
        Application.OpenURL(RuntimeServices.op_Addition("http://", this.parentSiteURL));
    }

    public virtual void Main()
    {
    }
}
