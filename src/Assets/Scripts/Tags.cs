    using UnityEngine;
    
    /// <summary>
    /// Used to simplify tag access; no need for quotations.
    /// </summary>
    
    public class Tags : MonoBehaviour {
    
        // Used to simplify tag access; no need for quotations.
        public const string player = "Player",
        gameController = "GameController",
        enemy = "Enemy",
        wayPoints = "WayPoint";
    }
