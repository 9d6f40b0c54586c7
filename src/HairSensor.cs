/*
 * Switch for a HairNormal: it shifts its x by that hair's local x, and a Saitou entering at or
 * below sensor height calls ImmidiateEnable.
 */
using UnityEngine;

public class HairSensor : MonoBehaviour
{
	public Sprite onSprite, offSprite;
	protected SpriteRenderer switchSpriteRenderer;
	public HairNormal hairNormal;

	private void Awake()
	{
		transform.FindChildComponent<SpriteRenderer>(sr => switchSpriteRenderer = sr);
	}

	private void Start()
	{
		transform.AddPositionX(hairNormal.transform.localPosition.x);
	}

	protected virtual void OnTriggerEnter(Collider collider)
	{
		// A negative difference means the collider is higher than the sensor, so it is ignored;
		// the on sprite is set for any other collider, not only Saitou.
		if (transform.position.y - collider.transform.position.y < 0f) { return; }

		collider.transform.FindComponent<Saitou>(saitou => { hairNormal.ImmidiateEnable(); });
		switchSpriteRenderer.sprite = onSprite;
	}

	protected virtual void OnTriggerExit(Collider collider)
	{
		if (transform.position.y - collider.transform.position.y < 0f) { return; }

		switchSpriteRenderer.sprite = offSprite;
	}
}
