/*
 * Tests of the main menu: switching between its states, the settings options for volume,
 * resolution and window mode, button sounds and arrows, the spinning logo and how controllers join
 * the lobby. They drive the UI with "select", "click", "hover", "key" and "axis" commands and read
 * back texts, audio sources, the mixer and the screen.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Reading the name fails with an exception when nothing is selected.
    /// </summary>
    private static string Selected => EventSystem.current.currentSelectedGameObject.name;

    private static void Move(int direction, int times = 1)
    {
        // Returning the axis to 0 between pushes makes each one a new move instead of waiting for
        // the half-second hold repeat.
        for (var i = 0; i < times; i++) Run($"axis 0 Horizontal {direction}", "axis 0 Horizontal 0");
    }

    [Fact]
    public void MenuSwitchesStatesAndCancelRestoresTheSelection()
    {
        Assert.Null(Find("Settings"));
        // Settings replaces Main and takes the selection to Volume.
        Run("select Settings Button", "click Settings Button");
        Assert.Null(Find("Main"));
        Assert.Equal("Volume", Selected);

        // Cancel goes back and puts the selection on the button that opened Settings.
        Run("key Cancel");
        Assert.Null(Find("Settings"));
        Assert.Equal("Settings Button", Selected);

        // An unknown state is logged and the menu stays on Main.
        MainMenuManager.Instance.SwitchToState("Credits");
        Assert.Contains("Log: Tried to switch to unknown state \"Credits\"", logs);
        Assert.NotNull(Find("Main"));
        Run("click Quit Button");
        Assert.True(Application.QuitRequested);
    }

    [Fact]
    public void VolumeCyclesInStepsOfFiveAndSetsTheMixerInDecibels()
    {
        Run("click Settings Button");
        var text = Find<TMP_Text>("Volume Text");
        var mixer = Get<AudioMixer>(Find<VolumeOption>("Volume"), "mixer");
        Assert.Equal("100", text.text);

        // Volume runs from 0 to 100 in steps of 5 and wraps: one step right from 100 gives 0,
        // which the mixer gets as -80 dB.
        Move(1);
        Assert.Equal("0", text.text);
        Assert.True(mixer.GetFloat("MasterVolume", out var silent) && silent == -80);
        var source = Find<AudioSource>("Volume");
        Assert.True(source.isPlaying && source.clip.name == "Switch");

        // Eleven steps left from 0 wrap to 100 first, then go down to 50, which is 20·log10(0.5) ≈
        // -6.02 dB.
        Move(-1, 11);
        Assert.Equal("50", text.text);
        mixer.GetFloat("MasterVolume", out var half);
        Assert.Equal(-6.02f, half, 0.01f);
    }

    [Fact]
    public void ResolutionShowsTheScreenAndSetsTheListedSizeKeepingTheMode()
    {
        Screen.fullScreenMode = FullScreenMode.Windowed;
        Run("click Settings Button", "select Resolution");
        Assert.Equal("1920x1080", Find<TMP_Text>("Resolution Text").text);

        // The new size is applied while the windowed mode set above is kept.
        Move(1);
        Assert.Equal((1024, 768, FullScreenMode.Windowed), (Screen.width, Screen.height, Screen.fullScreenMode));
        Move(-1, 2);
        Assert.Equal("4096x2160", Find<TMP_Text>("Resolution Text").text);
        Assert.Equal(4096, Screen.width);
    }

    [Fact]
    public void WindowModeTogglesTextSoundAndScreenMode()
    {
        // Submit toggles windowed mode on with a sound; a second Submit goes back to exclusive
        // full screen.
        Run("click Settings Button", "select Window Mode", "key Submit");
        Assert.Equal("On", Find<TMP_Text>("Window Mode Text").text);
        Assert.Equal(FullScreenMode.Windowed, Screen.fullScreenMode);
        Assert.True(Find<AudioSource>("Window Mode").isPlaying);

        Run("key Submit");
        Assert.Equal("Off", Find<TMP_Text>("Window Mode Text").text);
        Assert.Equal(FullScreenMode.ExclusiveFullScreen, Screen.fullScreenMode);
    }

    [Fact]
    public void ButtonsSoundArrowsShowAndTheLogoSpinsAndWobbles()
    {
        Run("select Play Button", "hover Quit Button");
        var select = Find<AudioSource>("Play Button");
        Assert.Equal("Select", select.clip.name);
        // The select sound plays at a slightly varied pitch.
        Assert.InRange(select.pitch, 0.95f, 1.1f);
        Assert.StartsWith("Click", Find<AudioSource>("Quit Button").clip.name);

        var logo = Find("Logo").transform;
        var before = logo.rotation * Vector3.right;
        Run("run 1");
        // A dot product of 0.71 means the logo turned about 45 degrees in one second.
        Assert.Equal(0.71f, Vector3.Dot(before, logo.rotation * Vector3.right), 0.01f);

        Run("click Settings Button");
        Assert.NotNull(Find("Volume Left"));
        // Arrows follow hover as well as selection: hovering Resolution moves the arrows off
        // Volume, hovering Volume removes them from Resolution.
        Run("select Window Mode", "hover Resolution");
        Assert.Null(Find("Volume Left"));
        Assert.NotNull(Find("Resolution Right"));
        Run("hover Volume");
        Assert.Null(Find("Resolution Right"));

        var text = Find("Window Mode Text").transform;
        // Submit pulses the text's scale, which settles back to one within 0.5 s.
        Run("key Submit");
        Assert.NotEqual(Vector3.one, text.localScale);
        Run("run 0.5");
        Assert.Equal(Vector3.one, text.localScale);
    }

    [Fact]
    public void ControllersJoinAndLeaveTheLobbyInTheLowestFreeSlot()
    {
        // Lists the lobby as "player:controller" pairs, ordered by player id.
        string[] Roster() => PlayerManager.Instance.GetPlayerConfigurations()
            .OrderBy(c => c.PlayerId).Select(c => $"{c.PlayerId}:{c.ControllerId}").ToArray();

        // Controller 3 presses first and gets slot 0, controller 2 gets slot 1.
        Run("connect 2", "connect 3", "press 3 Up", "press 2 Up");
        Assert.Equal(new[] { "0:3", "1:2" }, Roster());
        // Pressing Up again leaves the lobby, and disconnecting removes controller 2's entry.
        Run("press 3 Up", "disconnect 2");
        Assert.Empty(Roster());

        Run("connect 4", "debug SetConnectedControllersReady");
        Assert.Equal(new[] { "0:3", "1:4" }, Roster());
        Run("debug SetAllVirtualControllerReady");
        Assert.Equal(new[] { "0:1", "1:2", "2:3", "3:4" }, Roster());
    }
}
