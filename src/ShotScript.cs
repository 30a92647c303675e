using UnityEngine;

public class ShotScript : MonoBehaviour
{
	private Vector3 origin;

	private Transform Target;

	private float time;

	private bool animate;

	private float animateTime = 1f;

	void Start()
	{
		
	}

	public void setOrigin(Vector3 pos)
	{
		origin = pos;
	}

	public void setTarget(Transform pos)
	{
		Target = pos;
	}

	public void play()
	{
		// Nothing moves until this is called, so set the origin and target first.
		animate = true;
	}

	void Update ()
	{
		if (animate)
		{
			if (time < animateTime)
			{
				// Target.position is read each frame, so a moving target is followed; at half of
				// animateTime the shot is midway.
				transform.position = Vector3.Lerp(origin, Target.position, time/animateTime);
				time += Time.deltaTime;
			}
			else
			{
				// Once animateTime has elapsed, the shot object removes itself.
				Destroy(gameObject);
			}
		}
	}
}
