/*
 * Controls one spinning saw blade, from the moment a spawner launches it until it fades away. A
 * launched blade slides along vMoveSpeed until it hits something. On a hit it kills paper or
 * rubber marbles, or turns into a free physics body that drops and stops spinning. Hits from the
 * metal marble also cancel its boost through the MainGame singleton. Spark particles follow the
 * contact point while touching. After its lifetime, or after falling below the level, the blade
 * fades out and destroys itself.
 */
using UnityEngine;

public class BuzzSaw : MonoBehaviour
{
	public ParticleSystem _spark;

	public float fTimeBeforeDestroy = 5f;

	/// <summary>
	/// Set by the spawner's coroutine; until then the blade sits still and is harmless except for
	/// stopping a boost.
	/// </summary>
	public bool bHasLaunched = false;

	public Vector3 vOriginalPos;

	/// <summary>
	/// Once true, the blade stops translating and can no longer kill marbles.
	/// </summary>
	public bool bHasCollided = false;

	public Vector3 vMoveSpeed;

	/// <summary>
	/// Velocity given to the blade when the metal marble knocks it loose.
	/// </summary>
	public Vector3 vImpactVelocity;

	/// <summary>
	/// OnCollisionExit only stops the sparks for objects with this tag, or for any object when it
	/// is empty.
	/// </summary>
	public string _limitSparksToTag = "Player";

	private Renderer buzzSawRenderer;

	private float fTimeAlive = 0.0f;

	private Transform particleCollisionPlane;

	public AudioSource m_BladeCollideSound;

	
	private void Start()
	{
		this._spark.enableEmission = false;
		foreach (Transform transform in this._spark.transform)
		{
			transform.particleSystem.enableEmission = false;
		}

		this.buzzSawRenderer = this.gameObject.GetComponentInChildren<Renderer>();
		this.particleCollisionPlane = base.transform.FindChild("Collision Plane");
	}

	private void Update()
	{
		// Resets the child plane's world rotation every frame so it stays level while the blade
		// spins.
		this.particleCollisionPlane.eulerAngles = Vector3.zero;
		if (this.gameObject != null)
		{
			if (!MainGame.GetInstance().m_bIsPaused)
			{
				if (this.bHasLaunched)
				{
					if (!this.bHasCollided)
					{
						// Dividing deltaTime by timeScale yields real elapsed time, so slow motion
						// does not slow the blade.
						base.transform.Translate(this.vMoveSpeed * (Time.deltaTime / Time.timeScale));
					}
					this.fTimeAlive += Time.deltaTime / Time.timeScale;
					if (this.fTimeAlive > this.fTimeBeforeDestroy || this.transform.position.y < MainGame.GetInstance().m_fCurrentLevelLowPoint - 25f)
					{
						Color mColor = this.buzzSawRenderer.material.color;
						// Alpha drops by 1.2 per real second, so a fully opaque blade fades out in
						// about 0.83 seconds.
						mColor.a -= Time.deltaTime / Time.timeScale * 1.2f;
						this.buzzSawRenderer.material.color = mColor;

						if (mColor.a <= 0f)
						{
							this.selfDestruct();
						}
					}
				}
			}
		}
	}

	public void selfDestruct()
	{
		Destroy(base.transform.GetComponent<MeshCollider>());
		Destroy(base.transform.GetComponent<Rigidbody>());
		Destroy(this.gameObject);
	}

	/// <summary>
	/// Turns the blade into a free-falling rigid body and stops its spin, the same as a launched
	/// blade's first impact.
	/// </summary>
	public void stopBlade()
	{
		if (this.gameObject.GetComponent<Rigidbody>() == null)
		{
			this.gameObject.AddComponent<Rigidbody>();
		}
		base.rigidbody.mass = 7f;
		base.rigidbody.drag = 0f;
		base.rigidbody.angularDrag = 0.05f;
		base.rigidbody.useGravity = true;
		base.rigidbody.constraints = RigidbodyConstraints.None;
		this.bHasCollided = true;
		gameObject.GetComponentInChildren<SawRotator>().enabled = false;
	}

