using UnityEngine; //Add to enemy

/// <summary>
/// Writes the shared last sighting each physics step the player is inside the trigger sphere,
/// within the view cone and unobstructed.
/// </summary>
public class EnemySight : MonoBehaviour
{
	public float fieldOfViewAngle = 110f;					// Number of degrees, centred on forward, for the enemy see. 
	
	private SphereCollider col;								// Reference to the sphere collider trigger component.
	private LastPlayerSighting lastPlayerSighting;			// Reference to last global sighting of the player.
	private GameObject player;								// Reference to the player.
	
	void Awake()
	{
		// Setting up the references.
		col = GetComponent<SphereCollider>();
		lastPlayerSighting = GameObject.FindGameObjectWithTag("GameController").GetComponent<LastPlayerSighting>();
		player = GameObject.FindGameObjectWithTag("Player");
	}
	
	
	void OnTriggerStay (Collider other)
	{
		// If the player has entered the trigger sphere...
		if (other.gameObject == player)
		{
			// Create a vector from the enemy to the player and store the angle between it and forward.
			Vector3 direction = other.transform.position - transform.position;
			float angle = Vector3.Angle(direction, transform.forward);
			
			// If the angle between forward and where the player is, is less than half the angle of view...
			if(angle < fieldOfViewAngle * 0.5f)
			{
				RaycastHit hit;
				// ... and if a raycast towards the player hits something...
				if(Physics.Raycast (transform.position, direction.normalized, out hit, col.radius*10))
				{
					// ... and if the raycast hits the player...
					if(hit.collider.gameObject == player)
					{
						// ... the player is in sight.
						lastPlayerSighting.position = player.transform.position;
					}
				}
			}
		}
	}
}
