/*
 * Shows the near water renderer while a trigger contact is inside this object and the far one
 * otherwise; Awake applies the starting near value.
 */
using System;
using UnityEngine;

[Serializable]
public class ShowOnlyOneWaterObject : MonoBehaviour
{
	public GameObject nearWaterObject;

	public GameObject farWaterObject;

	public bool near;

	public virtual void Awake()
	{
		this.UpdateVisibility();
	}

	public virtual void OnTriggerEnter()
	{
		this.near = true;
		this.UpdateVisibility();
	}

	public virtual void OnTriggerExit()
	{
		this.near = false;
		this.UpdateVisibility();
	}

	/// <summary>
	/// Exactly one of the two renderers ends up enabled.
	/// </summary>
	public virtual void UpdateVisibility()
	{
		this.nearWaterObject.renderer.enabled = this.near;
		this.farWaterObject.renderer.enabled = !this.near;
	}

	public virtual void Main()
	{
	}
}