	private void OnCollisionEnter(Collision collision)
	{
		// Any contact except a paper or rubber marble starts the sparks at the contact point,
		// raised 0.3 units.
		if (!(collision.gameObject.name == "Paper Marble") && !(collision.gameObject.name == "Rubber Marble"))
		{
			this._spark.enableEmission = true;
			foreach (Transform transform in this._spark.transform)
			{
				transform.particleSystem.enableEmission = true;
			}
			Vector3 position = collision.contacts[0].point;
			position.y += 0.3f;
			this._spark.transform.position = position;
		}

		// Kills paper and rubber marbles only while the blade is still moving on its path.
		if (collision.gameObject.name == "Paper Marble" && !this.bHasCollided)
		{
			MainGame.GetInstance().KillAMarble(MainGame.MarbleType.PAPER);
		}
		else if (collision.gameObject.name == "Rubber Marble" && !this.bHasCollided)
		{
			MainGame.GetInstance().KillAMarble(MainGame.MarbleType.RUBBER);
		}
		else if (this.bHasLaunched)
		{
			if (!this.bHasCollided)
			{
				if (this.gameObject.GetComponent<Rigidbody>() == null)
				{
					this.gameObject.AddComponent<Rigidbody>();
				}
				base.rigidbody.mass = 7f;
				base.rigidbody.drag = 0f;
				base.rigidbody.angularDrag = 0.05f;
				base.rigidbody.useGravity = true;
				// Spawner-made blades can carry a kinematic body, which has to become dynamic to
				// fall.
				base.rigidbody.isKinematic = false;
				base.rigidbody.constraints = RigidbodyConstraints.None;
				this.bHasCollided = true;
				this.gameObject.GetComponentInChildren<SawRotator>().enabled = false;

				if (collision.gameObject.name == "Metal Marble")
				{
					base.rigidbody.velocity = this.vImpactVelocity;
				}

				if (collision.gameObject.name == "Metal Marble")
				{
					// Ends the metal marble's boost and blocks reboosting, using the same values
					// as the unlaunched case below.
					MainGame.GetInstance().m_fBoostStopDelay = 0.1f;
					MainGame.GetInstance().m_fMetalBoostTimer = 0.8f;
					MainGame.GetInstance().m_bMetalIsBoosting = false;
					MainGame.GetInstance().m_bMetalCanBoost = false;
				}

			}
		}
		else if (!this.bHasLaunched && collision.gameObject.name == "Metal Marble" && MainGame.GetInstance().m_bMetalIsBoosting)
		{
			MainGame.GetInstance().m_fBoostStopDelay = 0.1f;
			MainGame.GetInstance().m_fMetalBoostTimer = 0.8f;
			MainGame.GetInstance().m_bMetalIsBoosting = false;
			MainGame.GetInstance().m_bMetalCanBoost = false;
		}
	}

	private void OnCollisionStay(Collision collision)
	{
		if (!(collision.gameObject.name == "Paper Marble") && !(collision.gameObject.name == "Rubber Marble"))
		{
			if (collision.contacts.Length > 0)
			{
				Vector3 position = collision.contacts[0].point;
				position.y += 0.3f;
				this._spark.transform.position = position;
				// Keeps the sparks on the live contact point, facing the other object.
				this._spark.transform.LookAt(collision.transform.position);
			}
		}
	}

	private void OnCollisionExit(Collision collision)
	{
		if (collision.gameObject.tag == this._limitSparksToTag || this._limitSparksToTag == string.Empty)
		{
			this._spark.enableEmission = false;
			foreach (Transform transform in this._spark.transform)
			{
				transform.particleSystem.enableEmission = false;
			}
		}
	}
}
