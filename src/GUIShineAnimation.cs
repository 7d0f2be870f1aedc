/*
 * Makes a shine sweep across a fixed offset. The object glides from its start position toward
 * start plus displacement, stops when it is close along x, waits disabledTime seconds, then jumps
 * back and repeats. The first sweep starts disabledTime seconds after the level loads, because
 * finishTime starts at 0.
 */
using UnityEngine; 
using Constants;

public class GUIShineAnimation : MonoBehaviour 
{
	public int disabledTime;
	public Vector3 displacement;
	public float displacementSpeed;
	
	private Vector3 initPosition;
	private bool isMoving = false;
	private Transform myTr;
	private float finishTime;
	
	// Use this for initialization
	void Awake () 
	{
		myTr = GetComponent<Transform>();		
		initPosition = myTr.localPosition;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (isMoving)
		{
			// The lerp never quite reaches its target, so the sweep ends 0.5 units short on x.
			if (myTr.localPosition.x < (initPosition + displacement).x - 0.5f)
			{
				myTr.localPosition = Vector3.Lerp(myTr.localPosition, initPosition + displacement, Time.deltaTime * displacementSpeed);
			}
			else
			{
				isMoving = false;
				finishTime = Time.timeSinceLevelLoad;
			}
		}
		else
		{
			if (Time.timeSinceLevelLoad >= finishTime + disabledTime)
			{
				myTr.localPosition = initPosition;
				isMoving = true;
			}
		}
	}
}
