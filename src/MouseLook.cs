/*
 * Rotates this transform from mouse input, yaw about the up axis and pitch about the left axis, on
 * top of the local rotation captured in Start. Changes in the mouse axis readings feed a decaying
 * velocity, so the view keeps gliding and slows down after the input changes.
 */
using System;
using UnityEngine;

[Serializable]
public class MouseLook : MonoBehaviour
{
	public RotationAxes axes;

	public float sensitivityX;

	public float sensitivityY;

	public float minimumX;

	public float maximumX;

	public float minimumY;

	public float maximumY;

	public float resetCoef;

	private float rotationX;

	private float rotationY;

	private float xMove;

	private float yMove;

	private float prevMouseX;

	private float prevMouseY;

	public Quaternion originalRotation;

	public MouseLook()
	{
		this.axes = RotationAxes.MouseXAndY;
		this.sensitivityX = 15f;
		this.sensitivityY = 15f;
		this.minimumX = -360f;
		this.maximumX = 360f;
		this.minimumY = -60f;
		this.maximumY = 60f;
		this.resetCoef = 0.9f;
	}

	public virtual void Update()
	{
		float mouseX = Input.GetAxis("Mouse X");
		float mouseY = Input.GetAxis("Mouse Y");
		// Only the change in reading since the last frame is added, and resetCoef then shrinks it
		// each frame; a reading that steps from 0 to 1 and stays there adds 0.9, then 0.81, then
		// 0.729 to rotationX.
		this.xMove += mouseX - this.prevMouseX;
		this.yMove += mouseY - this.prevMouseY;
		this.xMove *= this.resetCoef;
		this.yMove *= this.resetCoef;
		this.prevMouseX = mouseX;
		this.prevMouseY = mouseY;
		this.rotationX += xMove;
		this.rotationY += yMove;
		this.rotationX = ClampAngle(this.rotationX, this.minimumX, this.maximumX);
		this.rotationY = ClampAngle(this.rotationY, this.minimumY, this.maximumY);
		Quaternion yaw = Quaternion.AngleAxis(rotationX, Vector3.up);
		Quaternion pitch = Quaternion.AngleAxis(rotationY, Vector3.left);
		// The offsets are applied relative to originalRotation, so the stored angles are never
		// mixed into the rotation they are applied to.
		this.transform.localRotation = this.originalRotation * yaw * pitch;
	}

	public virtual void Start()
	{
		// Freezing rotation keeps physics from turning the body against the rotation set in
		// Update.
		if (this.rigidbody)
			this.rigidbody.freezeRotation = true;
		this.originalRotation = this.transform.localRotation;
	}

	/// <summary>
	/// Wraps the angle by a single turn when it is past ±360 and then clamps it, e.g. -370 becomes
	/// -10, which stays -10 inside -60 to 60.
	/// </summary>
	public static float ClampAngle(float angle, float min, float max)
	{
		if (angle < -360)
		{
			angle += 360;
		}
		if (angle > 360)
		{
			angle -= 360;
		}
		return Mathf.Clamp(angle, min, max);
	}

	public virtual void Main()
	{
	}
}
