/*
 * Sets the application's target frame rate at start when TargetFps is positive; zero or a negative
 * value leaves it unchanged.
 */
using UnityEngine;
public class SetTargetFps : MonoBehaviour
{
    public int TargetFps = 60;
	void Start ()
	{
	    if (TargetFps > 0)
	    {
            Application.targetFrameRate = TargetFps;
	    }
	}
}
