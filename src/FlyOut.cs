/*
 * Plays the level-ending cutscene and then moves on. StartFlyOut records the object's position and
 * the door rotations, hides and locks the player and shows this object. It also moves the camera
 * to IntroCamPos and removes the victory overlay. Update then moves the object to
 * PlayerTargetPosition and swings the doors to the marker rotations over aniTime seconds. Half a
 * second of black screen follows, and then the level is marked completed and the next one loads.
 */
using UnityEngine;


public class FlyOut : MonoBehaviour {
	
	public Transform PlayerTargetPosition;
	
	public bool animate;
	
	private  Vector3 targetPos;
	private  Vector3 oldpos;
	private float aniTime=5;
	private float time;
	
	private Transform wing1;
	private Transform wing2;
	
	private Vector3 mainCamPos;
	
	private Quaternion doorPos1;
	private Quaternion doorPos2;
	
	private Quaternion doorPosTarget1;
	private Quaternion doorPosTarget2;
	
	private GUILib.Box blackscreen;
	private bool added =false;
	// Use this for initialization
	void Start () {
		
		
	}
	
	// Update is called once per frame
	void Update () {
		if(animate)
	    {
			time+=Time.deltaTime;
			
			if(time<aniTime)
			{
				// With aniTime 5, t runs from 0 to 1 over five seconds, ending at
				// PlayerTargetPosition with the doors at the marker rotations.
				transform.position = Vector3.Lerp(oldpos,targetPos,time/aniTime);
				wing1.rotation = Quaternion.Lerp(doorPos1,doorPosTarget1,time/aniTime);
				wing2.rotation = Quaternion.Lerp(doorPos2,doorPosTarget2,time/aniTime);
			}
			else if(time<aniTime+0.5f)
			{
				// With aniTime 5 this window covers 5 to 5.5 seconds, and the added flag stops a
				// new black screen overlay from being pushed every frame.
				if(!added)
				{
					GUILib.OverlayManager.Instance.AddOverlay(new BlackScreenLayer());
				}
				added = true;
			}
			else
			{
				// Cleared first so later frames never run the level change again.
				animate =false;
				
				goToNextLevel(null);
			}
		}
		
	}
	
	
	
	public void StartFlyOut()
	{

		targetPos = PlayerTargetPosition.transform.position;
		oldpos = transform.position;
		
		wing1 = GameObject.Find("doorwing1").transform;
		wing2 = GameObject.Find("doorwing2").transform;
		
		// The doors' current rotations become the swing start, the opposite of FlyIn.
		doorPos1 = wing1.rotation;
		doorPos2 = wing2.rotation;
		
		doorPosTarget1 = GameObject.Find("DoorTargetPosition1").transform.rotation;
		doorPosTarget2 = GameObject.Find("DoorTargetPosition2").transform.rotation;
		
		animate = true;
		
		try
		{
			GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<FireFliesHandler>().MakeInvisible();
			GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControl>().lockAll();
		}
		catch
		{}
		
		// The tutorial player components get their own block, so whichever kind is absent throws
		// and is ignored without skipping the other.
		try
		{
			GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<FireFliesHandlerTutorial>().MakeInvisible();
			GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControlTutorial>().lockAll();
		}
		catch
		{}
		
		makePlayerVisible();
		
		Camera.main.GetComponent<SmoothFollow>().enabled=false;
		
		Transform camPos = GameObject.Find("IntroCamPos").transform;
		Camera.main.transform.position = camPos.position;
		Camera.main.transform.rotation = camPos.rotation;
		
		// The loop stops at the first overlay named OverlayVictory, right after the collection it
		// walks has been changed.
		foreach(GUILib.AOverlay ao in GUILib.OverlayManager.Instance.Overlays)
		{
			if(ao.Name.Equals("OverlayVictory"))
			{
				GUILib.OverlayManager.Instance.RemoveOverlay(ao);
				break;
			}
		}
		
	}
	
	private void makePlayerVisible()
	{
		GetComponent<ParticleRenderer>().enabled = true;
		GetComponent<Light>().enabled = true;
		GameObject[] introObjects = GameObject.FindGameObjectsWithTag("Intro");
		foreach(GameObject go in introObjects)
		{
			go.GetComponent<MeshRenderer>().enabled =true;
		}
	}
	
	private void makePlayerInVisible()
	{
		GetComponent<ParticleRenderer>().enabled = false;
		GetComponent<Light>().enabled = false;
		GameObject[] introObjects = GameObject.FindGameObjectsWithTag("Intro");
		foreach(GameObject go in introObjects)
		{
			go.GetComponent<MeshRenderer>().enabled =false;
		}
	}
	
	private void goToNextLevel(GUILib.IElement src)
	{
		// Completion is recorded under the current scene name before loading, so LoadNextLevel
		// finds the predecessor completed when it checks access.
		LevelManager.LevelCompleted(Application.loadedLevelName);
        LevelManager.LoadNextLevel();
	}
}
