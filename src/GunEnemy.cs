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
		Vector3 vector = this.target.transform.position;
		// Direction from this turret to the car. LookRotation turns it into a yaw and pitch that
		// aim at the car.
		Quaternion quaternion = Quaternion.LookRotation(-this.transform.position + vector);
		float z = this.transform.parent.rotation.eulerAngles.z;
		Vector3 vector2 = quaternion.eulerAngles;
		float num;
		// Roll is copied from the parent so the turret keeps the same tilt as its mount.
		vector2.z = num = z;
		Vector3 eulerAngles = vector2;
		quaternion.eulerAngles = eulerAngles;
		// This eases toward the aim instead of snapping. At the default speed of 5 and 60 fps,
		// each frame covers about 8% of the remaining angle.
		this.transform.rotation = Quaternion.Slerp(this.transform.rotation, quaternion, this._speedRot * Time.deltaTime);
	}

	public virtual void Main()
	{
	}
}
