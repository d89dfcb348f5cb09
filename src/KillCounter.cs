/*
 * Shows or hides the kill display through its transition group and formats the kill count.
 */
using UnityEngine;
using TMPro;

public sealed class KillCounter : MonoBehaviour
{
  public TransitionGroup transitionGroup;
  public TextMeshProUGUI killsText;


  public bool IsVisible => transitionGroup.gameObject.activeInHierarchy;

  public void SetVisible (bool visible) {
    transitionGroup.SetVisible(visible, true);
  }

  public void UpdateKillCount (int kills) {
    bool singular = kills == 1;
    // Only exactly one kill is singular, so 0 shows "0 Kills".
    killsText.text = string.Format(singular ? "1 Kill" : "{0} Kills", kills);
  }
}
