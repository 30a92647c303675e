/*
 * Plays the level-opening cutscene for the intro object. StartFlyIn snaps the object, turned
 * around, to PlayerTargetPosition and swings the door wings to the marker rotations. It also hides
 * and locks the player, hides the minimap and shows the level name. Update then moves the object
 * back to where it started and the doors back to their scene rotations over aniTime seconds. At
 * the end it turns the object back, hides it and restores camera follow, the player and the
 * minimap. GameLoop.Start calls StartFlyIn after building the minimap, which this reads.
 */
using UnityEngine;

public class FlyIn : MonoBehaviour {
	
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
	
	private MiniMapLayer miniMap;
	
	private LevelNameLayer nameLayer;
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
				// With aniTime 5, after 2.5 seconds t is 0.5 and the object is halfway. targetPos
				// is the lerp start and oldpos its end, so the motion runs from
				// PlayerTargetPosition back to the object's original spot.
				transform.position = Vector3.Lerp(targetPos,oldpos,time/aniTime);
				wing1.rotation = Quaternion.Lerp(doorPos1,doorPosTarget1,time/aniTime);
				wing2.rotation = Quaternion.Lerp(doorPos2,doorPosTarget2,time/aniTime);
			}
			else
			{
				animate =false;
				transform.Rotate(transform.up,180);
				makePlayerInVisible();
				Camera.main.GetComponent<SmoothFollow>().enabled=true;
				// A missing player or component throws here; the empty catch lets the cutscene
				// still restore the minimap and remove the name overlay.
				try
				{
					GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<FireFliesHandler>().MakeVisible();
					GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControl>().unLockAll();
				}
				catch
				{}
				GUILib.OverlayManager.Instance.RemoveOverlay(nameLayer);
				miniMap.Visible=true;
			}
		}
		
	}
	
	
	
	public void StartFlyIn()
	{
		
		// The minimap is looked up once and hidden for the duration of the cutscene.
		if(miniMap ==null)
		{
			miniMap = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GameLoop>().MiniMap;
			miniMap.Visible=false;
		}
		
		
		targetPos = PlayerTargetPosition.transform.position;
		oldpos = transform.position;
		
		wing1 = GameObject.Find("doorwing1").transform;
		wing2 = GameObject.Find("doorwing2").transform;
		
		doorPos1 = GameObject.Find("DoorTargetPosition1").transform.rotation;
		doorPos2 = GameObject.Find("DoorTargetPosition2").transform.rotation;
		
		// The doors' scene rotations become the end of the swing and the marker rotations its
		// start, which is the reverse of FlyOut.
		doorPosTarget1 = wing1.rotation;
		doorPosTarget2 = wing2.rotation;
		
		wing1.rotation = doorPos1;
		wing2.rotation = doorPos2;
		
		transform.Rotate(transform.up,180);
		
		transform.position =targetPos;
		
		nameLayer = new LevelNameLayer();
		GUILib.OverlayManager.Instance.AddOverlay(nameLayer);
		// The regular and tutorial player components are tried in separate blocks, so a throw from
		// the kind that is absent is swallowed without skipping the other.
		try
		{
			GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<FireFliesHandler>().MakeInvisible();
			GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControl>().lockAll();
		}
		catch
		{}
		
		try
		{
			GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<FireFliesHandlerTutorial>().MakeInvisible();
			GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControlTutorial>().lockAll();
		}
		catch
		{}
		makePlayerVisible();
		
		animate = true;
		// Camera follow is switched off so the fixed IntroCamPos view holds until Update turns it
		// back on.
		Camera.main.GetComponent<SmoothFollow>().enabled=false;
		
		Transform camPos = GameObject.Find("IntroCamPos").transform;
		Camera.main.transform.position = camPos.position;
		Camera.main.transform.rotation = camPos.rotation;
		
		
	}
	
	private void makePlayerVisible()
	{
		GetComponent<ParticleRenderer>().enabled = true;
		GetComponent<Light>().enabled = true;
		// Every Intro-tagged object in the scene needs a MeshRenderer, or this loop throws.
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
}
