/*
 * Tilts the camera to 50 degrees about X over one second when its transition group shows, and back
 * to zero when it hides. Killing the running tween first lets a new tilt take over mid-animation.
 */
using UnityEngine;
using ActionEngine;

[RequireComponent(typeof(TransitionGroup))]
public sealed class HidePlaneOnVisible : MonoBehaviour, ITransitionGroupHandler
{
  public Transform cameraTransform;

  ActionInstance actionInstance = new ActionInstance();

  void ITransitionGroupHandler.OnGroupShow () {
    SetVisible(false);
  }

  void ITransitionGroupHandler.OnGroupHide () {
    SetVisible(true);
  }

  void SetVisible (bool visible) {
    actionInstance.Kill();
    Vector3 toRot = visible ? Vector3.zero : new Vector3(50, 0, 0);
    AE.Play(cameraTransform.AELocalRotate(toRot, 1.0f), actionInstance);
  }
}
