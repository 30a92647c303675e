/*
 * Holds a firefly count for a swarm or player object and trades single fireflies with whichever
 * tree, swarm or player it is touching. The trigger callbacks store that neighbour in curObj and
 * its IHandler. RemoveFirefly pushes one firefly across and AddFirefly pulls one; after a trade,
 * each spawns a shot effect between the two objects and refreshes light, particles and textures
 * through UpdateFireflies. Objects tagged Swarm never take fireflies. A swarm starts Die as soon
 * as it gives one away, and Update then fades its tint and destroys it.
 */
using UnityEngine;


public class FireFliesHandler : MonoBehaviour,IHandler
{

	public int Fireflies;
	public int MaxFireflies=3;
	public Texture[] Textures;
	public GameObject shot;
	
	/// <summary>
	/// Fade progress while dying starts at 1 and drops by Expiration per second, so with Expiration
	/// 1 the fade lasts one second.
	/// </summary>
	protected float life= 1;
	protected float Expiration = 1;
	protected Color oldColor;
	protected Material mat;
	
	protected GameObject curObj;
	protected IHandler handler;
	
	protected bool dying;
	// Use this for initialization
	void Start () {
		UpdateFireflies();
	}
	
	// Update is called once per frame
	void Update () {
		if(dying)
	    {
			
			life -= Expiration*Time.deltaTime;
			// Alpha moves from the stored starting alpha to 0 as life goes from 1 to 0; at life
			// 0.5 it is half the original alpha.
			mat.SetColor("_TintColor", new Color(oldColor.r,oldColor.g,oldColor.b,Mathf.Lerp(oldColor.a,0,1-life)));
	
			
			if(life<=0)
			{
				Destroy(gameObject);
			}
		}
	}
	
	public bool RemoveFirefly()
	{
		// Both checks must pass, a neighbour in contact and at least one firefly left, or the
		// method returns false.
		if(curObj!=null)
		if(Fireflies>0)
		{
			
			// A swarm gives its firefly away without asking the neighbour and begins fading out.
			if(tag.Equals("Swarm"))
			{
				Fireflies--;
				Die();
				return true;
			}
			
			// The count drops only if the neighbour accepted, but true is still returned once a
			// neighbour and a firefly were present.
			if(handler.AddFirefly())
			{
					Fireflies--;
					handler.PlayFireflyAdded();
					GameObject shotring = Instantiate(shot) as GameObject;
					shotring.GetComponent<ShotScript>().setOrigin(transform.position);
					shotring.GetComponent<ShotScript>().setTarget(curObj.transform);
					shotring.GetComponent<ShotScript>().play();
			}
			
			UpdateFireflies();
			return true;
		}
		
		return false;
	}
	
	public bool CanRemoveFirefly()
	{
		return Fireflies>0;
	}
	
	public bool AddFirefly()
	{		
		
			// Swarms refuse every incoming firefly.
			if(tag.Equals("Swarm"))
		{
			return false;
		}
			
		if(curObj!=null)
		if(Fireflies<MaxFireflies)
		{
			
			// The pull happens only when the neighbour has a firefly to give; otherwise the count
			// stays and the visuals are just refreshed.
			if(handler.CanRemoveFirefly())
			{
					Fireflies++;
					handler.RemoveFirefly();
					handler.PlayFireflyRemoved();
					GameObject shotring = Instantiate(shot) as GameObject;
					shotring.GetComponent<ShotScript>().setOrigin(curObj.transform.position);
					shotring.GetComponent<ShotScript>().setTarget(transform);
					shotring.GetComponent<ShotScript>().play();
			}
			
			UpdateFireflies();
			return true;
		}
		
		return false;
	}
	
	public void UpdateFireflies()
	{
		// Example: 2 fireflies give range 30, intensity 0.9 and 40 particles; 0 fireflies still
		// leave range 10 and intensity 0.7 with no particles.
		light.range = Fireflies*10+10;
        light.intensity = Fireflies*0.1f+0.7f;
		particleEmitter.minEmission = Fireflies*20;
		particleEmitter.maxEmission = Fireflies*20;
		
		// Textures is indexed by the count, so it needs an entry for every count from 0 to
		// MaxFireflies; a null entry leaves the current textures as they are.
		if(Textures[Fireflies]!=null)
		{
			MeshRenderer[] list= gameObject.GetComponentsInChildren<MeshRenderer>();
			foreach(MeshRenderer mr in list)
			{
				// Glow and Intro renderers keep their own textures.
				if(mr.tag.Equals("Glow") || mr.tag.Equals("Intro"))
				{
					continue;
				}
				else
				{
					mr.material.mainTexture = Textures[Fireflies];
				}
			}
		}
	}
	
	public void OnTriggerEnter(Collider other)
    {
		// Trees are linked through their TreeHandler, while swarms and players are linked through
		// FireFliesHandler.
		if(other.tag.Equals("Tree")) 
		{
			curObj = other.gameObject;
			handler = curObj.GetComponent<TreeHandler>();
		}
		if(other.tag.Equals("Swarm")) 
		{
			curObj = other.gameObject;
			handler = curObj.GetComponent<FireFliesHandler>();
		}
		if(other.tag.Equals("Player")) 
		{
			curObj = other.gameObject;
			handler = curObj.GetComponent<FireFliesHandler>();	
		}	
	}
	
	
	public void OnTriggerExit(Collider other)
    {
		// Leaving any object of these three kinds clears the link, even when that object is not
		// the one stored in curObj.
		if(other.tag.Equals("Tree") || other.tag.Equals("Swarm")  ||other.tag.Equals("Player")) 
		{
			curObj = null;
			handler = null;
		}
	}
	
	public void Die()
	{
		// The material and its tint are captured once here, so Update fades from the colour the
		// object had when dying began.
		mat = gameObject.GetComponentInChildren<MeshRenderer>().material;
		oldColor = mat.GetColor("_TintColor");
			
		
		dying = true;
	}
	
	public void PlayFireflyAdded()
	{
		
	}
	
	public void PlayFireflyRemoved()
	{
		
	}
	
	public void MakeInvisible()
	{
		// Intro-tagged renderers keep their state while everything else hides; MakeVisible later
		// re-enables every child renderer, Intro ones included.
		GetComponent<ParticleRenderer>().enabled = false;
		GetComponent<Light>().enabled = false;
		MeshRenderer[] list= gameObject.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer mr in list)
		{
			if(mr.tag.Equals("Intro"))
			{
				continue;
			}
			else
			{
				mr.enabled = false;
			}
		}
	}
	
	public void MakeVisible()
	{
		GetComponent<ParticleRenderer>().enabled = true;
		GetComponent<Light>().enabled = true;
		MeshRenderer[] list= gameObject.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer mr in list)
		{
			mr.enabled = true;
		}
	}
}
