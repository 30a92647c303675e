/*
 * Replaces the base Start and Update: movement is clamped to the mini map bounds after each move,
 * and transfers go to FireFliesHandlerTutorial instead of FireFliesHandler.
 */
using UnityEngine;

public class PlayerControlTutorial : PlayerControl {
	
	private FireFliesHandlerTutorial tutHandler;
	
	new void Start() {
		tutHandler = GetComponent<FireFliesHandlerTutorial>();
		gameLoop = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GameLoop>();
	}
	
	new void Update() {
		if (!MovementLocked) {
			updateMovement();
			checkMinimap();
		}
		if (!CameraLocked) updateRotation();
		if (!TransferLocked) {
			if(Input.GetAxis("Fire1") == 1 && Time.time - lastClickedLeft > 1/TransferSpeed) {
				lastClickedLeft = Time.time;
				tutHandler.RemoveFirefly();
			}
			
			if (Input.GetAxis("Fire2") == 1 && Time.time - lastClickedRight > 1/TransferSpeed) {
				lastClickedRight = Time.time;
				tutHandler.AddFirefly();
			}
		}
	}
}
