using UnityEngine;

public class ConstTimeScale : MonoBehaviour
{
    public float TimeScale = 1;

	// Use this for initialization
	void Start ()
	{
	    Time.timeScale = TimeScale;
	}

    void Update()
    {
        Time.timeScale = TimeScale;
        // Scales the physics step with time scale so physics steps stay in line with game time; at
        // scale 0.5 the step is 0.01 s.
        Time.fixedDeltaTime = 0.02f * Time.timeScale; /*this is the default time step */
    }
	
}
