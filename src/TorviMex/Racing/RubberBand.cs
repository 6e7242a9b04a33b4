/*
 * Changes this car's physics based on where it is relative to a target taken from the race camera.
 * Each frame, Update works out a distance band and whether the car is ahead of or behind the
 * target. Beyond MaxRange with the target behind it, drag is raised according to the band. Beyond
 * MaxRange with the target ahead, FixedUpdate pushes the car forward each physics step. Within
 * range, drag goes back to its Awake value. Nothing runs until SetTarget fires, SetTargetTime
 * seconds after Start.
 */
using UnityEngine;
using Camera = RacingGameKit.Race_Camera;

namespace TorviMex.Racing
{
	public class RubberBand : MonoBehaviour
	{
		#region Variables
		
		private Rigidbody thisRigidbody;
		private Transform thisTransform;
		private Transform target;
		
		public float BoostPower = 1000f;
		public float MaxRange = 10f;
		
		public float SetTargetTime = 6f;
		private bool isEnabled;
		
		private float distance;
		
		public bool inRange;
		public bool inFrontOfTarget;
		public bool behindOfTarget;
		
		private Vector3 heading = Vector3.zero;

		public bool DEBUGBOOSTING;

		bool adjusting;
		RubberBandState rubberBandState;
		public float BehindTargetCloseFactor;
		/// <summary>
		/// The rigidbody's own drag, taken in Awake; DisableLimit puts it back.
		/// </summary>
		float dragDefault;
		public float BehindTargetFarFactor = 0.04f;
		public float InFrontTargetCloseFactor = 0.25f;
		public float InFrontTargetFarFactor = 0.5f;
		public float InFrontTargetUltraFarFactor = 1f;
		
		#endregion
		public enum RubberBandState
		{
			BehindTargetFar,
			BehindTargetClose,
			InFrontTargetClose,
			InFrontTargetFar,
			InFrontTargetUltraFar
		}
		
		#region Main Methods
		private void Awake()
		{
			thisRigidbody = GetComponent<Rigidbody>();
			thisTransform = GetComponent<Transform>();
			dragDefault = thisRigidbody.drag;
		}
		
		
		private void Start()
		{
			// Until this fires, isEnabled stays false and both Update and FixedUpdate return at
			// once.
			Invoke("SetTarget", SetTargetTime);
		}
		
		private void Update()
		{
			if(!isEnabled)
				return;

			// The order matters, because CheckDirection reads the heading that
			// CheckDistanceWithTarget has just computed.
			CheckDistanceWithTarget();
			CheckDirection();

			

			// The two branches cover every case. Out of range with the target behind gets the
			// banded drag; anything else restores the default drag, so a boosting car runs with
			// normal drag.
			if(!inRange && inFrontOfTarget)
			{
				EnableLimit();
				DEBUGBOOSTING = false;
			}
			else if(inRange || !inFrontOfTarget)
			{
				DisableLimit();
				DEBUGBOOSTING = false;
			}
		}
		
		private void FixedUpdate()
		{
			if(!isEnabled)
				return;

			// The boost is a force added every physics step while out of range and behind.
			if(!inRange && behindOfTarget)
			{
				EnableBoost();
			}
		}
		
		private void CheckDistanceWithTarget()
		{
			if(target == null)
				return;
			
			// Heading points from this car to the target, and the bands compare squared lengths so
			// no square root is needed.
			heading = target.position - thisTransform.position;
			float sqrMagnitude = heading.sqrMagnitude;
			
			

			#region sqrt

			// With MaxRange 10, a squared distance under 100 is in range with state
			// BehindTargetFar, 100 to 400 gives InFrontTargetClose, and 400 to 1600 gives
			// InFrontTargetFar. Exactly 100, exactly 400, or beyond 1600 leave inRange and the
			// state as they were on the previous frame.
			if(sqrMagnitude < SquareMaxRange(MaxRange))
			{
				inRange = true;
				rubberBandState = RubberBandState.BehindTargetFar;
			}
			else if(sqrMagnitude < SquareMaxRangeHalf(MaxRange))
			{
				inRange = true;
				rubberBandState = RubberBandState.BehindTargetClose;
			}
			else if(sqrMagnitude > SquareMaxRange(MaxRange) && sqrMagnitude < SquareMaxRangeTwoTimes(MaxRange))
			{
				inRange = false;
				rubberBandState = RubberBandState.InFrontTargetClose;
			}
			else if(sqrMagnitude > SquareMaxRangeTwoTimes(MaxRange) && sqrMagnitude < SquareMaxRangeFourTimes(MaxRange))
			{

				inRange = false;
				rubberBandState = RubberBandState.InFrontTargetFar;
			}
			else if(sqrMagnitude > SquareMaxRangeFourTimes(MaxRange))
			{
			}
			#endregion

		}

