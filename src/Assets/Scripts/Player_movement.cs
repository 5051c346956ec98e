    /*
     * Moves its object along its own local axes while W/S/D/A or the arrow keys are held, polling
     * input each physics step.
     */
    using UnityEngine;
    
    /// <summary>
    /// This script allows us to move our Player around.
    /// </summary>
    
    public class Player_movement : MonoBehaviour {
        /// <summary>
        /// Units per second; inside FixedUpdate Time.deltaTime is the fixed step, so a 0.02 s step
        /// moves 0.5 units.
        /// </summary>
        int move_speed = 25;
    
        void Start () {
        }
        
        
        void FixedUpdate () {
          // The four checks are independent, so opposite keys cancel out, and two perpendicular
          // keys move diagonally about 1.41 times faster.
          if(Input.GetKey(KeyCode.W)||Input.GetKey(KeyCode.UpArrow))
        {
            gameObject.transform.Translate(Vector3.forward *move_speed *Time.deltaTime);
        }
          if(Input.GetKey(KeyCode.S)||Input.GetKey(KeyCode.DownArrow))
        {
            gameObject.transform.Translate(Vector3.back *move_speed *Time.deltaTime);
        }
          if(Input.GetKey(KeyCode.D)||Input.GetKey(KeyCode.RightArrow))
        {
            gameObject.transform.Translate(Vector3.right *move_speed *Time.deltaTime);
        }
          if(Input.GetKey(KeyCode.A)||Input.GetKey(KeyCode.LeftArrow))
        {
            gameObject.transform.Translate(Vector3.left *move_speed *Time.deltaTime);
        }
        }
    }
