using UnityEngine; 

//Add to Choke Points.
public class ChokePoints : MonoBehaviour {

	/// <summary>
	/// Start always clears this, overriding any value set in the Inspector.
	/// </summary>
	public bool m_used;
	// Use this for initialization
	void Start () {
		m_used = false;
	}
}
