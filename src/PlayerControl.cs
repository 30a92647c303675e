/*
 * Drives the player from input each frame: Update runs movement, rotation and firefly transfer,
 * each skipped while its lock flag is set, and lockAll/unLockAll flip all three locks together.
 * Movement goes through the required CharacterController, rotation reports the pose to the
 * GameLoop on the main camera, and transfers call the FireFliesHandler on the same object.
 */
using UnityEngine;
using GUILib;

[RequireComponent(typeof(CharacterController))]
public class PlayerControl : MonoBehaviour {
	
	public float ForwardSpeed = 5.0f;
	public float BackSpeed = 2.5f;
	public float RotateSpeed = 5.0f;
	public float TransferSpeed = 1f;
	
	public bool CameraLocked = false;
	public bool MovementLocked = false;
	public bool TransferLocked = false;
	
	protected FireFliesHandler handler;
	protected float lastClickedLeft = 0f;
	protected float lastClickedRight = 0f;
	protected GameLoop gameLoop;
	
	/// <summary>
	/// Captured in Awake and reapplied after every move, so the controller never changes the
	/// player's height.
	/// </summary>
	private float fixedY;
	
	void Awake() {
		handler = GetComponent<FireFliesHandler>();
		gameLoop = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GameLoop>();
		fixedY = transform.position.y;
	}
	
	void Update() {
		if (!MovementLocked) updateMovement();
		if (!CameraLocked) updateRotation();
		if (!TransferLocked) transferFireflies();
	}
	
	protected void updateMovement() {
		float verticalAxis = Input.GetAxisRaw("Vertical");
		float horizontalAxis = Input.GetAxisRaw("Horizontal");
		float speed;
		
		if (verticalAxis < 0) speed = BackSpeed;
		else speed = ForwardSpeed;
		
		// Raw axes are -1, 0 or 1, so a diagonal has length √2; dividing by it keeps overall
		// speed, e.g. 5 / 1.414 ≈ 3.54 per axis, 5 in total.
		if (verticalAxis != 0 && horizontalAxis != 0) {
			speed = speed / Mathf.Sqrt(verticalAxis * verticalAxis + horizontalAxis * horizontalAxis);
		}
		
		
		Vector3 movement = transform.TransformDirection(new Vector3(horizontalAxis, 0, verticalAxis));
		
		GetComponent<CharacterController>().Move(movement * speed * Time.deltaTime);
		transform.position = new Vector3(transform.position.x, fixedY, transform.position.z);
	}
	
	/// <summary>
	/// Clamps x to XMin..XMax and z to the game loop's YMin..YMax; does nothing without a mini map.
	/// </summary>
	protected void checkMinimap() {
		if (gameLoop.HasMiniMap) {
			float x = transform.position.x;
			float z = transform.position.z;
			if (transform.position.x > gameLoop.XMax) x = gameLoop.XMax;
			if (transform.position.x < gameLoop.XMin) x = gameLoop.XMin;
			if (transform.position.z > gameLoop.YMax) z = gameLoop.YMax;
			if (transform.position.z < gameLoop.YMin) z = gameLoop.YMin;
			transform.position = new Vector3(x, transform.position.y, z);
		}
	}
	
	protected void updateRotation() {
		// Axis times RotateSpeed times 90 gives degrees per second, e.g. full input at speed 5
		// turns 450° a second.
		transform.Rotate(Vector3.up * (Input.GetAxis("X") * RotateSpeed * Time.deltaTime * 90));
		if (gameLoop.HasMiniMap) gameLoop.PlayerPositionUpdated(transform.position, transform.rotation.eulerAngles.y);
	}
	
	protected void transferFireflies() {
		// Only a full press (axis exactly 1) counts, and each button waits 1/TransferSpeed seconds
		// since its own last use, e.g. one transfer a second at speed 1.
		if(Input.GetAxis("Fire1") == 1 && Time.time - lastClickedLeft > 1/TransferSpeed) {
			lastClickedLeft = Time.time;
			handler.RemoveFirefly();
		}
		
		if (Input.GetAxis("Fire2") == 1 && Time.time - lastClickedRight > 1/TransferSpeed) {
			lastClickedRight = Time.time;
			handler.AddFirefly();
		}
	}
	
	public void lockAll()
	{
		this.CameraLocked = true;
		this.MovementLocked = true;
		this.TransferLocked = true;
	}
	
	public void unLockAll()
	{
		this.CameraLocked = false;
		this.MovementLocked = false;
		this.TransferLocked = false;
	}
}
