/*
 * Acts as a pressure switch for one FibrousRoot. A collider that enters at or below the sensor's
 * height turns the sprite to onSprite, and if it carries a Saitou component the root appears at
 * once. When such a collider leaves, the sprite returns to offSprite.
 */
using UnityEngine;

public class FibrousRootSensor : MonoBehaviour
{
    public Sprite onSprite;
    public Sprite offSprite;
    protected SpriteRenderer switchSpriteRenderer;
    public FibrousRoot fibrousRoot;

    private void Awake()
    {
        transform.FindChildComponent<SpriteRenderer>(sr => { switchSpriteRenderer = sr; });
    }

    protected virtual void OnTriggerEnter(Collider collider)
    {
        // A negative difference means the collider sits higher than the sensor; equal heights
        // pass.
        if (transform.position.y - collider.transform.position.y < 0)
        {
            return;
        }

        collider.transform.FindComponent<Saitou>(saitou =>
        {
            fibrousRoot.ImmidiateEnable();
        });
        switchSpriteRenderer.sprite = onSprite;
    }

    protected virtual void OnTriggerExit(Collider collider)
    {
        if (transform.position.y - collider.transform.position.y < 0)
        {
            return;
        }

        switchSpriteRenderer.sprite = offSprite;
    }
}
