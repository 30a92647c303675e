/*
 * Start-menu selector: other code sets Position, and Update clamps it to 1..3, applies it through
 * the oldPosition setter and glides this object to that height.
 */
using UnityEngine;
using System;

public class PlayerStartMenu : MonoBehaviour {

	public Texture2D Texture1;
	public Texture2D Texture2;
	public Texture2D Texture3;
	public float MenuPosition1Y;
	public float MenuPosition2Y;
	
	private int _oldPosition;
	
	Texture2D[] textures = new Texture2D[3];
	private float time;

	private Vector3 menuPosition1;
	private Vector3 menuPosition2;
	private Vector3 menuPosition3;
	
	public int Position = 1;
	
		/// <summary>
		/// Setting this retextures the "Tree"-tagged object with textures[Position-1] and gives the
		/// child handler 4-Position fireflies, so position 1 shows 3 and position 3 shows 1.
		/// </summary>
		private int oldPosition {
		get {
			return _oldPosition;
		}
		set {
			_oldPosition = value;
			GameObject.FindGameObjectWithTag("Tree").GetComponentInChildren<MeshRenderer>().material.mainTexture = textures[Position-1];
			
			// Updat fireflies
			FireFliesHandler handler = GetComponentInChildren<FireFliesHandler>();
			handler.Fireflies = 4-Position;
			handler.UpdateFireflies();
		}
	}
	
	void Start () {
		textures[0] = Texture1;
		textures[1] = Texture2;
		textures[2] = Texture3;
		
		Vector3 position = gameObject.transform.position;
		menuPosition1 = new Vector3(position.x, MenuPosition1Y, position.z);
		menuPosition2 = new Vector3(position.x, MenuPosition2Y, position.z);
		menuPosition3 = position;
		
		oldPosition = 1;
		position = menuPosition1;
		
		// Starting at 1 makes the first Lerp land on the target at once.
		time = 1f;
	}
	
	void Update () {
		time += Time.deltaTime;
		
		// Player did something
		if (Position != oldPosition) {
			Position = Math.Max(1, Math.Min(3, Position));
			oldPosition = Position;
			time = 0f;
		}

		// Update position
		gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, getTargetPosition(), time);
	}
	
	private Vector3 getTargetPosition() {
		switch (Position) {
			case 1  : return menuPosition1;
			case 2  : return menuPosition2;
			default : return menuPosition3;
		}
	}
}
