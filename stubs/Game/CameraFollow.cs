// Stand-in for the game's chase camera: follows its target at a distance after swinging round to it.
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	public static CameraFollow instace;

	public float distanceDefault = 6f;
	public float distanceSmall = 4.5f;
	public float turnTime = 1f; // seconds the camera takes to come round behind its target after Init

	private Transform target;
	public float distance;
	private float turnLeft;

	void Awake()
	{
		instace = this;
		distance = distanceDefault;
	}

	void Update()
	{
		if (turnLeft > 0)
			turnLeft -= Time.deltaTime;
		if (target != null)
			transform.position = new Vector3(transform.position.x, transform.position.y, target.position.z - distance);
	}

	public void Init(Transform target)
	{
		this.target = target;
		turnLeft = turnTime;
	}

	public void SetDistance(float distance)
	{
		this.distance = distance;
	}

	public bool IsLookingForward()
	{
		return target != null && turnLeft <= 0;
	}

	public void Reset()
	{
		turnLeft = 0;
	}
}