		private float SquareMaxRange(float maxRange)
		{
			return (maxRange * maxRange);
		}
		
		private float SquareMaxRangeHalf(float maxRange)
		{
			return ((maxRange * 0.5f) * (maxRange * 0.5f));
		}
		
		private float SquareMaxRangeTwoTimes(float maxRange)
		{
			return ((maxRange * 2f) * (maxRange * 2f));
		}
		
		private float SquareMaxRangeFourTimes(float maxRange)
		{
			return ((maxRange * 4f) * (maxRange * 4f));
		}
		private void CheckDirection()
		{
			// A positive dot means the target lies ahead of the nose, so this car is behind it. A
			// negative dot means this car is in front. Zero leaves both flags unchanged.
			Vector3 fwd = thisTransform.TransformDirection(Vector3.forward);
			float dot = Vector3.Dot(fwd, heading);
			
			if(dot < 0)
			{
				inFrontOfTarget = true;
				behindOfTarget = false;
			}else
			{
				if(dot > 0)
				{
					inFrontOfTarget = false;
					behindOfTarget = true;
				}
			}
		}
		
		private void EnableLimit()
		{
			// Each state maps to its own drag factor. InFrontTargetUltraFar has no case, so drag
			// keeps whatever value it already had.
			switch(rubberBandState)
			{
			case RubberBandState.BehindTargetClose:

				thisRigidbody.drag = BehindTargetCloseFactor;
				
				break;
			case RubberBandState.BehindTargetFar:

				thisRigidbody.drag = BehindTargetFarFactor;
				
				break;
			case RubberBandState.InFrontTargetClose:

				thisRigidbody.drag = InFrontTargetCloseFactor;
				
				break;
			case RubberBandState.InFrontTargetFar:
				
				thisRigidbody.drag = InFrontTargetFarFactor;
				
				break;
			}
		}
		
		private void DisableLimit()
		{
			thisRigidbody.drag = dragDefault;
		}
		
		private void EnableBoost()
		{
			DEBUGBOOSTING = true;
			// The force is applied along the car's current facing, scaled by BoostPower, in
			// Unity's default force mode, so mass and step length affect the result.
			thisRigidbody.AddForce((thisTransform.forward * BoostPower));
		}
		#endregion
		
		#region Set Target
		private void SetTarget()
		{
			// The target is whatever the Race_Camera on the object named _GameCamera is following
			// when this runs.
			Camera camera = GameObject.Find("_GameCamera").GetComponent<Camera>();
			target = camera.target;
			isEnabled = true;	
		}
		#endregion
		
		#region Gizmos
		private void OnDrawGizmos()
		{
			// Draws wire cubes centred on the car with sides of MaxRange times 1, 0.5, 2 and 4.
			// thisTransform is set only in Awake, so nothing is drawn before Awake has run.
			DrawNormalRange();
			DrawHalfRange();
			DrawTwiceRange();
			DrawFourRange();
		}
		
		private void DrawNormalRange()
		{
			if(thisTransform == null)
				return;
			
			Gizmos.color = Color.white;
			float range = MaxRange;
			Vector3 cubeSize = new Vector3(range, range, range);
			Gizmos.DrawWireCube(thisTransform.position, cubeSize);
		}
		
		private void DrawHalfRange()
		{
			if(thisTransform == null)
				return;
			
			Gizmos.color = Color.green;
			float range = MaxRange * 0.5f;
			Vector3 cubeSize = new Vector3(range, range, range);
			Gizmos.DrawWireCube(thisTransform.position, cubeSize);
		}
		
		private void DrawTwiceRange()
		{
			if(thisTransform == null)
				return;
			
			Gizmos.color = Color.blue;
			float range = MaxRange * 2f;
			Vector3 cubeSize = new Vector3(range, range, range);
			Gizmos.DrawWireCube(thisTransform.position, cubeSize);
		}
		
		private void DrawFourRange()
		{
			if(thisTransform == null)
				return;
			
			Gizmos.color = Color.red;
			float range = MaxRange * 4f;
			Vector3 cubeSize = new Vector3(range, range, range);
			Gizmos.DrawWireCube(thisTransform.position, cubeSize);
		}
		#endregion
	}
}
