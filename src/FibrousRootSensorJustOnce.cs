/// <summary>
/// One-shot version of the switch: the first entry at or below the sensor, with or without a Saitou
/// component, latches switchPushed. After that, entries are ignored and exits do nothing, so the
/// sprite stays on.
/// </summary>
public class FibrousRootSensorJustOnce : FibrousRootSensor
{
    private bool switchPushed;

    protected override void OnTriggerEnter(UnityEngine.Collider collider)
    {
        if (switchPushed || transform.position.y - collider.transform.position.y < 0)
        {
            return;
        }

        collider.transform.FindComponent<Saitou>(saitou => { fibrousRoot.ImmidiateEnable(); });
        switchPushed = true;
        switchSpriteRenderer.sprite = onSprite;
    }

    protected override void OnTriggerExit(UnityEngine.Collider collider)
    {
    }
}
