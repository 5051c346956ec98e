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

	void CalculateOrder()
	{
		List<GameObject> ClosestObjects = new List<GameObject>();

		for (int i = 0; i < AIAgents.Length; i++)
		{
			ClosestObjects.Add(AIAgents[i]);
		}

		GameObject closestObjects = null;
		List<GameObject> orderList = new List<GameObject>();

		int infCount = 0;

		while (orderList.Count < 9)
		{
			for (int i = 0; i < ClosestObjects.Count; i++)
			{
				if (closestObjects == null)
					closestObjects = ClosestObjects[i];

				if (!orderList.Contains(ClosestObjects[i]) && Vector3.Distance(ClosestObjects[i].transform.position, lastPlayerSighting.position) < Vector3.Distance(closestObjects.transform.position, lastPlayerSighting.position))
					closestObjects = ClosestObjects[i];
			}

			orderList.Add(closestObjects);
			ClosestObjects.Remove(closestObjects);
			closestObjects = null;
			if (infCount > 15)
			{
				Debug.Log("Infinate loop detected");
				break;
			}

			infCount++;
		}

		for (int i = 0; i < orderList.Count; i++)
		{
			if (orderList[i] != null)
				orderList [i].GetComponent<Seaker> ().ChasePlayer ();
		}
	}


}
