/*
 * Fades this object's light when a game ends and then shows the result overlay. PlayVictory raises
 * the light's intensity to 4, and PlayDefeat shrinks its range to 0. Each also sets a flag on a
 * child AnimationScript.
 */
using UnityEngine;

public class VictoryScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    private float speed = 0.5f;
    private bool play;
    private bool won;
    private float startVal;
    private float endVal;
    private float progress;
    private GUILib.AOverlay overlay;
	// Update is called once per frame
	void Update () {
        if(play)
        {
            // At speed 0.5, progress reaches 1 after about two seconds; Mathf.Lerp clamps its
            // parameter to 0–1.
            progress += speed*Time.deltaTime;
            if (won)
            {
                this.gameObject.light.intensity = Mathf.Lerp(startVal,endVal,progress);

            } else
            {
                this.gameObject.light.range = Mathf.Lerp(startVal, endVal, progress);
            }
            // Clearing play after adding the overlay stops further updates, so the overlay is
            // added once.
            if(progress >= 1f)
            {
                GUILib.OverlayManager.Instance.AddOverlay(this.overlay);
                play = false;
            }
        }
        
	}
    public void PlayVictory()
    {
        this.speed = 0.5f;
        this.won = true;
        this.overlay = new OverlayVictory();
        this.startVal = this.gameObject.light.intensity;
        this.endVal = 4f;
        this.play = true;
        
        this.GetComponentInChildren<AnimationScript>().PlayLooping = true;

    }

    public void PlayDefeat()
    {
        this.speed = 0.5f;
        this.won = false;
        this.overlay = new OverlayDefeat();
        this.startVal = this.gameObject.light.range;
        this.endVal = 0;
        this.play = true;

        this.GetComponentInChildren<AnimationScript>().PlayLose = true;
    }
}
