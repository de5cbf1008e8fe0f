/*
 * A pickup that wobbles in place, destroys itself when its lifetime runs out, and hands itself to
 * the game that spawned it when the player touches it. Setup must be called before any player
 * contact, because Collect is invoked on the owner it stores.
 */
using UnityEngine;

public class CollectibleItem : MonoBehaviour
{
    private MagicMushroomGame game;
    private float lifeTime = 9f;
    public CollectibleType ItemType { get; private set; }
    public int Points { get; private set; }

    public void Setup(MagicMushroomGame owner, CollectibleType type, int points)
    {
        game = owner;
        ItemType = type;
        Points = points;
        // Danger items vanish after 7 seconds, all others after 9.
        lifeTime = type == CollectibleType.Danger ? 7f : 9f;
    }

    private void Update()
    {
        // The sine of time swings the angle back and forth, turning at most 0.12 degrees per
        // frame.
        transform.Rotate(0f, 0f, Mathf.Sin(Time.time * 3f) * 0.12f);
        lifeTime -= Time.deltaTime;
        if (lifeTime <= 0f)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<PlayerController>() != null)
        {
            game.Collect(this);
        }
    }
}
