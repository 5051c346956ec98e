    using UnityEngine;
    using System.Collections;
    
    /// <summary>
    /// Storage for the WayPoints and associated choke points for the Enemy Units.
    /// </summary>
    
    public class WayPoints : MonoBehaviour {
    
        /// <summary>
        /// A 2D Storage for the way points
        /// </summary>
        public Transform[][] wayPointsGroup;
        
        /// <summary>
        /// Assign the way points in the inspector -- In sets of 3, for grouping.
        /// Allowing for the design of branching enemy movements.
        /// </summary>
        public Transform[] wayPointsGroup_0;
        public Transform[] wayPointsGroup_1;
        public Transform[] wayPointsGroup_2;
        public Transform[] wayPointsGroup_3;
        public Transform[] wayPointsGroup_4;
        public Transform[] wayPointsGroup_5;
        public Transform[] wayPointsGroup_6;
        public Transform[] wayPointsGroup_7;
        public Transform[] wayPointsGroup_8;
        public Transform[] wayPointsGroup_9;
        public Transform[] wayPointsGroup_10;
        public Transform[] wayPointsGroup_11;
        public Transform[] wayPointsGroup_12;
        public Transform[] wayPointsGroup_13;
        public Transform[] wayPointsGroup_14;
        public Transform[] wayPointsGroup_15;
        public Transform[] wayPointsGroup_16;
        
        /// <summary>
        /// A list of currently used way point groups
        /// </summary>
        public ArrayList wayPointGroupsUsed;
        
        /// <summary>
        /// A 2D Storage for the choke points associated with our way points.
        /// </summary>
        public GameObject[][] ChokePointsGroup;
        public GameObject[] ChokePointsGroup_0;
    
        /// <summary>
        /// Built in Awake so the arrays and used list exist before other scripts use them in their
        /// Start methods.
        /// </summary>
        void Awake() {
            wayPointGroupsUsed = new ArrayList();
            /// Just put our groups in the right order for convenience later
            /// because our waypoints don't class serialize ;-;
            wayPointsGroup = new Transform[17][];
            // Slot i holds wayPointsGroup_i. Adding a group needs a new field, a larger array
            // above and another assignment here.
            wayPointsGroup[0] = wayPointsGroup_0;
            wayPointsGroup[1] = wayPointsGroup_1;
            wayPointsGroup[2] = wayPointsGroup_2;
            wayPointsGroup[3] = wayPointsGroup_3;
            wayPointsGroup[4] = wayPointsGroup_4;
            wayPointsGroup[5] = wayPointsGroup_5;
            wayPointsGroup[6] = wayPointsGroup_6;
            wayPointsGroup[7] = wayPointsGroup_7;
            wayPointsGroup[8] = wayPointsGroup_8;
            wayPointsGroup[9] = wayPointsGroup_9;
            wayPointsGroup[10] = wayPointsGroup_10;
            wayPointsGroup[11] = wayPointsGroup_11;
            wayPointsGroup[12] = wayPointsGroup_12;
            wayPointsGroup[13] = wayPointsGroup_13;
            wayPointsGroup[14] = wayPointsGroup_14;
            wayPointsGroup[15] = wayPointsGroup_15;
            wayPointsGroup[16] = wayPointsGroup_16;
            // There is a single choke point group, so any index other than 0 is out of range.
            ChokePointsGroup = new GameObject[1][];
            ChokePointsGroup[0] = ChokePointsGroup_0;
        }
    
        /// <summary>
        /// Marks a WayPoints group as used by an Enemy.
        /// </summary>
        /// <param name="group"> Number of the group we want to use.</param>
        public void BlockWaypoints(int group) {
            // Ints are boxed into the ArrayList and nothing checks for duplicates, so blocking a
            // group twice stores it twice.
            wayPointGroupsUsed.Add(group);
            Debug.Log(group + " Added to used Groups ");
        }
    
        /// <summary>
        /// Marks a WayPoints group as no-longer in use, such as when an Enemy dies or completes its way points.
        /// </summary>
        /// <param name="group"> Number of the group we are finished with.</param>
        public void FreeWaypoints(int group) {
            // Remove matches by value and drops only the first entry, so a group blocked twice
            // stays used after one free. An absent group is ignored.
            wayPointGroupsUsed.Remove(group);
            Debug.Log(group + " Removed from used Groups ");
        }
    }
