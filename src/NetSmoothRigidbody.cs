using UnityEngine;

/// <summary>
/// Interpolation of remote rigidbodies positions
/// </summary>
[RequireComponent (typeof(Rigidbody))]
public class NetSmoothRigidbody : MonoBehaviour {

	/// <summary>
	/// The max distance from the estimated position
	/// that one can reach.
	/// </summary>
	public float maxDistance = 5f;

	/// <summary>
	/// The interpolation back time.
	/// </summary>
	public float interPolationBackTimeMs = 200f;

	/// <summary>
	/// The max extrapolation time.
	/// </summary>
	public float maxExtrapolationTimeMs = 500f;

	/// <summary>
	/// The velocity of the rigidbody on independent components X,Y,Z
	/// </summary>
	[HideInInspector]
	public Vector3 velocity;

	/// <summary>
	/// Maximun velocity that the rigidbody can achieve.
	/// </summary>
	public float maxSpeed = 4.6f;

	/// <summary>
	/// The target direction.
	/// </summary>
	Vector3 targetDir;

	/// <summary>
	/// The target distance from the rigidbody.
	/// </summary>
	float targetDistance;

	/// <summary>
	/// Private variables
	/// </summary>
	private bool firstState = true;
	/// <summary>
	/// Holds the latest position, velocity and rotation received from the network, with its
	/// timestamp.
	/// </summary>
	private class State
	{
		public double timestamp;
		public Vector3 pos;
		public Vector3 vel;
		public float rot;
	}
	private double mostCurrentReceivedTimestamp;
	private State mostCurrentReceivedState = new State();
	Quaternion curRot;
	Quaternion targetRot;
	bool teleport = false;

	/// <summary>
	/// The arrival distance. radius of the target on the remote client
	/// </summary>
	public float arrivalDistance = 1f;

	/// <summary>
	/// The arrival speed. factor of the arrival 
	/// rigidbody depems of his distance from the target
	/// </summary>
	[HideInInspector]
	public float arrivalSpeed;

	Vector3 tmpPos = Vector3.zero;

	/// <summary>
	/// The cached transform.
	/// </summary>
	private Transform mTransform;

	/// <summary>
	/// The rigid body
	/// </summary>
	private Rigidbody mRigidbody;

	public bool StopSync = false;

	void Awake () {
		curRot = transform.rotation;
		// Inside arrivalDistance speed falls off linearly, for example with 4.6 max speed and 1
		// unit arrival, 0.5 units away gives 2.3 units per second.
		arrivalSpeed = maxSpeed / arrivalDistance;
		mTransform = this.transform;
		
		mRigidbody = this.GetComponent<Rigidbody>();
	}

	void FixedUpdate () {

		if(StopSync) {
			return;
		}

		mTransform.rotation = targetRot;

		// Zero distance means there is nothing to move toward; targetDistance can also go negative
		// below and keep the body moving until a new target is set.
		if (targetDistance == 0)
			return;

		float velocityNorm = targetDistance > arrivalDistance ? maxSpeed : arrivalSpeed * targetDistance;
		velocity = velocityNorm * targetDir;
		Vector3 velocityChange = velocity - mRigidbody.velocity;
		// Only horizontal velocity is corrected, so gravity and vertical motion are left to
		// physics.
		velocityChange.y = 0;

		// Dividing by fixedDeltaTime turns the velocity difference into a force that reaches the
		// wanted velocity in one step, ignoring mass.
		mRigidbody.AddForce (velocityChange / Time.fixedDeltaTime);

		targetDistance -= velocityNorm * Time.fixedDeltaTime;

		// A teleport snaps to tmpPos after the force step and resets firstState so the next
		// received state starts fresh.
		if (teleport) {
			mTransform.position = tmpPos;
			mostCurrentReceivedState.pos = mTransform.position;
			firstState = true;
			teleport = false;
		}
	}


}
