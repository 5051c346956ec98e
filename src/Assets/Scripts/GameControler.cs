/*
 * Runs the round: it quits on Escape, times how long the player survives, and, while a sighting is
 * active, periodically ranks enemies by distance to it and sends each one to chase. The static
 * fields outlive a level reload, so the previous run's time stays on screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameControler : MonoBehaviour
{
	private GameObject[] AIAgents;
	private LastPlayerSighting lastPlayerSighting;
	private Timer timeTick;
	private float desplayTime;
	private static float timeDecrement;
	private static float lastTime;
	
	// Use this for initialization
	void Start ()
	{
		AIAgents = GameObject.FindGameObjectsWithTag("Enemy");
		lastPlayerSighting = GetComponent<LastPlayerSighting>();
		timeTick = new Timer();
		timeTick.SetSpeed(0.75f);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKey(KeyCode.Escape))
		    Application.Quit();

		if (lastPlayerSighting.position != lastPlayerSighting.resetPosition && timeTick.TimerReady())
		{
			CalculateOrder();
		}

		if (Application.isLoadingLevel)
		{
			// During a load, the current time is saved as the last run's time and the clock base
			// moves to now, so desplayTime restarts near zero.
			lastTime = desplayTime;
			timeDecrement = Time.fixedTime;
		}
	}

	void OnGUI()
	{
		desplayTime = Time.fixedTime - timeDecrement;

		GUI.Label(new Rect(Screen.width - 500, 30, 150, 30),
		          "Time Alive: " + desplayTime.ToString("0.0"));
		GUI.Label(new Rect(Screen.width - 250, 30, 150, 30),
		          "Last Time Alive: " + lastTime.ToString("0.0"));
	}

	/// <summary>
	/// Greedy ordering: each round takes the remaining agent nearest the sighting until the list
	/// holds 9 entries. When agents run out, nulls are added; with 3 enemies the list is 3 agents,
	/// then 6 nulls.
	/// </summary>
	void CalculateOrder()
	{
		List<GameObject> remainingAgents = new List<GameObject>();

		for (int i = 0; i < AIAgents.Length; i++)
		{
			remainingAgents.Add(AIAgents[i]);
		}

		GameObject closestAgent = null;
		List<GameObject> orderList = new List<GameObject>();

		int infCount = 0;

		while (orderList.Count < 9)
		{
			for (int i = 0; i < remainingAgents.Count; i++)
			{
				if (closestAgent == null)
					closestAgent = remainingAgents[i];

				if (!orderList.Contains(remainingAgents[i]) && Vector3.Distance(remainingAgents[i].transform.position, lastPlayerSighting.position) < Vector3.Distance(closestAgent.transform.position, lastPlayerSighting.position))
					closestAgent = remainingAgents[i];
			}

			orderList.Add(closestAgent);
			remainingAgents.Remove(closestAgent);
			closestAgent = null;
			if (infCount > 15)
			{
				Debug.Log("Infinate loop detected");
				break;
			}

			infCount++;
		}

		// Nulls are skipped; agents are told to chase in nearest-first order.
		for (int i = 0; i < orderList.Count; i++)
		{
			if (orderList[i] != null)
				orderList [i].GetComponent<Seaker> ().ChasePlayer ();
		}
	}


}
