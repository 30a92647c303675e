using UnityEngine;
using GUILib;

public class CreditsScript : MonoBehaviour {
	/// <summary>
	/// Sized for Card0 to Card7. Textures needs at least eight entries, and the scene needs each
	/// Card, Story text, BackgroundCard and HoverCard found by exact name.
	/// </summary>
	private GameObject[] cards = new GameObject[8]; 		// to hold each card object.
	public Texture[] Textures;												// to hold texture of each card as defined in Unity window.
	public float animationTime = 1f;										// animation time in seconds.
	private Vector3[] positions = new Vector3[8];			// initial positions of each card.
	private Quaternion[] rotations = new Quaternion[8];		// initial rotation of the cards.
	private GameObject cardFarAway;
	private GameObject cardNear;
	private Vector3 posFarAway;
	private Vector3 posNear;
	private Quaternion rotFarAway;
	private Quaternion rotNear;
	
	//animation variable
	private bool play;
	private float time;
	private int card;
	private float lastNext;
	
	// Use this for initialization
	void Start () {
		//initializing {2/HoverCard, BackgroundCard}.
		cardFarAway = GameObject.Find("BackgroundCard");
		cardNear = GameObject.Find("HoverCard");
		// HoverCard and BackgroundCard only supply waypoint poses; HoverCard stays hidden.
		cardNear.GetComponent<MeshRenderer>().enabled = false;
		posFarAway = cardFarAway.transform.position;
		posNear = cardNear.transform.position;
		rotFarAway = cardFarAway.transform.rotation;
		rotNear = cardNear.transform.rotation;
		
		//assign the cards[] array with {8 card} objects.
		//setting credit-specific variables.
		for( int i = 0;i<cards.Length;i++) {
			cards[i] = GameObject.Find("Card"+i);
			positions[i] = cards[i].transform.position;
			rotations[i] = cards[i].transform.rotation;
			
			// Only card 0 gets the "Credits.WIN" style text.
			cards[i].GetComponent<MeshRenderer>().material.mainTexture = Textures[i];
			if (i == 0)
			{
				cards[i].GetComponentInChildren<TextMesh>().text = StyleParser.Instance.GetStyle("Credits.WIN").Text;
			}
			else
			{
				cards[i].GetComponentInChildren<TextMesh>().text = string.Empty;
			}
			cards[i].GetComponent<MeshRenderer>().enabled = false;
			GameObject.Find("Story text"+i).GetComponent<MeshRenderer>().enabled = false;
			
		}
		
		// initialising the animation variables.
		time = 0;
		play = true;
		card = 0;
		lastNext = 0;
	}
	
	// Update is called once per frame
	void Update () {
		time += Time.deltaTime;
		lastNext += Time.deltaTime;
		// The extra 0.1 s gives frames where time/animationTime exceeds 1. Lerp clamps this, so
		// cards land exactly on their target pose before play stops.
		if(time>animationTime+0.1)
			play=false;
		
		if(card > 0 && play && time<animationTime+0.1) {
			// The previous card flies from the hover pose back to its original place.
			GameObject previousCard = cards[card-1];
			previousCard.transform.position=Vector3.Lerp(posNear,positions[card-1], time/animationTime);
			previousCard.transform.rotation=Quaternion.Lerp(rotNear, rotations[card-1], time/animationTime);
		}
		
		if(card < cards.Length && play && time<animationTime+0.1) {
			// The current card flies from the background pose to the hover pose and is shown.
			GameObject currentCard = cards[card];
			currentCard.transform.position=Vector3.Lerp(posFarAway,posNear, time/animationTime);
			currentCard.transform.rotation=Quaternion.Lerp(rotFarAway, rotNear, time/animationTime);
			currentCard.GetComponent<MeshRenderer>().enabled=true;
			GameObject.Find("Story text"+card).GetComponent<MeshRenderer>().enabled=true;
		}
		
		// Advances every 4 s; with animationTime 1, each card moves for 1 s and then holds for
		// about 3 s.
		if(lastNext>4f && card < Textures.Length) {
			play = true;
			time = 0;
			card++;
			lastNext = 0;
		}
		
		// Fires once card 7 has finished returning.
		if(card == cards.Length && time > animationTime) {
			Application.LoadLevel("Start");
			LevelManager.LevelCompleted(Application.loadedLevelName);
		}
	}
}
