/*
 * Runs the tutorial as a state machine: each state waits for a player action, a tree count or a
 * timer, then calls GoNext on the TutorialLayer and switches state. Along the way it unlocks
 * camera, transfer and movement step by step, blinks the mini map, stages a monster attack with a
 * flying camera and letterbox overlay, shows Tree 1 regenerating from a fixed camera, and ends by
 * clearing overlays and calling LightVictory.
 */
using UnityEngine;

public class TutorialScript : MonoBehaviour {
	
	public Transform fiend;
	
	private states state;
	/// <summary>
	/// Latched once each axis is used, so the two need not be pressed together.
	/// </summary>
	private bool horizontal;
	private bool vertical;
	private float time;
	private Vector3 cameraTargetPosition;
	private Quaternion cameraTargetRotation;
	private MiniMapLayer miniMap;
	private TutorialLayer layer;
	private LetterBoxLayer letterBoxLayer;
	private bool hasGenerated;
	/// <summary>
	/// Summed rotation input per direction; the left sum grows negative.
	/// </summary>
	private float rightRotatedDistance;
	private float leftRotatedDistance;
	
	// Use this for initialization
	void Start () {
		state = states.ANIMATION;
		time = 0f;
		GameObject[] monsters = GameObject.FindGameObjectsWithTag("Monster");
		// Needs at least three "Monster"-tagged objects; they wait, projectors off, until attack
		// starts them.
		monsters[0].GetComponent<MonsterScript>().Stop();
		monsters[0].GetComponentInChildren<Projector>().enabled = false;
		monsters[1].GetComponent<MonsterScript>().Stop();
		monsters[1].GetComponentInChildren<Projector>().enabled = false;
		monsters[2].GetComponent<MonsterScript>().Stop();
		monsters[2].GetComponentInChildren<Projector>().enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		switch (state) {
		case states.ANIMATION:
			time += Time.deltaTime;
			if (time >= 5f) {
				time = 0f;
				state = states.WASD;
			}
			break;
		case states.WASD:
			GetComponent<PlayerControlTutorial>().CameraLocked = true;
			// Mini map and layer are fetched or created once, on first entry here.
			if (miniMap == null) {
				miniMap = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GameLoop>().MiniMap;
				miniMap.Visible = false;
			}
			if (layer == null) {
				layer = new TutorialLayer();
				GUILib.OverlayManager.Instance.AddOverlay(layer);
			}
			if (Input.GetAxis("Vertical") != 0) vertical = true;
			if (Input.GetAxis("Horizontal") != 0) horizontal = true;
			if (horizontal && vertical) {
				state = states.Cam;
				layer.GoNext();
			}
			break;
		case states.Cam:
			PlayerControlTutorial control = GetComponent<PlayerControlTutorial>();
			control.CameraLocked = false;
			float rot = Input.GetAxis("X");
			if (rot > 0) rightRotatedDistance+=rot;
			if (rot < 0) leftRotatedDistance+=rot;
			// More than 5 total each way, e.g. six frames of full input to each side.
			if (rightRotatedDistance > 5 && leftRotatedDistance < -5) {
				state = states.move;
				control.TransferLocked = false;
				layer.GoNext();
			}
			break;
		case states.move:
			if (GetComponent<FireFliesHandlerTutorial>().IsAtTree2) {
				state = states.collect;
				layer.GoNext();
			}
			break;
		case states.collect:
			// Exactly 2, so overshooting stalls this step until the count returns to 2.
			if (GameObject.Find("Tree 2").GetComponent<TreeHandler>().Fireflies == 2) {
				layer.GoNext();
				state = states.mini;
				time = 0f;
			}
			break;
		case states.mini:
			if (time <= 5f) {
				// Visible in the first, third and fifth second, hidden between; time then stops,
				// leaving it visible.
				if (time < 1f || (time > 2 && time < 3) || time > 4) {
					miniMap.Visible = true;
				} else {
					miniMap.Visible = false;
				}
				time += Time.deltaTime;
			}
			if (GetComponent<FireFliesHandlerTutorial>().IsAtTree1) {
				layer.GoNext();
				state = states.release;
				time = 0f;
				miniMap.Visible = true;
			}
			break;
		case states.release:
			// time grows only while Tree 1 holds exactly 3, so that count must last a second;
			// return skips the rest of Update.
			if (GameObject.Find("Tree 1").GetComponent<TreeHandler>().Fireflies == 3) {
				time += Time.deltaTime;
				if (time < 1f) return;
				layer.GoNext();
				state = states.attack;
				attack();
				time = 0f;
			}
			break;
		case states.attack:
			time += Time.deltaTime;
			Camera attackCamera = GameObject.FindGameObjectWithTag("Attack Camera").GetComponent<Camera>();
			PlayerControlTutorial player = GetComponent<PlayerControlTutorial>();
			// Rotation finishes in half a second and position in one, flying from the player's
			// pose to the pose saved by attack().
			if (time < 1f) {
				// this will have to suffice for Slerp coolness
				if (time < 0.5f) attackCamera.transform.rotation = Quaternion.Lerp(player.transform.rotation, cameraTargetRotation, time*2);
				attackCamera.transform.position = Vector3.Lerp(player.transform.position, cameraTargetPosition, time);
			}
			// Needs "Fiend 3" destroyed and at least 2 seconds elapsed.
			if (time >= 1f && GameObject.Find("Fiend 3") == null) {
				if (time < 2f) return;
				layer.GoNext();
				attackCamera.enabled = false;
				GameObject pos = GameObject.Find("CameraTreeRegenerationPosition");
				Camera.main.transform.position = pos.transform.position;
				Camera.main.transform.rotation = pos.transform.rotation;
				Camera.main.GetComponent<SmoothFollow>().enabled = false;
				state = states.generate;
				time = 0f;
			}
			break;
		case states.generate:
			time += Time.deltaTime;
			// One firefly is added once, a second in; control returns after six seconds.
			if (time > 1f && !hasGenerated) { // After this amount of seconds it will generate
				GameObject.Find("Tree 1").GetComponent<TreeHandler>().AddFirefly();
				hasGenerated = true;
			}
			if (time > 6f) {
				Camera.main.GetComponent<SmoothFollow>().enabled = true;
				miniMap.Visible = true;
				GUILib.OverlayManager.Instance.RemoveOverlay(letterBoxLayer);
				state = states.counter;
				layer.GoNext();
				time = 0f;
				PlayerControlTutorial p = GetComponent<PlayerControlTutorial>();
				p.CameraLocked = false;
				p.MovementLocked = false;
			}
			break;
		case states.counter:
			// Tree 2 must hold a firefly for a total second.
			if (GameObject.Find("Tree 2").GetComponent<TreeHandler>().Fireflies >= 1) {
				time += Time.deltaTime;
				if (time < 1f) return;
				Debug.Log("WIN state");
				state = states.win;
			}
			break;
		case states.win:
			// Switching to nothing first makes this branch run once; overlays go from the front
			// until none remain.
			state = states.nothing;
			while (GUILib.OverlayManager.Instance.Overlays.Count > 0) {
				GUILib.OverlayManager.Instance.RemoveOverlay(GUILib.OverlayManager.Instance.Overlays[0]);
			}
			Camera.main.GetComponent<GameLoop>().LightVictory();
			break;
		}
	}
	
