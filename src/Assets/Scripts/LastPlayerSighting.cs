using UnityEngine;


public class LastPlayerSighting : MonoBehaviour
{
	/// <summary>
	/// While position equals resetPosition there is no active sighting. Other scripts test exactly
	/// this equality.
	/// </summary>
	public Vector3 position = new Vector3(1000f, 1000f, 1000f); 					// Current last global sighting of player.
	public Vector3 resetPosition = new Vector3(1000f, 1000f, 1000f);
}
