/*
 * Drives the title menu's buttons by sending them the OnMouseEnter, OnMouseExit and OnMouseUp
 * messages, then checks their textures, the printed sounds and other lines, the saved PlayerPrefs
 * and which track loads.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    private static string Texture(GameObject button) => button.renderer.material.mainTexture.name;

    /// <summary>
    /// Hovering must swap to the texture named with _over and play the hover sound; leaving must
    /// restore the plain texture.
    /// </summary>
    private static void HoverAndLeave(GameObject button, string texture)
    {
        button.SendMessage("OnMouseEnter");
        Assert.Equal(texture + "_over", Texture(button));
        Assert.True(Play.Printed("sound hover"));
        button.SendMessage("OnMouseExit");
        Assert.Equal(texture, Texture(button));
    }

    [Fact]
    public void NewGameHoversSavesSlidesOutAndLoadsTrackOne()
    {
        Play.Start(0, unlockLevel: 3);
        var button = Play.Find("NewGame");
        HoverAndLeave(button, "btn_NewGame");
        var menu = Play.Find("Menu");
        var loading = Play.Find("Loading");
        button.SendMessage("OnMouseUp");
        Assert.True(Play.Printed("sound beep"));
        // New game resets the save from unlock level 3 to 1, and 0.3 s later the menu has slid
        // out, the loading panel in, and track one is loading.
        Assert.Equal(1, PlayerPrefs.GetInt("unlockLevel"));
        Play.Wait(0.3f);
        Assert.True(menu.transform.localPosition.x >= 1f);
        Assert.True(loading.transform.localPosition.x >= -0.2f);
        Assert.True(Play.Printed("LoadLevel 1"));
        Assert.Equal(1, Play.Game().trackNum);
    }

    [Fact]
    public void ContinueReactsWithASaveAndLoadsTheSavedTrack()
    {
        Play.Start(0, unlockLevel: 2, trackNum: 3);
        var button = Play.Find("Continue");
        HoverAndLeave(button, "btn_Continue");
        button.SendMessage("OnMouseUp");
        Assert.True(Play.Printed("sound beep"));
        Play.Wait(0.3f);
        Assert.Equal(3, Play.Game().trackNum);
    }

    [Fact]
    public void ContinueWithoutASaveIsGreyAndDeadAndATrackOfZeroBecomesOne()
    {
        // Start's defaults save unlock level 0 and track 0, which counts as no save: the button is
        // grey, ignores hover and click, loads nothing, and the stored track becomes 1.
        Play.Start(0);
        var button = Play.Find("Continue");
        Assert.Equal(Color.grey, button.renderer.material.color);
        button.SendMessage("OnMouseEnter");
        button.SendMessage("OnMouseUp");
        Play.Wait(0.3f);
        Assert.Equal("btn_Continue", Texture(button));
        Assert.False(Play.Printed("sound"));
        Assert.Null(Play.Game());
        Assert.Equal(1, PlayerPrefs.GetInt("trackNum"));

        // With a save whose track is 0, continue loads track 1.
        Play.Start(0, unlockLevel: 1, trackNum: 0);
        Play.Find("Continue").SendMessage("OnMouseUp");
        Play.Wait(0.3f);
        Assert.Equal(1, Play.Game().trackNum);
    }

    [Fact]
    public void FullVersionHoversAndOpensTheSite()
    {
        Play.Start(0);
        var button = Play.Find("FullVersion");
        HoverAndLeave(button, "btn_FullVersion");
        button.SendMessage("OnMouseUp");
        Assert.True(Play.Printed("sound beep"));
        Assert.True(Play.Printed("open http://studio-site.example"));
    }
}