	private void attack() {
		GameObject[] monsters = GameObject.FindGameObjectsWithTag("Monster");
		foreach (GameObject monster in monsters) {
			monster.GetComponentInChildren<MeshRenderer>().enabled = true;
			monster.GetComponentInChildren<Projector>().enabled = true;
			monster.GetComponent<MonsterScript>().Go();
		}
		PlayerControlTutorial control = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControlTutorial>();
		control.MovementLocked = true;
		control.CameraLocked = true;
		Camera attackCamera = GameObject.FindGameObjectWithTag("Attack Camera").GetComponent<Camera>();
		// The scene pose becomes the flight target, then the camera jumps to the player so
		// Update's flight starts there.
		cameraTargetPosition = attackCamera.transform.position;
		cameraTargetRotation = attackCamera.transform.rotation;
		attackCamera.enabled = true;
		attackCamera.transform.position = control.transform.position;
		attackCamera.transform.rotation = control.transform.rotation;
		miniMap.Visible = false;
		// Kept so the generate state can remove it.
		letterBoxLayer = new LetterBoxLayer();
		GUILib.OverlayManager.Instance.AddOverlay(letterBoxLayer);
	}
	
	enum states {
		ANIMATION,
		WASD,
		Cam,
		collect,
		mini,
		move,
		release,
		back,
		attack,
		generate,
		counter,
		win,
		nothing
	}
}
