/*
 * Sets up the lobby. Start enters the menu state, then zooms the camera from its set FOV + 20 back
 * to the set FOV over three seconds. It then shows the saved airframe on the plane pivot. Once
 * remote config is loaded, it reports total plays, best kills and best golds as Firebase user
 * properties. ChangeAirframe can be called again later to swap the displayed plane.
 */
using UnityEngine;
using ActionEngine;
using Firebase.Analytics;

[RequireComponent(typeof(SceneStateManager))]
public sealed class LobbyScene : MonoBehaviour
{
  public Camera mainCamera;
  public Transform planePivot;


  SceneStateManager sceneStateManager;
  AirframeManager airframeManager;
  SaveDataManager saveDataManager;

  GameObject lastAirframe;

  void Awake () {
    sceneStateManager = GetComponent<SceneStateManager>();
    airframeManager = ServiceLocator.GetService<AirframeManager>();
    saveDataManager = ServiceLocator.GetService<SaveDataManager>();
  }

  void Start () {
    sceneStateManager.SetState<LobbyMenuState>(null);

    float fov = mainCamera.fieldOfView;
    mainCamera.fieldOfView = fov + 20.0f;
    AE.Play(mainCamera.AEFov(fov, 3.0f), null);

    ChangeAirframe(saveDataManager.AirframeName);

    if (FirebaseProxy.IsConfigLoaded) {
      SetUserProperties();
    } else {
      // Defers reporting until config loads; OnDestroy removes this handler.
      FirebaseProxy.ConfigLoadHandlers += SetUserProperties;
    }
  }
  
  void OnDestroy () {
    FirebaseProxy.ConfigLoadHandlers -= SetUserProperties;
  }

  void SetUserProperties () {
    FirebaseAnalytics.SetUserProperty("totalPlay", saveDataManager.TotalPlay.ToString());
    FirebaseAnalytics.SetUserProperty("bestKills", saveDataManager.BestKills.ToString());
    FirebaseAnalytics.SetUserProperty("bestGolds", saveDataManager.BestGolds.ToString());
  }

  public void ChangeAirframe (string airframe) {
    // 기존 비행기가 있으면 재활용한다.
    if (lastAirframe != null) {
      airframeManager.PoolAirframe(lastAirframe);
    } else {
      // On the first call there is no tracked plane, so any children already under the pivot are
      // cleared.
      TransformUtils.RemoveAllChildren(planePivot);
    }

    GameObject newAirframe = airframeManager.PickAirframe(airframe, planePivot.position);
    Transform t = newAirframe.transform;
    // Parents without keeping world position, then resets local transform so the plane sits
    // exactly on the pivot whatever state it had in the pool.
    t.SetParent(planePivot, false);
    t.localPosition = Vector3.zero;
    t.localRotation = Quaternion.identity;
    t.localScale = Vector3.one;

    newAirframe.SetActive(true);

    lastAirframe = newAirframe;
  }
}
