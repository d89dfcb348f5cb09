/*
 * Checks UI transitions: a group's fade-in and fade-out with its show and hide handlers, the
 * canvas stack moving between the menu and the shop, the order of exit and enter when the scene
 * state changes, the animated status-bar number, and the looping button shake. Times are advanced
 * with EngineHost.Run, and angles are normalised before being compared.
 */
using UnityEngine;
using Xunit;

public class TransitionTests : TestWorld
{
    /// <summary>Records, as it enters, whether the menu had already been hidden.</summary>
    private sealed class Probe : SceneState
    {
        public bool? menuHiddenOnEnter;

        public override void OnEnter(object args)
        {
            // The menu counts as hidden when its CanvasGroup no longer blocks raycasts.
            menuHiddenOnEnter = !EngineHost.Find("MenuCanvas").GetComponent<CanvasGroup>().blocksRaycasts;
        }
    }

    /// <summary>An angle in degrees as -180..180.</summary>
    private static float Angle(float degrees)
    {
        // For example, 350 → (350 + 540) % 360 − 180 = −10, so a tilt just below zero compares as
        // a small negative angle.
        return ((degrees % 360f) + 540f) % 360f - 180f;
    }

    [Fact]
    public void TransitionGroupShowsFadesHidesAndTellsHandlers()
    {
        StartGame();
        GameObject shop = Find("ShopCanvas");
        var group = shop.GetComponent<TransitionGroup>();
        var canvasGroup = shop.GetComponent<CanvasGroup>();
        Transform camera = Find("MainCamera").transform;
        Assert.False(shop.activeSelf);

        // Showing a group activates it and takes input at once; its alpha fades up over about 0.3
        // s.
        group.SetVisible(true);
        Assert.True(shop.activeSelf);
        Assert.True(canvasGroup.blocksRaycasts);
        EngineHost.Run(0.15f);
        Assert.InRange(canvasGroup.alpha, 0.3f, 0.7f);
        EngineHost.Run(0.15f);
        Assert.Equal(1f, canvasGroup.alpha, 3);
        // HidePlaneOnVisible got OnGroupShow: the camera tilts to 50 over 1 s.
        EngineHost.Run(0.7f);
        Assert.Equal(50f, Angle(camera.localEulerAngles.x), 1);

        // Hiding a group stops input at once, but the object stays active until the fade-out ends.
        group.SetVisible(false);
        Assert.False(canvasGroup.blocksRaycasts);
        Assert.True(shop.activeSelf);
        EngineHost.Run(0.4f);
        Assert.False(shop.activeSelf);
        // OnGroupHide: the camera tilts back.
        EngineHost.Run(0.6f);
        Assert.Equal(0f, Angle(camera.localEulerAngles.x), 1);

        group.SetVisible(true);
        // Passing false as the second argument hides the group at once, even in the middle of a
        // fade-in, and leaves the alpha at 0.
        group.SetVisible(false, false);
        Assert.False(shop.activeSelf);
        Assert.Equal(0f, canvasGroup.alpha, 3);
    }

    [Fact]
    public void CanvasStackAndSceneStates()
    {
        StartGame();
        GameObject menu = Find("MenuCanvas");
        GameObject shop = Find("ShopCanvas");
        var stack = Get<CanvasStack>();
        Assert.True(menu.activeSelf);

        stack.PushCanvas<ShopCanvas>();
        Assert.True(shop.activeSelf);
        // Pushing the shop stops input on the menu at once and deactivates the menu after the
        // fade.
        Assert.False(menu.GetComponent<CanvasGroup>().blocksRaycasts);
        EngineHost.Run(0.4f);
        Assert.False(menu.activeSelf);

        stack.PopCanvas();
        Assert.True(menu.activeSelf);
        Assert.True(menu.GetComponent<CanvasGroup>().blocksRaycasts);
        EngineHost.Run(0.4f);
        Assert.False(shop.activeSelf);
        Assert.Equal(1f, menu.GetComponent<CanvasGroup>().alpha, 3);

        // LobbyMenuState exits (pops the menu) before the next state enters.
        var probe = new GameObject("Probe").AddComponent<Probe>();
        // Setting a new state runs the lobby state's exit, which pops the menu, before the probe's
        // OnEnter sees the menu.
        Find("LobbyScene").GetComponent<SceneStateManager>().SetState(probe, null);
        Assert.True(probe.menuHiddenOnEnter);
    }

    [Fact]
    public void StatusBarNumberCountsUpOrJumps()
    {
        StartGame();
        StatusBarNumber golds = Get<StatusBar>().goldsNumber;
        var text = golds.valueText;

        golds.SetValue(10, false);
        Assert.Equal("10", text.text);
        Assert.Equal(10, golds.LastValue);

        // With a 0.5 s delay, LastValue changes at once, but the text holds 10 through the delay,
        // then counts up and reaches 110 by 0.9 s.
        golds.SetValue(110, true, 0.5f);
        Assert.Equal(110, golds.LastValue);
        EngineHost.Run(0.5f);
        Assert.Equal("10", text.text);
        EngineHost.Run(0.2f);
        Assert.InRange(int.Parse(text.text), 11, 109);
        EngineHost.Run(0.2f);
        Assert.Equal("110", text.text);

        // Without tween: at once, and a tween still running is stopped.
        golds.SetValue(500, true);
        golds.SetValue(5, false);
        Assert.Equal("5", text.text);
        EngineHost.Run(0.5f);
        Assert.Equal("5", text.text);
    }

    [Fact]
    public void ButtonShakerIsLevelAfterEachCycle()
    {
        StartGame();
        GameObject button = Find("PlayButton");
        // Restart the shake at a known time.
        button.SetActive(false);
        button.SetActive(true);

        EngineHost.Run(1.05f);
        // About 1.05 s into a cycle the button is tilted 5 degrees; at 3.7 s it is level again,
        // and the next cycle tilts it once more.
        Assert.Equal(5f, Angle(button.transform.localEulerAngles.z), 1);
        EngineHost.Run(2.65f);
        Assert.Equal(0f, Angle(button.transform.localEulerAngles.z), 1);
        // It loops: the next cycle tilts again.
        EngineHost.Run(1.05f);
        Assert.Equal(5f, Angle(button.transform.localEulerAngles.z), 1);
    }
}
