using UnityEngine;

// Gives objects a gentle groovy bobbing motion
public class Bob : MonoBehaviour {
	
	/// <summary>
	/// Cached start position; the bob is added to it rather than accumulated.
	/// </summary>
	Vector3 offset;
	
	public bool  BobUp 				= true;      // Bob the object up and down
	public float BobUpSpeed 		= 5.0f; 	 // Multiplier for speed at which to bob up and down
	public float BobUpRange 		= 0.03f;     // How far up and down to bob
	/// <summary>
	/// Set in Start to a whole number from 0 to 359 when RandomizeOffsets is on.
	/// </summary>
	private float  timeOffset 		= 0.0f;      // What time to add, used to make random offset per object
	/// <summary>
	/// The integer Random.Range(-1, 1) returns -1 or 0, so this ends up as -0.1 or 0.
	/// </summary>
	private float  speedOffset 		= 0.0f;      // Speed offset, so each object bobs at a different speed
	public bool  BobSide 			= true;      // Bob the object side to side
	public float BobSideSpeed 		= 2.0f;      // Multiplier for speed at which to bob side to side
	public float BobSideRange 		= 0.06f;     // How far side to side to bob
	public bool  RandomizeOffsets 	= true;  		 // Start objects at different point in bob sequence

	// Use this for initialization
	void Start () {

		// Caches a copy of the original local position so we don't lose it over time
		offset = transform.localPosition;

		// Randomize all the things!
		if(RandomizeOffsets) {
			// Random start time between 0 and 360
			timeOffset = Random.Range(0, 360);	
			
			// Small speed difference
			speedOffset = Random.Range(-1, 1) * 0.1f;	
		}
	}

	// Update is called once per frame
	void Update () {
		if(BobUp || BobSide) {
			
			// The bob alone, which is added to the cached start position below
			Vector3 position = Vector3.zero;
			
			// Apply up and down bob movement
			if(BobUp) {
				// With the defaults, y swings ±0.03 with a period of 2π/5, about 1.26 s.
				position.y = Mathf.Sin((Time.time + timeOffset) * (BobUpSpeed + speedOffset)) * BobUpRange;
			}
			
			// Apply side to side bob movement
			if(BobSide) {
				// Uses the same time offset as the vertical bob, so both motions start in step.
				position.x = Mathf.Sin((Time.time + timeOffset) * (BobSideSpeed + speedOffset)) * BobSideRange;
			}

			transform.localPosition = offset + position;
		}
		
	}
}
