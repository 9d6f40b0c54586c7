/*
 * Mirrors the transform's sibling index in a float field, so that animations, inspector edits or
 * UpdateOrder calls can reorder the transform in both edit and play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AnimateHierarchyOrder : MonoBehaviour
{
	public float siblingOrder;

	void Awake()
	{
		siblingOrder = this.transform.GetSiblingIndex ();
	}

	void OnValidate()
	{
		siblingOrder = Mathf.Round (siblingOrder);
		if (siblingOrder != this.transform.GetSiblingIndex ()) {
			this.transform.SetSiblingIndex ((int)siblingOrder);
			// The field is read back so that it holds the index that was actually applied.
			siblingOrder = this.transform.GetSiblingIndex ();
		}
	}

	void OnDidApplyAnimationProperties()
	{
		OnValidate ();
	}

	public void UpdateOrder(int siblingOrder)
	{
		this.siblingOrder = siblingOrder;
		OnValidate ();
	}

	public void UpdateOrder()
	{
		OnValidate ();
	}
}
