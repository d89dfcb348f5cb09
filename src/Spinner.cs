using UnityEngine;

/// <summary>
/// 파일을 불러오는 등, 통신 상태일 때 사용하는 로딩 바
/// </summary>
public sealed class Spinner : MonoBehaviour
{
    /// <summary>
    /// Shown and hidden through the group's fade, which deactivates the object once hidden.
    /// </summary>
    public TransitionGroup transitionGroup;

    public void Show()
    {
        transitionGroup.Show();
    }

    public void Hide()
    {
        // Always hides with the tween.
        transitionGroup.Hide(true);
    }
}
