/*
 * Runs a waypoint landing sequence through one shared instance. SetupAndStart waits briefly,
 * chains the waypoints into a path, subscribes to each waypoint's reached event and points the
 * arrow at the first. Each waypoint that is reached is deactivated and counted, and the arrow
 * moves to the next one. onCleared is raised once the count reaches the total.
 */
using UnityEngine;
using UnityEngine.Events;

using System.Collections;
using System.Collections.Generic;

public class LandingManager : MonoBehaviour
{
	private static LandingManager instance;
	
	public bool getChildTransfs = false;
	public bool invertOrder = false;

	public Transform parentWaypointTransf;

	public List<WaypointFreeFlight> waypoints;

	public UnityEvent onWaypointReached;
	public UnityEvent onBeginMission;
	public UnityEvent onCleared;

	private int totalWpts =0;
	private int currWpts =0;

	public bool debug = false;
	
	public static LandingManager Instance
	{
		get { return instance; }
	}
	
	public static bool IsLandingScene()
	{
		return (instance != null);
	}
	
	void Awake()
	{
		// Only the first instance stays; later copies destroy their own object.
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}
		
		instance = this;
	}

	IEnumerator WaitAndSetup()
	{
		yield return new WaitForSeconds(0.1f);

		SetupWaypoints();
		PlaneManager.Instance.Airplane.ShowLangindGears();

		ScreenInput.Instance.ShowWeaponsBtns(false);
		ScreenInput.Instance.ShowWeaponsSelectionBtns(false);
		ScreenInput.Instance.ShowBoost(false);


	}

	private void SetupWaypoints()
	{
		//Let's setup the "next" parameters for the waypoints
			
		if(getChildTransfs && parentWaypointTransf)
		{
			foreach ( Transform eachChild  in parentWaypointTransf)
			{
				WaypointFreeFlight wptTemp = eachChild.GetComponent<WaypointFreeFlight>();
				
				if(wptTemp)
				{
					// Inserting at the front reverses the hierarchy order of the children.
					if(invertOrder)
					{
						waypoints.Insert(0, wptTemp);
					}
					else
					{
						waypoints.Add(wptTemp);
					}
				}
				
			}
		}

		// With fewer than two waypoints, nothing is linked or subscribed and totalWpts stays zero.
		if(waypoints != null && waypoints.Count > 1)
		{
			for(int i = 0 ; i < waypoints.Count-1 ; i++)
			{
				waypoints[i].next = waypoints[i+1];
			}

			for(int i = 1 ; i < waypoints.Count  ; i++)
			{
				waypoints[i].reachedWaypoint.AddListener(WaypointReached);
			}

			waypoints[0].reachedWaypoint.AddListener(WaypointReached);


			ArrowPointerController.Instance.PointToTarget(waypoints[0].transform);
		}
		else
		{
			return;
		}


		totalWpts = waypoints.Count;
	}

	public void SetupAndStart()
	{
		// The string must match the coroutine's method name.
		StartCoroutine("WaitAndSetup");
	}

	public void WaypointReached(WaypointFreeFlight wpt)
	{
		wpt.Deactivate();
		
		// Counting runs first, so on the last waypoint onCleared fires before onWaypointReached.
		CheckArrived();

		onWaypointReached.Invoke();


		if(wpt.next != null)
		{
			ArrowPointerController.Instance.PointToTarget(wpt.next.transform);
		}

	}
	
	private void CheckArrived()
	{
		currWpts++;
		// With three waypoints, the third reach makes currWpts 3 and raises onCleared.
		if(currWpts < totalWpts)
			return;

		onCleared.Invoke();
	}

}
