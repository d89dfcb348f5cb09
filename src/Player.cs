/*
 * Gives the player object short access to its Airplane and to that airplane's motor, shooter
 * controller and safety components, caching the Airplane at pool initialization.
 */
using UnityEngine;

/// <summary>
/// 플레이어 담당
/// </summary>
[RequireComponent(typeof(Airplane))]
public sealed class Player : PoolObjectBehavior {
    private Airplane plane;

    // Public Methods

    public Airplane Airplane {
        get {
            return plane;
        }
    }

    public AirplaneMotor Motor {
        get {
            return plane.Motor;
        }
    }

    public AirplaneShooterController ShooterController {
        get {
            return plane.ShooterController;
        }
    }

    public AirplaneSafety Safety {
        get {
            return plane.Safety;
        }
    }

    protected override void OnInitialize() {
        plane = GetComponent <Airplane>();
    }
}
