/*
 * Checks the airplane's position against the safe zone every physics step. In the death zone it
 * kills the airplane. Elsewhere it tracks whether the airplane is outside the safe area and raises
 * the enter or exit event only when that state flips.
 */
using UnityEngine;

public sealed class AirplaneSafety : PoolObjectBehavior {

    public event System.Action OnEnterDangerZone;
    public event System.Action OnExitDangerZone;

    Airplane airplane;
    SafeZone safeZone;
    bool lastIsDangerZone;

    protected override void OnInitialize() {
        airplane = GetComponent<Airplane>();
        safeZone = ServiceLocator.GetService<SafeZone>();
    }

    protected override void OnPicked() {
        lastIsDangerZone = false;
    }

    protected override void OnPooled() {
        // If the airplane is pooled while in danger, this raises OnExitDangerZone so listeners see
        // the state close.
        SetIsDangerZone(false);
    }

    void FixedUpdate() {
        var pos = airplane.Position;

        if (safeZone.IsDeathZone(pos)) {
            airplane.Kill(null);
        }
        else {
            var isDangerZone = !safeZone.IsSafeZone(pos);
            SetIsDangerZone(isDangerZone);
        }
    }

    void SetIsDangerZone(bool isDangerZone) {
        if (lastIsDangerZone == isDangerZone) {
            return;
        }

        if (isDangerZone) {
            OnEnterDangerZone?.Invoke();
        }
        else {
            OnExitDangerZone?.Invoke();
        }

        lastIsDangerZone = isDangerZone;
    }
}
