using UnityEngine;

public class FaceCamera : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// Turns the local +Z axis toward the camera tagged MainCamera every frame.
		transform.LookAt(Camera.main.transform);
	}
}
