using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class PointerInputTests : TestWorld
{
    [Fact]
    public void GamePadSteersAndShootsThePlayer()
    {
        StartInGameScene();
        GameObject padGo = Find("GamePad");
        var pad = padGo.GetComponent<MobileGamePad>();
        Player player = Get<GamePlayState>().CurrentPlayer;
        int downs = 0, ups = 0, shootDowns = 0, shootUps = 0;
        var moves = new List<float>();
        pad.OnJoystickDown += () => downs++;
        pad.OnJoystickUp += () => ups++;
        pad.OnJoystickMove += d => moves.Add(d);
        pad.OnShootDown += () => shootDowns++;
        pad.OnShootUp += () => shootUps++;

        // The base jumps under the finger; inside the 5 % dead zone nothing steers.
        PointerHost.Down(padGo, new Vector2(300f, 500f), 0);
        EngineHost.Frame();
        Assert.Equal(new Vector3(300f, 500f, 0f), pad.bg.position);
        PointerHost.Move(new Vector2(340f, 540f), 0);
        EngineHost.Frame();
        Assert.Equal(0, downs);
        Assert.Empty(moves);

        // Straight up past the dead zone: down once, then 90 degrees every frame.
        PointerHost.Move(new Vector2(300f, 700f), 0);
        EngineHost.Frame();
        EngineHost.Frame();
        Assert.Equal(1, downs);
        Assert.Equal(new[] { 90f, 90f }, moves);
        Assert.Equal(new Vector3(300f, 700f, 0f), pad.fg.position);
        Assert.Equal(90f, player.Motor.direction);

        // A second finger on the pad neither moves the base nor releases the stick.
        PointerHost.Down(padGo, new Vector2(900f, 1500f), 1);
        EngineHost.Frame();
        PointerHost.Up(padGo, 1);
        EngineHost.Frame();
        Assert.Equal(new Vector3(300f, 500f, 0f), pad.bg.position);
        Assert.Equal(0, ups);
        Assert.Equal(90f, moves[moves.Count - 1]);

        // Past 0.35 x 1080 = 378 px the base follows, 378 px behind the finger.
        PointerHost.Move(new Vector2(300f, 1000f), 0);
        EngineHost.Frame();
        Assert.Equal(new Vector3(300f, 622f, 0f), pad.bg.position);
        // So turning left answers at once: 180 degrees.
        PointerHost.Move(new Vector2(100f, 622f), 0);
        EngineHost.Frame();
        Assert.Equal(180f, moves[moves.Count - 1]);
        Assert.Equal(180f, player.Motor.direction);

        // Release: up once, the knob and the base back at rest, no more moves.
        PointerHost.Up(padGo, 0);
        EngineHost.Frame();
        int moveCount = moves.Count;
        EngineHost.Frame();
        Assert.Equal(1, ups);
        Assert.Equal(moveCount, moves.Count);
        Assert.Equal(new Vector2(-270f, -560f), pad.bg.anchoredPosition);
        Assert.Equal(Vector2.zero, pad.fg.anchoredPosition);
        Assert.Equal(1, downs);

        // The shoot button's press and release reach the pad and the player's guns.
        GameObject shoot = Find("ShootButton");
        PointerHost.Down(shoot, new Vector2(900f, 400f), 2);
        EngineHost.Frame();
        Assert.Equal(1, shootDowns);
        Assert.True(player.ShooterController.IsShooting);
        PointerHost.Up(shoot, 2);
        EngineHost.Frame();
        Assert.Equal(1, shootUps);
        Assert.False(player.ShooterController.IsShooting);
    }

    [Fact]
    public void ShopScrollSnapsToNearestItemAndScrollsToClickedItem()
    {
        StartGame();
        Do("click ShopButton");
        var snap = Find("ShopScroll").GetComponent<ScrollSnap>();
        var scroll = Find("ShopScroll").GetComponent<UnityEngine.UI.ScrollRect>();
        var indices = new List<int>();
        snap.OnCurrentIndexChanged += i => indices.Add(i);
        Assert.Equal(0, snap.GetActiveItemIndex());

        // Six airframes: item i sits at i / 5; the scrollable width is 6 x 600 - 600 = 3000.
        // Dragging left 1440 px leaves the list at 0.48 (2.4 items), which snaps back to item 2.
        PointerHost.Drag(Find("ShopScroll"), -1440f);
        Assert.Equal(0.48f, scroll.horizontalNormalizedPosition, 3);
        EngineHost.Run(0.3f);
        Assert.Equal(new[] { 2 }, indices);
        Assert.Equal(0.4f, scroll.horizontalNormalizedPosition, 3);

        // Clicking an item scrolls to its sibling index: "raptor" is item 3, at 0.6.
        Do("click RaptorItem");
        Assert.Equal(new[] { 2, 3 }, indices);
        Assert.Equal(3, snap.GetActiveItemIndex());
        EngineHost.Run(0.5f);
        Assert.Equal(0.6f, scroll.horizontalNormalizedPosition, 3);
    }

    [Fact]
    public void HiddenCanvasTakesNoClicks()
    {
        StartGame();
        var states = Find("LobbyScene").GetComponent<SceneStateManager>();
        GameObject menu = Find("MenuCanvas");

        // The shop opens; the menu is still fading out (active) but already blocks no raycasts.
        Do("click ShopButton");
        Assert.True(menu.activeSelf);
        Assert.Contains("not clickable", Do("click PlayButton"));
        Assert.IsType<LobbyMenuState>(states.CurrentState);

        // Back to the menu: now the same button starts the game.
        Do("click ShopBackButton");
        Do("click PlayButton");
        Assert.IsType<LobbyReadyState>(states.CurrentState);
    }
}
