/*
 * Each segment keeps a heat value, m_rateing. It rises by 1 whenever its timer is ready, up to 10.
 * It falls by 0.5 per physics step that an enemy capsule overlaps it, and jumps when the player
 * enters during an active sighting. m_playerUseage counts such player entries, up to 5. Seaker
 * adds the two values to choose targets, so segments nobody visits grow attractive. F7 shows the
 * segments, and F8 switches which value colours them.
 */
using UnityEngine;
using System.Collections; //add to grid

public class Grid : MonoBehaviour
{
	private BoxCollider m_collider;
	private LastPlayerSighting lastPlayerSighting;
	private Timer m_rateingTimer;
	private int m_usedroute;
	private int m_defaultlayer;
	private int m_displayMode;

	public bool m_moveTarget;
	public bool m_isChokePoint;
	public float m_rateing;
	public float m_playerUseage;

	// Use this for initialization
	void Start ()
	{

		m_isChokePoint = false;
		m_moveTarget = false;
		lastPlayerSighting = GameObject.FindGameObjectWithTag("GameController").GetComponent<LastPlayerSighting>();
		m_rateingTimer = new Timer();
		m_rateingTimer.SetSpeed(15.0f);
		renderer.enabled = false;
		m_displayMode = 1;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.F7) && renderer.enabled)
			renderer.enabled = false;
		else if (Input.GetKeyDown (KeyCode.F7) && !renderer.enabled)
			renderer.enabled = true;
		
		if (Input.GetKeyDown (KeyCode.F8) && m_displayMode == 2 && renderer.enabled)
			m_displayMode = 1;
		else if (Input.GetKeyDown (KeyCode.F8) && m_displayMode == 1 && renderer.enabled)
			m_displayMode = 2;

		ChangeColour();
		// The check happens before adding, so 9.5, reachable through the 0.5 steps, becomes 10.5.
		if (m_rateingTimer.TimerReady() && m_rateing < 10)
		{
			m_rateing += 1;
		}
	}

	public bool GetMoveTarget()
	{
		return m_moveTarget;
	}

	public void SetMoveTarget(bool isTarget)
	{
		m_moveTarget = isTarget;
	}

	public void MakeHighPriority()
	{
	}

	void OnTriggerEnter (Collider other)
	{
		CalculateRateing(other);
		CalculatePlayerUseage(other);
	}

	void OnTriggerStay (Collider other)
	{
		CalculateRateing(other);
	}

	void CalculateRateing(Collider other)
	{
		// Only capsule colliders count. During a sighting, the player adds 5 to a rating of at
		// most 5 and otherwise pins it at 10, so 3 becomes 8 and 7 becomes 10.
		if (other.GetType() == typeof(CapsuleCollider))
		{
			if (other.tag == "Enemy" && m_rateing > 0.0f)
			{
				m_rateing -= 0.5f;
			}

			if (other.tag == "Player" && lastPlayerSighting.position != lastPlayerSighting.resetPosition)
			{
				if (m_rateing <= 5)
					m_rateing += 5; //make player more important
				else
					m_rateing = 10;
			}
		}
	}

	void CalculatePlayerUseage(Collider other)
	{
		if (other.tag == "Player" && lastPlayerSighting.position != lastPlayerSighting.resetPosition)
		{
			if (m_playerUseage < 5)
				m_playerUseage += 1; //make player more important
			else
				m_playerUseage = 5;
		}
	}

	void ChangeColour()
	{
		// Bands are tested in order, so a rating of exactly 7 shows yellow.
		if (m_displayMode == 1)
		{
			if (m_rateing < 2.0f)
			{
				gameObject.renderer.material.color = Color.green;
			}
			else if (m_rateing >= 2.0f && m_rateing <= 7.0f)
			{
				gameObject.renderer.material.color = Color.yellow;
			}
			else if (m_rateing >= 7.0f)
			{
				gameObject.renderer.material.color = Color.red;
			}
		}
		else if (m_displayMode == 2)
		{
			if (m_playerUseage < 1)
			{
				gameObject.renderer.material.color = Color.green;
			}
			else if (m_playerUseage >= 1 && m_playerUseage <= 4)
			{
				gameObject.renderer.material.color = Color.yellow;
			}
			else if (m_playerUseage >= 5)
			{
				gameObject.renderer.material.color = Color.red;
			}
		}


	}

	void IncreaseLocalRateing()
	{
		
	}
}
