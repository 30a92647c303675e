/*
 * Tracks one tree's fireflies and shadows and derives its state: fire while it has any firefly,
 * shadow with only shadows, neutral with neither. Each count change goes through UpdateTree, which
 * resyncs state, light, collider, particles and textures, lets a full shadow tree launch monsters,
 * and asks the GameLoop to check victory. Adding one kind first cancels one of the other, and
 * Update generates one of the tree's own kind every GenerateTime seconds while Generate is set.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TreeHandler : MonoBehaviour, IHandler {
	public enum states {
		neutral,
		shadow,
		fire
	};
	
	public int Fireflies;
	public int Shadows;
	public int MaxFireflies = 5;
	public int MaxShadows = 5;
	public int GenerateTime = 10;
	public GameObject ParticleSystem;
	public states state = states.neutral;
	public bool Generate;
	public bool victoryScript = true;
	
	public AudioClip TreePurified;
	public AudioClip TreeCorrupted;
	public AudioClip FireflyAdded;
	public AudioClip FireflyRemoved;
	public AudioClip TreeFight;
	
	public Texture NeutralTexture;
	public Texture NeutralNormals;
	public Texture[] LightTextures;
	public Texture LightNormals;
	public Texture[] DarkTextures;
	public Texture DarkNormals;
	
	public Light[] SurroundingLights;
	
	public GameObject fiend;
	
	private float lastGenerated;
	private PriorityQueue queue;
	private bool init = false;
	/// <summary>
	/// True once Start has run, meaning the queue has its tree list and the tree its first visual
	/// update.
	/// </summary>
	public bool Init { get { return init; } }
	
	/// <summary>
	/// Monsters heading here, counted through MonsterEnroute and MonsterDead; PriorityQueue
	/// subtracts it from Fireflies.
	/// </summary>
	public int Enroute;
	private GameLoop gameLoop;
	
	void Start () {
		gameLoop = Camera.main.GetComponent<GameLoop>();
		
		GameObject[] gameTrees = GameObject.FindGameObjectsWithTag("Tree");
		queue = GetComponent<PriorityQueue>();
		// Every "Tree"-tagged object, this one included; the queue skips itself when scoring.
		queue.Trees = gameTrees;
		
		UpdateTree();
		lastGenerated = Time.time;
		
		init = true;
	}
	
	void Update () {
		// Neutral trees generate nothing; renewState restarts this timer on every state change.
		if (Generate && Time.time - lastGenerated > GenerateTime) {
			if (state == states.shadow) {
				AddShadow();
			} else if (state == states.fire) {
				AddFirefly();
			}
			lastGenerated = Time.time;
		}
	}
	
	//Level Players
	
	public bool RemoveFirefly() {
		if (Fireflies > 0) {
			Fireflies--;
			UpdateTree();
			return true;
		}
		return false;
	}
	
	public bool CanRemoveFirefly() {
		return Fireflies > 0;
	}
	
	public bool AddFirefly() {
		// The cap applies even when the firefly only cancels a shadow; e.g. 0 fireflies and 3
		// shadows become 0 and 2.
		if (Fireflies < MaxFireflies) {
			if (Shadows > 0) {
				Shadows--;
				PlayTreeFight();
			} else {
				Fireflies++;
			}
			UpdateTree();
			
			return true;
		}
		return false;
	}
	
	//Shadow logic
	
	public bool RemoveShadow() {
		if (Shadows > 0) {
			Shadows--;
			UpdateTree();
			return true;
		}
		return false;
	}
	
	public bool AddShadow() {
		if (Shadows < MaxShadows) {
			if (Fireflies > 0) {
				Fireflies--;
				PlayTreeFight();
				renewState();
			} else {
				Shadows++;
				renewState();
			}
			UpdateTree();
				
			return true;
		}
		return false;
	}
	
	//Audio
	public void PlayTreeCorrupted()
	{
		
		if(TreeCorrupted != null)
		{
				this.audio.volume = 1f;
				this.audio.PlayOneShot(TreeCorrupted);
		}
	}
	
		public void PlayTreePurified()
	{
		
		if(TreePurified != null)
		{
				this.audio.volume = 0.5f;
				this.audio.PlayOneShot(TreePurified);
		}
	}
	
		public void PlayFireflyAdded()
	{
		
		if(FireflyAdded != null && Fireflies >1)
		{
				this.audio.volume = 0.5f;
				this.audio.PlayOneShot(FireflyAdded);
		}
	}
	
		public void PlayFireflyRemoved()
	{
		
		if(FireflyRemoved != null)
		{
				this.audio.volume = 0.5f;
				this.audio.PlayOneShot(FireflyRemoved);
		}
	}
	
	public void PlayTreeFight()
	{
		if(TreeFight != null)
		{
				this.audio.volume = 0.5f;
				this.audio.PlayOneShot(TreeFight);
		}
		
	}
	
	public void MonsterEnroute() {
		Enroute++;
	}
	
	public void MonsterDead() {
		Enroute--;
	}
	
	//Utility
	private void UpdateTree() {
		renewState();
		
		Light light = GetComponentInChildren<Light>();
		// Range 3 per firefly and collider radius 0.3 per firefly plus one, e.g. 0.3 with none,
		// 1.8 with five.
		light.range = Fireflies*3;
		
		SphereCollider collider = light.GetComponent<SphereCollider>();
		collider.radius = (Fireflies+1) * 0.3f;
		
		ParticleSystem.particleEmitter.minEmission = Fireflies*50;
		ParticleSystem.particleEmitter.maxEmission = Fireflies*50;
		
		Material material = GetComponentInChildren<MeshRenderer>().material;
		
		Texture texture;
		Texture normals;
		
		// renewState ran first, so fire implies Fireflies ≥ 1 and shadow implies Shadows ≥ 1;
		// LightTextures needs MaxFireflies entries and DarkTextures MaxShadows.
		switch(state) {
		default :
		case states.neutral :
			texture = NeutralTexture;
			normals = NeutralNormals;
			break;
		case states.fire :
			texture = LightTextures[Fireflies-1];
			normals = LightNormals;
			break;
		case states.shadow :
			texture = DarkTextures[Shadows-1];
			normals = DarkNormals;
			break;
		}
		material.SetTexture("_MainTex", texture);
		material.SetTexture("_BumpMap", normals);
		
		foreach (Light l in SurroundingLights) {
			if (state == states.fire) {
				l.range = 10;
			} else {
				l.range = 0;
			}
		}
		
		if (state == states.shadow) {
			decideAttack();
		}
		
		if (gameLoop != null && victoryScript) {
			gameLoop.CheckVictory();
		}
	}
	
	private void renewState() {
		states oldState = state;
		
		states newState = state;
		
		// Fireflies outrank shadows, so a tree with both counts as fire.
		if (Fireflies == 0 && Shadows == 0) {
			newState = states.neutral;
		} else if (Fireflies >= 1) {
			newState = states.fire;
		} else if (Shadows >= 1) {
			newState = states.shadow;
		}
		state = newState;
		
		if (oldState != newState) {
		
			if(newState == states.fire)
			{
				PlayTreePurified();
			}else if(newState == states.shadow)
			{
				PlayTreeCorrupted();
			}
		
			// A freshly taken tree waits a full GenerateTime before generating.
			lastGenerated = Time.time;
		}
	}
	
	private void updateMinimap() {
		gameLoop.UpdateMinimap();
	}
	
	private void decideAttack() {
		// Attacks only with full shadows; each spawn removes one, so at MaxShadows 5 three
		// monsters leave 2 and the nested UpdateTree calls don't attack again.
		if (queue != null && Shadows >= MaxShadows) {
			int attacks = 3;
			queue.UpdateQueue();
			GameObject head = queue.Head;
			if (head != null) {
				for (int i = 0; i < attacks; i++) {
					// Retargets when the head has no fireflies left beyond those already claimed.
					if (head.GetComponent<TreeHandler>().Fireflies-head.GetComponent<TreeHandler>().Enroute <= 0) {
						queue.UpdateQueue();
						head = queue.Head;
					}
					spawnMonster(head);
				}
			}
		}
	}
	
	private void spawnMonster(GameObject target) {
		GameObject fiendObject;
		Vector3 position = transform.position;
		position.y = 0f;
		// The integer Random.Range excludes its maximum, so offsets run from -3 to 2.
		position.x += UnityEngine.Random.Range(-3,3);
		position.z += UnityEngine.Random.Range(-3,3);
		fiendObject = Instantiate(fiend,position,transform.rotation) as GameObject;
		fiendObject.GetComponent<MonsterScript>().Creator = gameObject;
		fiendObject.GetComponent<MonsterScript>().Target = target;
		RemoveShadow();
	}
}   
