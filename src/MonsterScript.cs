/*
 * Moves a monster straight toward its Target tree and tells that tree on Start that a monster is
 * en route. Touching the light trigger of any tree other than its Creator stops the monster and
 * adds a shadow to that tree. It then fades the material alpha and the projected shadow size. When
 * the fade ends, the Target tree is told the monster is dead and the object is destroyed.
 */
using UnityEngine;

public class MonsterScript : MonoBehaviour {
	
	public float Speed=1;
	public float Expiration=1;
	
	private bool dying;
	private float life = 1;
	private bool moving =true;
	
	public GameObject Target;
	public GameObject Creator;
	private Material mat;
	
	private Projector projector;
	
	private Color oldColor;
	
	private float oldShadowSize;
	
	// Use this for initialization
	void Start () {
		
		LookAtTarget();
		
		// Without a creator, the monster compares trees against itself, so no tree is excluded.
		if(Creator == null)
		{
			Creator = gameObject;
		}
		
		Target.GetComponent<TreeHandler>().MonsterEnroute();
	}
	
	public void Stop()
	{
		this.moving = false;
	}
	
	public void Go()
	{
		this.moving = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(moving)
		{
			 transform.Translate( transform.forward*Speed*Time.deltaTime,Space.World);
		}
		
		if(dying)
	    {
			// With Expiration 1 the fade takes one second; at life 0.5 both alpha and shadow size
			// are half their starting values.
			life -= Expiration*Time.deltaTime;
			mat.SetColor("_Color", new Color(oldColor.r,oldColor.g,oldColor.b,Mathf.Lerp(oldColor.a,0,1-life)));
	        projector.orthographicSize =Mathf.Lerp(oldShadowSize,0,1-life);
			
			if(life<=0)
			{
				// The notice goes to Target, which may differ from the tree that was hit.
				Target.GetComponent<TreeHandler>().MonsterDead();
				
				Destroy(gameObject);
			}
		}
	}
	
	void OnTriggerEnter(Collider other)
    {
		
		//dont get killed by same tree as you're created by
		if(!dying && other.tag.Equals("TreeLight") &&  other.transform.parent.parent.gameObject.GetInstanceID()!=Creator.GetInstanceID())	
		{
			moving = false;
			TreeHandler th = other.transform.parent.parent.gameObject.GetComponent<TreeHandler>();
			th.AddShadow();
			Die();
		}
		
	}
	
	public void Die()
	{
		
		mat = gameObject.GetComponentInChildren<MeshRenderer>().material;
		projector = gameObject.GetComponentInChildren<Projector>();
		oldColor = mat.GetColor("_Color");
		oldShadowSize = projector.orthographicSize;
		
		dying = true;
	}
	
	public void LookAtTarget()
	{
		if(Target!=null)
		{
			Vector3 targetVector =Target.transform.position;
			// The target's height is replaced by the monster's own, so it only turns around the
			// vertical axis.
			targetVector.y = transform.position.y;
			transform.LookAt(targetVector);
		}
	}
}
