/*
 * Plays a five-card story: card 0 flies in at once, and each key press at least 2 seconds after
 * the last moves the next card from the background card's pose to the hover card's pose while the
 * previous card returns to its own resting pose; "tutorial" loads once the last card is back.
 */
using UnityEngine;

public class StoryScript : MonoBehaviour {
	public Texture[] Textures;
	public float animationTime = 1;
	
	/// <summary>
	/// Filled from "Card0".."Card4", each paired with a "Story text" object of the same index;
	/// Textures needs five entries.
	/// </summary>
	private GameObject[] cards = new GameObject[5];
	private Vector3[] positions = new Vector3[5];
	private Quaternion[] rotations = new Quaternion[5];
	private GameObject cardFarAway;
	private GameObject cardNear;
	private Vector3 posFarAway;
	private Vector3 posNear;
	private Quaternion rotFarAway;
	private Quaternion rotNear;
	private bool play;
	private float time;
	private int card;
	private float lastNext;

	void Start () {
		cardFarAway = GameObject.Find("BackgroundCard");
		cardNear = GameObject.Find("HoverCard");
		
		cardNear.GetComponent<MeshRenderer>().enabled = false;
		
		posFarAway = cardFarAway.transform.position;
		posNear = cardNear.transform.position;
		
		rotFarAway = cardFarAway.transform.rotation;
		rotNear = cardNear.transform.rotation;
		
		// Each card's scene pose becomes its resting place; card and text stay hidden until their
		// turn.
		for (int i = 0; i < cards.Length; i++) {
			cards[i] = GameObject.Find("Card" + i);
			positions[i] = cards[i].transform.position;
			rotations[i] = cards[i].transform.rotation;
			cards[i].GetComponent<MeshRenderer>().material.mainTexture = Textures[i];
			cards[i].GetComponentInChildren<TextMesh>().text = GUILib.StyleParser.Instance.GetStyle("Story.CARD" + i).Text;
			cards[i].GetComponent<MeshRenderer>().enabled = false;
			
			GameObject.Find("Story text" + i).GetComponent<MeshRenderer>().enabled = false;
		}
		
		time = 0f;
		play = true;
		card = 0;
		lastNext = 0f;
	}
	
	void Update () {
		time += Time.deltaTime;
		lastNext += Time.deltaTime;
		
		// The 0.1 s margin lets the Lerp factor pass 1, so the last frame lands on the end pose.
		if (time > animationTime + 0.1) {
			play = false;
		}
		
		if (card > 0 && play && time < animationTime+0.1) {
			GameObject previousCard = cards[card-1];
			
			previousCard.transform.position = Vector3.Lerp(posNear, positions[card-1], time/animationTime);
			previousCard.transform.rotation = Quaternion.Lerp(rotNear, rotations[card-1], time/animationTime);
		}
		
		if (card < cards.Length && play && time < animationTime+0.1) {
			GameObject currentCard = cards[card];
			
			currentCard.transform.position = Vector3.Lerp(posFarAway, posNear, time/animationTime);
			currentCard.transform.rotation = Quaternion.Lerp(rotFarAway, rotNear, time/animationTime);
			currentCard.GetComponent<MeshRenderer>().enabled = true;
			GameObject.Find("Story text" + card).GetComponent<MeshRenderer>().enabled = true;
		}
		
		// Advancing to card 5 leaves only card 4's return animation running.
		if (Input.anyKey && lastNext > 2f && card < Textures.Length) { // Go to next
			play = true;
			time = 0f;
			card++;
			lastNext = 0f;
		}
		
		if (card == cards.Length && time > animationTime) {
			Application.LoadLevel("tutorial");
		}
	}
}
