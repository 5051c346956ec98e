    using UnityEngine;
    
    /// <summary>
    /// Runs a timer for use in Enemy death.
    /// </summary>
    public class Timer {
    
        public float m_speed; // How long we'll wait between giving away resources.
        float m_lastTime; // Time we last gave away resources.
    
        void Start () { }
        public void SetSpeed(float s) { m_speed = s; } // Set the speed
    
        // Used to determine if it's time again to give away resources.
        public bool TimerReady() {
            float _now = Time.fixedTime;
            // m_lastTime starts at 0, so the first true comes once fixedTime passes m_speed.
            // Resetting to _now lets a late check push later ones back.
            if(_now > m_lastTime + m_speed) {
                m_lastTime = _now;
                return true;
            }
            return false;
        }
    }
