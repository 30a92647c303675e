/*
 * Splits the single clip fullAnim into flap, looping and lose clips, then chooses one to play
 * every frame. Setting a looping or lose request, through the fields or the write-only properties,
 * plays that clip once for its length, and looping is checked first. When neither is running, the
 * flap clip repeats.
 */
using UnityEngine;


public class AnimationScript : MonoBehaviour {

	public AnimationClip fullAnim;
	public bool playLooping;		// Whether to play the looping animation.
	public bool playLose;
	private Animation myAnimation;
	private float loopingTime;
	private bool looping;
	private float loseTime;
	private bool lose;
	
	// Requests the looping animation.
	public bool PlayLooping {
		set {
			playLooping = value;
		}
	}
	
	public bool PlayLose {
		set {
			playLose = value;
		}
		
	}
	
	
	// Use this for initialization
	void Start () {
	
		animation.AddClip(fullAnim,"flap wings", 0, 39, true);
		animation.AddClip(fullAnim,"looping",41, 99,true);
		animation.AddClip(fullAnim, "lose", 100, 150, true);
		
		animation.GetClip("looping").wrapMode = WrapMode.Once;
		animation.GetClip("lose").wrapMode = WrapMode.Once;
		animation.wrapMode = WrapMode.Loop;
		animation["flap wings"].speed = 5;
		
		// Each timer starts one second past its clip's length, which marks that clip as idle so
		// Update won't play it until a request resets the timer.
		loopingTime = animation.GetClip("looping").length;
		loopingTime += 1;
		loseTime = animation.GetClip("lose").length;
		loseTime += 1;
	}
	
	// Update is called once per frame
	void Update () {
		
		
		
		float time = animation.GetClip("looping").length;
		
		//code for looping animation.
		
		if(playLooping && loopingTime > time) {
			// A request is accepted only while the timer exceeds the clip length, meaning the clip
			// isn't already running, and zeroing the timer starts a run.
			looping = true;
			playLooping = false;
			loopingTime = 0;
		}
		
		// With a 2 s clip, the clip is played each frame while the timer climbs from 0 past 2,
		// then control falls through to lose or flap.
		if( looping || loopingTime < time ) {
			animation.Play("looping");
			looping = false;
			loopingTime += Time.deltaTime;
		}
		
		else {
		
			time = animation.GetClip("lose").length;
			
		
			//code for Lose animation
		   
			if( playLose && loseTime > time ) {
				// A lose request is checked only when looping is idle, so one set during looping
				// waits until that run ends.
				lose = true;
				playLose = false;
				loseTime = 0;
							
			}
			
			
			
			if(lose || loseTime < time) {
				animation.Play("lose");
				lose = false;
				loseTime += Time.deltaTime;
			}
			
			else{
				//Code for normal flap animation..
				animation.Play("flap wings");
			}
		}
	}
}
