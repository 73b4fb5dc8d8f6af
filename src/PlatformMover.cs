/*
 * Drives a platform cycle in FixedUpdate: wait at home, ease position and scale toward a target,
 * pause, ease back, then pick a new random target. Targets come from PositionMoverDetails and
 * ScaleMoverDetails; EndPosition's world position and EndScale's local scale give the end values,
 * and each EasingType picks the curve from Easings. Two countdowns are shared by all four
 * PlatformMoverState phases and reset on each transition: passedTime for movement and waitingTime
 * for pauses. Start must run first to capture the home position and scale and the first targets.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlatformMover : MonoBehaviour
{
	[SerializeField] private List<MoverDetailsPosition> PositionMoverDetails = null;
	[SerializeField] private List<MoverDetailsScale> ScaleMoverDetails = null;

	/// <summary>
	/// Seconds for one leg of travel; at zero or below, the Update*Anim methods leave the transform
	/// untouched.
	/// </summary>
	[SerializeField] private float MoveTime = 1.0f;
	/// <summary>
	/// Pause length used at home and, before the per-target extra wait, at the destination.
	/// </summary>
	[SerializeField] private float WaitTime = 1.0f;

	[SerializeField] private TimeScaleEnum timeScale = TimeScaleEnum.Scaled;

	/// <summary>
	/// Home position and scale are lerp endpoints in both directions: start to end going out, end
	/// to start coming back.
	/// </summary>
	private Vector3 startPos;
	private Vector3 endPos;

	private Vector3 startScale;
	private Vector3 endScale;

	/// <summary>
	/// Countdowns reduced every fixed step and clamped at zero; Start overwrites these initial
	/// values.
	/// </summary>
	private float waitingTime = 1.0f;
	private float passedTime = 1.0f;

	private MoverDetailsPosition curTargetPositionMoverDetails;
	private MoverDetailsScale curTargetScaleMoverDetails;

    private float curWaitTimeAtDestination;

	/// <summary>
	/// Defaults to WaitingAtStart, the enum's zero value, so the first cycle begins with a pause.
	/// </summary>
	private PlatformMoverState curState;

	/// <summary>
	/// A value of -1 means nothing has been picked yet, so the first random draw is never redrawn.
	/// </summary>
	private int lastPositionRandom = -1;
	private int lastScaleRandom = -1;

	private void Start()
	{
		startPos = transform.position;
		if(PositionMoverDetails.Count != 0 && PositionMoverDetails[0] != null)
		{
			curTargetPositionMoverDetails = PositionMoverDetails[0];
			endPos = PositionMoverDetails[0].EndPosition.position;
		}

		startScale = transform.localScale;
        
        if(ScaleMoverDetails.Count != 0 && ScaleMoverDetails[0] != null)
        {
            curTargetScaleMoverDetails = ScaleMoverDetails[0];
            endScale = ScaleMoverDetails[0].EndScale.localScale;
        }

        waitingTime = WaitTime;
        passedTime = MoveTime;
	}

	private void FixedUpdate()
	{
        Debug.Log(timeScale);
        // Inside FixedUpdate, Unity reports Time.deltaTime as the fixed step.
        float deltaTime = timeScale == TimeScaleEnum.Scaled ? Time.deltaTime : Time.unscaledDeltaTime;
        passedTime = Mathf.Clamp(passedTime - deltaTime, 0.0f, MoveTime);
		waitingTime = Mathf.Clamp(waitingTime - deltaTime, 0.0f, WaitTime);

		switch (curState)
		{
			case PlatformMoverState.WaitingAtStart:
				{
					if(waitingTime <= 0)
					{
						curState = PlatformMoverState.MovingTo;
						passedTime = MoveTime;
					}
					break;
				}
			case PlatformMoverState.WaitingAtDestination:
				{
					// The per-target extra wait is counted only after the shared WaitTime has run
					// out; e.g. WaitTime 1 and WaitTimeAtDestination 0.5 give a pause of about 1.5
					// seconds.
					if(waitingTime <= 0)
                    {
                        waitingTime = 0;
                        if(curWaitTimeAtDestination > 0)
                        {
                            curWaitTimeAtDestination -= deltaTime;
                        }
                        else
                        {
                            passedTime = MoveTime;
                            curState = PlatformMoverState.MovingFrom;
                        }
                    }
						
					break;
				}
			case PlatformMoverState.MovingTo:
				{
					// Animation runs before the completion check, so on the step where passedTime
					// reaches zero dt is 1 and the transform lands exactly on the end.
					UpdatePositionAnim(startPos, endPos);
					UpdateScaleAnim(startScale, endScale);

					if(passedTime <= 0)
					{
                        passedTime = 0;
                        curWaitTimeAtDestination = curTargetPositionMoverDetails.WaitTimeAtDestination;
                        waitingTime = WaitTime;
                        curState = PlatformMoverState.WaitingAtDestination;
					}

					break;
				}

			case PlatformMoverState.MovingFrom:
				{
					UpdatePositionAnim(endPos, startPos);
					UpdateScaleAnim(endScale, startScale);

                    if (passedTime <= 0)
                    {
                        waitingTime = WaitTime;
                        passedTime = 0;
                        curState = PlatformMoverState.WaitingAtStart;

                        curWaitTimeAtDestination = curTargetPositionMoverDetails.WaitTimeAtDestination;

                        // Stores where the return leg ended as the home for the next cycle.
                        startPos = transform.position;
                        startScale = transform.localScale;

                        if (PositionMoverDetails.Count != 0)
                        {
                            int randomIndex = Random.Range(0, PositionMoverDetails.Count);
                            // A repeat of the last index is redrawn only once, so the same target
                            // can still come up twice in a row.
                            if(randomIndex == lastPositionRandom)
                            {
                                randomIndex = Random.Range(0, PositionMoverDetails.Count);
                            }

                            lastPositionRandom = randomIndex;

                            curTargetPositionMoverDetails = PositionMoverDetails[lastPositionRandom];
                        }

                        if (ScaleMoverDetails.Count != 0)
                        {
                            int randomIndex = Random.Range(0, ScaleMoverDetails.Count);

                            if(randomIndex == lastScaleRandom)
                            {
                                randomIndex = Random.Range(0, ScaleMoverDetails.Count);
                            }

                            lastScaleRandom = randomIndex;

                            curTargetScaleMoverDetails = ScaleMoverDetails[lastScaleRandom];
                        }

                        endPos = curTargetPositionMoverDetails.EndPosition.position;
                        endScale = curTargetScaleMoverDetails.EndScale.localScale;
                    }

					break;
				}
		}

	}

    private void UpdatePositionAnim(Vector3 start, Vector3 end)
    {
        if (endPos == null || MoveTime <= 0.0f)
            return;

        // Progress runs from 0 to 1 as passedTime counts down; e.g. MoveTime 2 and passedTime 0.5
        // give dt 0.75 before easing.
        float dt = 1.0f - passedTime / MoveTime;



        transform.position = Vector3.Lerp(start, end, Easings.CalculateEasingType(dt, curTargetPositionMoverDetails.EasingType));
    }

    private void UpdateScaleAnim(Vector3 start, Vector3 end)
    {
        if (endScale == null || MoveTime <= 0.0f)
            return;

        float dt = 1.0f - passedTime / MoveTime;

        transform.localScale = Vector3.Lerp(start, end, Easings.CalculateEasingType(dt, curTargetScaleMoverDetails.EasingType));
    }
}
