/*
 * Keeps the list of live airplanes and the current player, and turns each registered airplane's
 * death into a scatter of cubes. Airplanes register when picked from the pool and unregister when
 * returned. Registration hooks OnDeath, and a player airplane also becomes CurrentPlayer until its
 * death clears it. AirplaneFinder queries the same list.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class AirplaneManager : MonoBehaviour {
    public bool registerAirplanesForDebug;

    private readonly List<Airplane> airplanes = new List<Airplane>(20);
    private Player currentPlayer;
    private CubeManager cubeManager;

    public AirplaneFinder Finder {
        get; private set;
    }

    public List<Airplane> Airplanes {
        get {
            return airplanes;
        }
    }

    public Player CurrentPlayer {
        get {
            return currentPlayer;
        }
    }

    // Public Methods

    void Awake() {
        cubeManager = ServiceLocator.GetService<CubeManager>();
        Finder = new AirplaneFinder(this);
    }

    public void RegisterAirplane(Airplane airplane) {
        // A duplicate registration is logged and ignored, so the death handlers are not added
        // twice.
        if (airplanes.Contains(airplane)) {
            Debug.LogError("AirplaneManager: already registered", airplane);
            return;
        }

        airplanes.Add(airplane);
        airplane.OnDeath += HandleAirplaneDeath;

        var player = airplane.GetComponent<Player>();

        if (player != null) {
            airplane.OnDeath += HandlePlayerDeath;
            currentPlayer = player;
        }
    }

    public void UnregisterAirplane(Airplane airplane) {
        if (!airplanes.Contains(airplane)) {
            Debug.LogError("AirplaneManager: already unregistered", airplane);
            return;
        }

        airplanes.Remove(airplane);
        airplane.OnDeath -= HandleAirplaneDeath;
    }

    public void KillAll() {
        // clone list
        var currentAirplanes = new List<Airplane>(airplanes);

        // Iterating a copy keeps the loop valid if killing an airplane removes it from the list
        // while the loop runs.
        foreach (var plane in currentAirplanes) {
            plane.Kill(null);
        }

        airplanes.Clear();
    }

    void HandleAirplaneDeath(Airplane airplane) {
        var from = airplane.Position;
        var sizeScale = airplane.transform.localScale.x;
        // Five cubes per exp, from zero to 100; they are scattered wider around larger planes.
        var amount = Mathf.Clamp(Mathf.RoundToInt(airplane.Exp * 5), 0, 100);
        // Example: an airplane scaled 2.2 with exp 10 drops 50 cubes within a radius of 2.75.
        var radius = sizeScale * 1.25f;

        cubeManager.GenerateCubes(from, radius, amount);
    }

    void HandlePlayerDeath(Airplane airplane) {
        // The handler removes itself, since UnregisterAirplane detaches only HandleAirplaneDeath.
        airplane.OnDeath -= HandlePlayerDeath;
        currentPlayer = null;
    }
}
