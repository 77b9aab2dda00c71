/*
 * Tracks whether this pawn has left the camera view or reached an arena border, and records the
 * result on the Pawn. Start computes left and right border limits from tagged ArenaBorderSensor
 * box colliders, inset by the pawn's sensor radius. Each Update compares the pawn's x against the
 * camera limits, raising go-out and go-in events, and against the border limits, setting
 * arenaBorderMultiplier. Triggers on OuterScreenSensor objects also raise those events, with a
 * zero limit.
 */
using UnityEngine;

public class OuterScreen : MonoBehaviour
{
	public Pawn pawn { get; set; }
	private float arenaBorderSensorLimitRightX { get; set; }
	private float arenaBorderSensorLimitLeftX { get; set; }
	
	// Use this for initialization
	void Start ()
	{
		pawn = GetComponent< Pawn >();

		// Zero means no border was found; ProcessArenaBorder runs only when the right limit is
		// non-zero.
		arenaBorderSensorLimitLeftX = 0.0f;
		arenaBorderSensorLimitRightX = 0.0f;
		
		GameObject[] arenaBorderSensors = GameObject.FindGameObjectsWithTag("ArenaBorderSensor");
		
		foreach (GameObject arenaBorderSensorIter in arenaBorderSensors)
		{
			ArenaBorderSensor arenaBorderScript = arenaBorderSensorIter.GetComponent<ArenaBorderSensor>();
			if(arenaBorderScript)
			{
				BoxCollider boxCollider = arenaBorderSensorIter.GetComponent<BoxCollider>();
				if(boxCollider)
				{
					if(arenaBorderScript.isRightSide)
					{
						// Example: a right sensor at x 10 with box width 2 and a pawn radius of
						// 0.5 gives a right limit of 7.5.
						arenaBorderSensorLimitRightX = arenaBorderSensorIter.transform.position.x - boxCollider.size.x  - pawn.radiusSensor;
					}
					else
					{
						arenaBorderSensorLimitLeftX = arenaBorderSensorIter.transform.position.x + boxCollider.size.x  + pawn.radiusSensor;						
					}
				}
			}
		}
	}
	
	void OnTriggerEnterEx ( Collider other )
	{
		if(IsColliderOuterScreenSensor(other))
		{
			OnGoOut(0.0f);
		}
	}
	
	void OnTriggerExitEx ( Collider other )
	{
		if(IsColliderOuterScreenSensor(other))
		{
			OnGoIn(0.0f);
		}
	}
	
	bool IsColliderOuterScreenSensor( Collider other )
	{
		bool retValue = false;
		if(other.gameObject.CompareTag("OuterScreenSensor"))
		{	
			retValue = true;
		}
		
		return retValue;
	}
	
	// Update is called once per frame
	void Update ()
	{
		ProcessOutOfScreen();
		ProcessArenaBorder();
	}
	
	void ProcessOutOfScreen()
	{
		// A left limit of exactly zero is taken to mean the camera limits are not set yet.
		if( CameraManager.GetInstance().screenLimitLeftX != 0.0f )
		{
			// The 0.3 inset makes the pawn count as out slightly before it reaches the real screen
			// edge; with limits -8 and 8 the tests use -7.7 and 7.7.
			float marginScreenCorrection = 0.3f;
			float screenLimitLeftX = CameraManager.GetInstance().screenLimitLeftX + marginScreenCorrection;
			float screenLimitRightX = CameraManager.GetInstance().screenLimitRightX - marginScreenCorrection;	
			if(pawn.isOutsideCamera == false)
			{
				if(transform.position.x < screenLimitLeftX)
				{
					OnGoOut(screenLimitLeftX);
				}
				else if(transform.position.x > screenLimitRightX)
				{
					OnGoOut(screenLimitRightX);
				}
			}
			else 
			{					
				// Once the pawn is out, only the side it left through is watched for its return.
				if(pawn.outRightSide == false)
				{
					if(transform.position.x > screenLimitLeftX)
					{
						OnGoIn(screenLimitLeftX);
					}				
				}
				else 				
				{
					if(transform.position.x < screenLimitRightX)
					{
						OnGoIn(screenLimitRightX);
					}				
				}
			}
		}
	}
	
	void OnGoOut( float limitX  )
	{
		pawn.isOutsideCamera = true;
		// The side comes from the sign of the limit, so the zero passed by the trigger path
		// records the left side.
		if(limitX > 0.0f)
		{
			pawn.outRightSide = true;
		}
		else
		{
			pawn.outRightSide = false;	
		}
		GameEventManager.GoOutScreen(gameObject, limitX);
	}
	
	void OnGoIn( float limitX )
	{
		pawn.isOutsideCamera = false;
		GameEventManager.GoInScreen(gameObject, limitX);
	}
	
	void ProcessArenaBorder()
	{
		if(arenaBorderSensorLimitRightX != 0.0f)
		{
			// The multiplier encodes the blocked side: 0 means free, 1 means held at the left
			// border and -1 at the right; it is reset only after the pawn moves back inside the
			// limit it reached.
			if(pawn.arenaBorderMultiplier == 0.0f)
			{
				if(transform.position.x < arenaBorderSensorLimitLeftX)
				{
					OnArenaBorderReach(false); // Please note that player is moving to the left
				}
				else if(transform.position.x > arenaBorderSensorLimitRightX)
				{
					OnArenaBorderReach(true); // Please note that player is moving to the right
				}
			}
			else if(pawn.arenaBorderMultiplier == 1.0f) // pawn cant move to left
			{
				if(transform.position.x > arenaBorderSensorLimitLeftX)
				{
					OnArenaBorderExit();
				}
			}
			else // pawn cant move to right
			{					
				if(transform.position.x < arenaBorderSensorLimitRightX)
				{
					OnArenaBorderExit();
				}
			}
		}
	}
	
	void OnArenaBorderReach( bool isRightSide )
	{
		if(isRightSide)
		{
			pawn.arenaBorderMultiplier = -1.0f;
		}
		else
		{
			pawn.arenaBorderMultiplier = 1.0f;	
		}
		
	}
	
	void OnArenaBorderExit()
	{
		pawn.arenaBorderMultiplier = 0.0f;
	}
}
