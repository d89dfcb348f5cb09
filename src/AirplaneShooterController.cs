/*
 * Connects an airplane to the Shooter found among its children. It passes shot power and damage
 * scale when shooting starts and forwards the Shooter's shot, hit and kill events. It also keeps a
 * heat value from zero to one. Each shot adds the heat the Shooter reports, and reaching one puts
 * the Shooter to sleep. Heat drains while the airplane is not shooting or is asleep; at zero the
 * sleep is lifted.
 */
using UnityEngine;

public sealed class AirplaneShooterController : PoolObjectBehavior {
    public float power = 0f;
    public float damageScale = 1f;

    private float heat;
    private bool heatSleep;
    private Airplane airplane;
    private Shooter currentShooter;

    public float Heat {
        get {
            return heat;
        }
    }

    public bool IsHeatSleeping {
        get {
            return heatSleep;
        }
    }

    public bool IsShooting {
        get {
            // Unity's object test also treats a destroyed Shooter as absent.
            if (!currentShooter) {
                return false;
            }
            else {
                return currentShooter.IsShooting;
            }
        }
    }

    public event System.Action OnShoot;
    public event System.Action OnHeatChanged;
    public event Shooter.HitHandler OnHitOther;
    public event Shooter.HitHandler OnKillOther;

    // Public Methods

    protected override void OnInitialize() {
        airplane = GetComponent<Airplane>();
    }

    protected override void OnPicked() {
        power = 0;
        damageScale = 1;
        heat = 0;
        heatSleep = false;
    }

    protected override void OnPooled() {
        SetCurrentShooter(null);
    }

    public void RefreshShooter() {
        var shooter = GetComponentInChildren<Shooter>();
        SetCurrentShooter(shooter);
    }

    public void StartShoot() {
        if (currentShooter != null) {
            // power and damageScale are passed with the values they have when shooting starts.
            currentShooter.StartShoot(power, damageScale);
        }
    }

    public void StopShoot() {
        if (currentShooter != null) {
            currentShooter.StopShoot();
        }
    }

    void FixedUpdate() {
        UpdateHeat();
    }

    // Private Methods

    void UpdateHeat() {
        // Heat drains at 0.5 per second, so from full it takes two seconds to reach zero and lift
        // the sleep. It does not drain while the airplane is actively firing.
        if (!(currentShooter ? currentShooter.IsShooting : false) || heatSleep) {
            heat -= Time.deltaTime * 0.5f;
            heat = Mathf.Max(heat, 0);
            NotifyHeatChanged();

            if (heat <= 0.0f) {
                SetHeatSleep(false);
            }
        }
    }

    void SetHeatSleep(bool sleep) {
        heatSleep = sleep;

        if (currentShooter != null) {
            currentShooter.SetSleep(sleep);
        }
    }

    void SetCurrentShooter(Shooter shooter) {
        // The old Shooter's events are detached first, so a refresh does not leave duplicate
        // handlers.
        if (currentShooter != null) {
            currentShooter.OnShoot -= HandleShoot;
            currentShooter.OnHitOther -= HandleHitOther;
            currentShooter.OnKillOther -= HandleKillOther;
        }

        currentShooter = shooter;

        if (currentShooter != null) {
            currentShooter.SetOwnerAirplane(airplane);
            currentShooter.OnShoot += HandleShoot;
            currentShooter.OnHitOther += HandleHitOther;
            currentShooter.OnKillOther += HandleKillOther;
        }
    }

    void HandleShoot(float heat) {
        // Heat is capped at one; for example, heat 0.9 plus a shot adding 0.2 gives 1, which
        // starts the sleep.
        this.heat = Mathf.Min(this.heat + heat, 1f);
        NotifyHeatChanged();

        if (this.heat >= 1f) {
            SetHeatSleep(true);
        }

        if (OnShoot != null) {
            OnShoot();
        }
    }

    void HandleHitOther(Airplane other) {
        if (OnHitOther != null) {
            OnHitOther(other);
        }
    }

    void HandleKillOther(Airplane other) {
        if (OnKillOther != null) {
            OnKillOther(other);
        }
    }

    void NotifyHeatChanged() {
        if (OnHeatChanged != null) {
            OnHeatChanged();
        }
    }
}
