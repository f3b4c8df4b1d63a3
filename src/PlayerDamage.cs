using UnityEngine;

public class PlayerDamage : MonoBehaviour
{
    public float MaxHealth = 100f;
    /// <summary>
    /// Replaced by MaxHealth in Start.
    /// </summary>
    private float health = 100f;
    // Start is called before the first frame update
    void Start()
    {
        health = MaxHealth;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Damage(float damage) {
        health = health - damage;

        // Any hit that brings health to zero or below calls Die.
        if(health <= 0) {
            Die();
        }
    }

    public void Heal (float healing) {
        health += healing;

        // Healing never lifts health above MaxHealth.
        if (health > MaxHealth) {
            health = MaxHealth;
        }
    }

    public float getHealth()
    {
        return health;
    }

    private void Die() {
    }
}
