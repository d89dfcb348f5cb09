using UnityEngine;
using ActionEngine;

public sealed class LobbyMenuState : SceneState
{
  CanvasStack canvasStack;

  public override void OnInitialize () {
    canvasStack = ServiceLocator.GetService<CanvasStack>();
  }

  /// <summary>
  /// Pushes the menu canvas when the state is entered.
  /// </summary>
  public override void OnEnter (object args) {
    canvasStack.PushCanvas<MenuCanvas>();
  }

  /// <summary>
  /// Pops the canvas when the state is exited.
  /// </summary>
  public override void OnExit () {
    canvasStack.PopCanvas();
  }
}
