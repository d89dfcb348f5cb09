/*
 * Shows mission text with an icon for ready, success or failure, and animates its transition group
 * in or out.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public sealed class MissionStatus : MonoBehaviour
{
  public TransitionGroup transitionGroup;
  public TextMeshProUGUI missionText;
  public Image iconImage;
  public Sprite iconNormal;
  public Sprite iconSuccess;
  public Sprite iconFailure;
  

  public void Show (MissionStatusMode mode, string text) {
    // A mode outside the three cases leaves the previous icon in place.
    switch (mode) {
      case MissionStatusMode.Ready:
        iconImage.sprite = iconNormal;
        break;
      case MissionStatusMode.Success:
        iconImage.sprite = iconSuccess;
        break;
      case MissionStatusMode.Failure:
        iconImage.sprite = iconFailure;
        break;
    }
    missionText.text = text;
    SetVisible(true);
  }

  public void Hide () {
    SetVisible(false);
  }

  void SetVisible (bool visible) {
    transitionGroup.SetVisible(visible, true);
  }
}
