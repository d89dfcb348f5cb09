/*
 * Holds an airplane's health and maximum health, keeps health between zero and the maximum, and
 * raises events for changes, damage and healing. Damage is ignored while the airplane is
 * invincible.
 */
using UnityEngine;

public sealed class AirplaneHealth : MonoBehaviour {
    public delegate void HealthHandler(float health, Airplane attacker);

    [SerializeField] private float health = 100f;
    [SerializeField] private float maxHealth = 100f;
    [SerializeField] private bool invincible;

    public float Health {
        get {
            return health;
        }
        set {
            // Every assignment is clamped against the current maxHealth and reported, even when
            // the value does not change.
            health = Mathf.Clamp(value, 0, maxHealth);
            NotifyHealthChanged();
        }
    }

    public float MaxHealth {
        get {
            return maxHealth;
        }
        set {
            // Changing the maximum leaves the current health as it is; only later Health
            // assignments are clamped to the new value.
            maxHealth = value;
            NotifyHealthChanged();
        }
    }

    public bool Invincible {
        get {
            return invincible;
        }
        set {
            invincible = value;
        }
    }

    public event HealthHandler OnDamaged;

    public event System.Action OnHealthChanged;

    public event System.Action OnHealthIncreased;

    // Public Methods

    public void MakeDamage(float damage, Airplane attacker) {
        if (invincible) {
            return;
        }

        // This goes through the Health setter, so the value passed to OnDamaged is already clamped
        // at zero.
        Health -= damage;

        if (OnDamaged != null) {
            OnDamaged(health, attacker);
        }
    }

    public void IncreaseHealth(float delta) {
        Health += delta;
        OnHealthIncreased?.Invoke();
    }

    void NotifyHealthChanged() {
        if (OnHealthChanged != null) {
            OnHealthChanged();
        }
    }
}
