/*
 * Starts the game scene in GameReadyState and picks the weather. A rainy day comes when
 * debug_showRainyDay forces it, or with 7% chance once at least 2 plays are saved. Before that,
 * players always get a bright day.
 */
using UnityEngine;
using TMPro;
using System;

[RequireComponent(typeof(SceneStateManager))]
public sealed class GameScene : MonoBehaviour
{
    public MeshRenderer skyRenderer;
    public CloudsGenerator cloudsGenerator;
    public GameObject rainyCloudPrefab;
    public Material rainySkyMaterial;
    public ParticleSystem rainParticle;

    public bool debug_showRainyDay;

    private SaveDataManager saveDataManager;
    private SceneStateManager sceneStateManager;

    void Awake()
    {
        saveDataManager = ServiceLocator.GetService<SaveDataManager>();
        sceneStateManager = GetComponent<SceneStateManager>();
    }

    void Start()
    {
        sceneStateManager.SetState<GameReadyState>();

        bool isRainyDay = (UnityEngine.Random.value <= 0.07f && saveDataManager.TotalPlay >= 2) || debug_showRainyDay; // 7% probability
        SetupWeather(isRainyDay);
    }

    /// <summary>
    /// The cloud prefab is swapped before CreateClouds runs, so the generated clouds match the
    /// weather. Each branch logs the chosen weather as an event.
    /// </summary>
    private void SetupWeather(bool isRainyDay)
    {
        if(isRainyDay)
        {
            cloudsGenerator.cloudPrefab = rainyCloudPrefab;
            skyRenderer.sharedMaterial = rainySkyMaterial;

            rainParticle.gameObject.SetActive(true);
            rainParticle.Play(true);

            CustomEvents.CustomEvent("weather_rainy_day");
        }
        else
        {
            CustomEvents.CustomEvent("weather_bright_day");
        }

        cloudsGenerator.CreateClouds();
    }
}
