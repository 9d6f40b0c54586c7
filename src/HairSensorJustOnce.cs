/*
 * Fires the linked hair only for the first Saitou: switchPushed latches, and the empty exit
 * handler leaves the on sprite showing.
 */
using UnityEngine;

public class HairSensorJustOnce : HairSensor
{
	bool switchPushed;

	protected override void OnTriggerEnter(Collider collider)
	{
		if (switchPushed || transform.position.y - collider.transform.position.y < 0f) { return; }

		collider.transform.FindComponent<Saitou>(saitou => { hairNormal.ImmidiateEnable(); switchPushed = true; switchSpriteRenderer.sprite = onSprite; });
	}

	protected override void OnTriggerExit(Collider collider)
	{
	}
}
