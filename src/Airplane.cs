/*
 * Pooled airplane component that joins its motor, health, safety and shooter components and turns
 * experience into size, speed, turn smoothing and shot power. At initialization it caches its
 * sibling components and services. Each pick from the pool resets its values and health, applies
 * experience and registers it with AirplaneManager; returning it to the pool unregisters it and
 * clears its smoke. When damage from AirplaneHealth brings health to zero, Kill raises OnDeath and
 * pools the object. The experience, responsiveness and size-scale setters all run ApplyExp, so the
 * derived values follow the latest inputs.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(AirplaneShooterController))]
[RequireComponent(typeof(AirplaneMotor))]
public sealed class Airplane : PoolObjectBehavior {
    public static readonly Vector2 FORWARD = Vector2.right;

    public delegate void AirplaneHandler(Airplane airplane);

    [Header("Constants")]
    public float initialSpeed = 10f;
    public float initialResponsiveness = 1f;
    public float initialHealth = 100f;
    public float initialSizeScale = 0.2f;
    /// <summary>
    /// When this is non-empty, it replaces whatever frame name ResetFrame receives.
    /// </summary>
    public string debugAirframeName = "";
    public float initialExp;

    [Header("Components")]
    public ParticleSystem smokeParticle;

    [Header("Properties")]
    [SerializeField] private string airplaneName = "";
    [SerializeField] private float exp;
    [SerializeField] private float baseResponsiveness = 1f;
    [SerializeField] private bool killed;
    [SerializeField] private float sizeScale = 0.2f;
    [SerializeField] private bool isPlayingSmoke;

    private AirframeReplacer frameReplacer;
    private AirplaneManager airplaneManager;
    private ParticlePool particlePool;
    private SafeZone safeZone;

    public AirplaneShooterController ShooterController {
        get; private set;
    }

    public AirplaneMotor Motor {
        get; private set;
    }

    public AirplaneHealth Health {
        get; private set;
    }

    public AirplaneSafety Safety {
        get; private set;
    }

    public string AirplaneName {
        get {
            return airplaneName;
        }
    }

    public string LastFrameName {
        get; private set;
    }

    public Vector2 Position {
        get {
            return transform.position.ToVec2();
        }
    }

    public Vector2 Forward {
        get {
            return transform.right.ToVec2();
        }
    }

    /// <summary>
    /// Ten points per exp, rounded, so exp 2.34 gives 23.
    /// </summary>
    public int SizeScore {
        get {
            return Mathf.RoundToInt(exp * 10);
        }
    }

    public event AirplaneHandler OnDeath;

    public bool Killed {
        get {
            return killed;
        }
    }

    public float Exp {
        get {
            return exp;
        }
    }

    public event System.Action OnExpIncreased;

    // Public Methods

    protected override void OnInitialize() {
        ShooterController = GetComponent<AirplaneShooterController>();
        Motor = GetComponent<AirplaneMotor>();
        Health = GetComponent<AirplaneHealth>();
        Safety = GetComponent<AirplaneSafety>();
        frameReplacer = GetComponent<AirframeReplacer>();
        airplaneManager = ServiceLocator.GetService<AirplaneManager>();
        particlePool = ServiceLocator.GetService<ParticlePool>();
        safeZone = ServiceLocator.GetService<SafeZone>();

        // HandleDamaged stays subscribed across pool cycles; only HandleHealthChanged is added and
        // removed with each pick.
        Health.OnDamaged += HandleDamaged;
    }

    protected override void OnPicked() {
        InitVariables();
        InitHealth();
    }

    protected override void OnPickedAfter() {
        ApplyExp();

        Debug.Log("Airplane: Register");
        airplaneManager.RegisterAirplane(this);

        // A set debug frame is applied at once, without waiting for the spawner to call
        // ResetFrame.
        if (!debugAirframeName.IsEmpty()) {
            ResetFrame(debugAirframeName);
        }
    }

    public void MakeInvicibleForSeconds() {
        StartCoroutine(_MakeInvicibleForSeconds());
    }

    /// <summary>
    /// Turns on the frame highlight and blocks all damage for three seconds, then switches both
    /// off.
    /// </summary>
    IEnumerator _MakeInvicibleForSeconds() {
        frameReplacer.SetHighlight(true);
        Health.Invincible = true;
        yield return new WaitForSeconds(3f);
        frameReplacer.SetHighlight(false);
        Health.Invincible = false;
    }

    private void InitVariables() {
        Motor.direction = 0f;
        Motor.speed = initialSpeed;
        Motor.responsiveness = initialResponsiveness;
        exp = initialExp;
        killed = false;
        // Clearing OnDeath drops subscribers left over from the last use of this pooled object.
        // AirplaneManager subscribes again when RegisterAirplane runs from OnPickedAfter.
        OnDeath = null;
        baseResponsiveness = initialResponsiveness;
        sizeScale = initialSizeScale;
    }

    private void InitHealth() {
        Health.Health = initialHealth;
        Health.MaxHealth = initialHealth;
        // This is removed again in OnPooled, so the handler is attached once per use.
        Health.OnHealthChanged += HandleHealthChanged;
    }

    protected override void OnPooled() {
        Debug.Log("Airplane: Unregister");
        airplaneManager.UnregisterAirplane(this);

        Health.OnHealthChanged -= HandleHealthChanged;

        ClearSmokeParticle();
    }

    public void ResetFrame(string frameName) {
        // A non-empty debugAirframeName takes priority over the requested frameName, and
        // LastFrameName records the name that was actually applied.
        var neededFrameName = debugAirframeName.IsEmpty() ? frameName : debugAirframeName;
        LastFrameName = neededFrameName;

        frameReplacer.ReplaceFrame(neededFrameName);

        // After the frame swap, the controller looks up the Shooter among the children again so it
        // uses the one present now.
        ShooterController.RefreshShooter();
    }

    public void SetAirplaneName(string airplaneName) {
        this.airplaneName = airplaneName;
    }

    private void HandleDamaged(float health, Airplane attacker) {
        // The killed check stops a later damage event from killing an airplane that is already
        // dead.
        if (health <= 0 && !killed) {
            Kill(attacker);
        }
    }

    public void Kill(Airplane attacker) {
        if (killed) {
            return;
        }

        // This is set before OnDeath is raised, so a handler that calls Kill again returns at the
        // guard.
        killed = true;

        // Handlers run before PoolSelf, while position, scale and exp still describe the airplane
        // at death. AirplaneManager reads these to drop cubes.
        if (OnDeath != null) {
            OnDeath(this);
        }

        // The explosion is shown at 70% of the airplane's current scale.
        particlePool.Play("Explosion", transform.position, Quaternion.identity, transform.localScale * 0.7f);
        PoolSelf();
    }

    public void IncreaseExp(float delta) {
        SetExp(exp + delta);
        OnExpIncreased?.Invoke();
    }

    public void SetExp(float exp) {
        this.exp = exp;
        ApplyExp();
    }

    public void SetBaseResponsiveness(float responsiveness) {
        baseResponsiveness = responsiveness;
        ApplyExp();
    }

    public void SetSizeScale(float sizeScale) {
        this.sizeScale = sizeScale;
        ApplyExp();
    }

    private void ApplyExp() {
        // Only 60% of exp counts, and negative exp counts as zero. For example, with exp 10,
        // sizeScale 0.2, initialSpeed 10 and baseResponsiveness 1, effectiveExp is 6. Scale
        // becomes 1 + 0.2 × 6 = 2.2, capped at 10. Speed becomes 10 + 6 = 16, kept within 5 to 30.
        // Responsiveness is 1.03, clamped down to 1.
        var effectiveExp = Mathf.Max(exp * 0.6f, 0f);

        var newScale = Mathf.Min(1f + sizeScale * effectiveExp, 10f);
        transform.localScale = Vector3.one * newScale;

        Motor.speed = Mathf.Clamp(initialSpeed + 1f * effectiveExp, 5f, 30f);
        // AirplaneMotor uses responsiveness as the SmoothDampAngle smoothing time, so a larger
        // value turns more slowly. The allowed range is 0.05 to 1.
        Motor.responsiveness = Mathf.Clamp(baseResponsiveness + 0.005f * effectiveExp, 0.05f, 1f);

        ShooterController.power = effectiveExp;
    }

    /// Particle

    private void HandleHealthChanged() {
        UpdateSmokeParticle();
    }

    void UpdateSmokeParticle() {

        if (smokeParticle == null) {
            return;
        }

        // Smoke runs at half health or below: with a maximum of 100, health 50 starts it and 51
        // stops it.
        bool willPlay = Health.MaxHealth * 0.5f >= Health.Health;

        // isPlayingSmoke latches the state, so Play and Stop run only when it changes, not on
        // every health event.
        if (isPlayingSmoke == willPlay) {
            return;
        }

        if (willPlay) {
            smokeParticle.Play(true);
        } else {
            smokeParticle.Stop(true);
        }

        isPlayingSmoke = willPlay;
    }

    public void ClearSmokeParticle() {
        if (isPlayingSmoke) {
            // Stops emission and clears the live particles, so a reused airplane starts with no
            // leftover smoke.
            smokeParticle.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
            isPlayingSmoke = false;
        }
    }
}
