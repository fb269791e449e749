/*
 * Turns this object every frame toward the rigidbody of the object named "Car", found once in
 * Start, so Update relies on Start having run. The turn eases with a slerp and keeps the parent's
 * roll.
 */
using System;
using UnityEngine;

[Serializable]
public class GunEnemy : MonoBehaviour
{
	public float _speedRot;

	public Rigidbody _rbRocket;

	public Rigidbody _rbCar;

	public float firePower;

	private Rigidbody target;

	public GunEnemy()
	{
		this._speedRot = 5f;
		this.firePower = 100f;
	}

	public virtual void Start()
	{
		this.target = GameObject.Find("Car").rigidbody;
	}

	public virtual void Update()
	{
		Vector3 targetPos = this.target.transform.position;
		Quaternion aim = Quaternion.LookRotation(-this.transform.position + targetPos);
		// The look rotation's roll is replaced with the parent's z angle, so only yaw and pitch
		// follow the target.
		float z = this.transform.parent.rotation.eulerAngles.z;
		Vector3 aimAngles = aim.eulerAngles;
		aimAngles.z = z;
		aim.eulerAngles = aimAngles;
		// The slerp factor is a share of the remaining angle: with _speedRot 5 and a 0.02 second
		// frame, it covers 10% per frame.
		this.transform.rotation = Quaternion.Slerp(this.transform.rotation, aim, this._speedRot * Time.deltaTime);
	}

	public virtual void Main()
	{
	}
}
