/*
 * Rocket projectile: fire arms it, looks up the Game, spawns a smoke trail that Update keeps on
 * the rocket's rigidbody, plays the launch clip and destroys the rocket after 4 seconds. Any
 * collision calls explode, which spawns the detonator effect and pushes away each enemy car closer
 * than dmgDistThresh before removing the rocket.
 */
using System;
using Assets;
using UnityEngine;

[Serializable]
public class Rocket : MonoBehaviour
{
	public GameObject _detonatorObj;

	public GameObject _smoketrailObj;

	public Rigidbody _rb;

	public int forceMag;

	public float forceMagUp;

	public int dmgDistThresh;

	public int explodeDistThresh;

	private GameObject _smoketrail;

	private bool _active;

	private object enemies;

	public AudioClip snd_Launch;

	private AudioSource snd;

	private Game g;

	public Rocket()
	{
		this.forceMag = 10000;
		this.forceMagUp = 1f;
		this.dmgDistThresh = 15;
		this.explodeDistThresh = 5;
	}

	public virtual void fire(Car sourceObj)
	{
		this._active = true;
		this.g = (Game)UnityEngine.Object.FindObjectOfType(typeof(Game));
		this._smoketrail = (GameObject)UnityEngine.Object.Instantiate(this._smoketrailObj, this.transform.position, Quaternion.identity);
		this.snd = (AudioSource)this.gameObject.AddComponent(typeof(AudioSource));
		this.snd.PlayOneShot(this.snd_Launch);
		UnityEngine.Object.Destroy(this.gameObject, 4);
	}

	public virtual void Update()
	{
		// The trail exists only after fire, so it is moved only while the rocket is active.
		if (this._active)
			this._smoketrail.gameObject.transform.position = this._rb.position;
	}

	public virtual void FixedUpdate()
	{
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		this.explode();
	}

	/// <summary>
	/// Uses g, which fire sets, so fire must run before any collision.
	/// </summary>
	public virtual void explode()
	{
		UnityEngine.Object.Instantiate(this._detonatorObj, this.transform.position, Quaternion.identity);
		foreach (Car car in this.g.enemies)
		{
			float distance = Vector3.Distance(this.rigidbody.position, car.rigidbody.position);
			if (distance < this.dmgDistThresh)
			{
				// Distances are floored at explodeDistThresh so the divisions below stay bounded
				// for cars very close to the blast.
				if (distance < this.explodeDistThresh)
				{
					distance = this.explodeDistThresh;
				}
				// A car 10 units away on x with a still rocket gives push (10, 0.1, 0); divided by
				// 10 and scaled by 10000 the force is (10000, 100, 0).
				Vector3 push = -this.rigidbody.position + car.rigidbody.position + this._rb.velocity / distance + new Vector3(0f, this.forceMagUp / distance, 0f);
				car.rigidbody.AddForce(push / distance * this.forceMag);
			}
		}
		UnityEngine.Object.Destroy(this.gameObject);
	}

	public virtual void Main()
	{
	}
}
