using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class DogBehaviour : MonoBehaviour
{
	private Transform myTransform;

	public Transform[] waypoints;

	public float closeDistanceToWaypoint = 0.5f;
	public float moveSpeed = 2f;
	private int waypointIndex;
	private bool move = true;

	public float stopDelay = 5f;
	public float stopTime = 5f;
	public float stopChance = 1f;
	private float curStopDelay;
	private float curStopTime;

	private FarmMapGeneratorTool gridMapBuilder;
	// Use this for initialization

	public virtual void Awake()
    {
		myTransform = transform;
	}
	public virtual void Start()
	{
		if (
			!GameObject.Find("ShopTools").GetComponent<ShopToolsData>().haveBuyDogHouse
			)
			Destroy(gameObject);

		// Both timers start full, so no stop can be rolled until stopDelay seconds have passed.
		curStopDelay = stopDelay;
		curStopTime = stopTime;


	}
	
	// Update is called once per frame
	public virtual void Update(){

		if (move)
		{

			// On reaching the current waypoint, advance the index (wrapping back to 0 after the
			// last) and turn toward the next one.
			if ((Vector3.Distance(transform.position, waypoints[waypointIndex].position) < closeDistanceToWaypoint))
			{
				
				waypointIndex++;
				if (waypointIndex == waypoints.Length)
					waypointIndex = 0;
				
				
				var rotation = Quaternion.LookRotation(
					waypoints[waypointIndex].position
					- myTransform.position);
				// Zeroing the x and z parts keeps only the turn about the vertical axis, so the
				// dog stays upright.
				rotation.x = 0;
				rotation.z =0;
				myTransform.rotation = rotation;
				
			}
			myTransform.Translate(Vector3.forward*moveSpeed*Time.deltaTime);
		}

		// The roll repeats every frame until it succeeds. With stopChance at 1 out of 100, a frame
		// has about a 1% chance.
		if (curStopDelay <= 0 && curStopTime <= 0)
		{
			if (UnityEngine.Random.Range(0, 100f) <= stopChance)
			{
				move = false;
				// With stopTime at 5, the sit lasts between 2.5 and 5 seconds.
				curStopTime = UnityEngine.Random.Range(stopTime*0.5f, stopTime);
				
				myTransform.GetChild(0).animation.Play("d_sit");
			}
		}
		else
		{
			if (curStopDelay>0)
			curStopDelay -= Time.deltaTime;
			if (curStopTime>0)
			{
				curStopTime -= Time.deltaTime;
				if (curStopTime <= 0)
				{
					move = true;

					// Restarting the delay means the next stop roll comes at least stopDelay
					// seconds after moving again.
					curStopDelay = stopDelay;
					
					myTransform.GetChild(0).animation.CrossFade("d_run");
				}
			}
		}

	}

}
