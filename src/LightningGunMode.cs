/*
 * Moves one target in alternating spans of motion and rest: it turns the target about its y axis
 * and shifts its world y. Timer flips isMoving whenever timer passes and picks new random
 * directions only when a move begins. MoveTargetX and MoveTargetY apply those directions only
 * while moving. StartMode resets the target's pose and the gun in weapon slot 1.
 */
using UnityEngine;

public class LightningGunMode : MonoBehaviour {

	public float pointsPerSecond;
	public float minMoveTime = 0.2f;
	public float maxMoveTime = 0.5f;
	public float xSpeed;
	public float ySpeed;
	public float yPosMin;
	public float yPosMax;
	public Transform target;
	public PlayerCameraLook playerCamera;

	public LightningGun gun;
	
	private float timer;
	private bool isMoving;
	private float dirX;
	private float dirY;
	private bool modeStarted;

	void Start() {
		GameManager.getInstance.weaponsManager.Initialize(new int[] { 1 }, 0);
	}

	public void StartMode() {
		// Difficulty 3 leaves xSpeed and ySpeed unchanged, because customParams drive the movement
		// there.
		switch (GameManager.getInstance.difficulty) {
		case 0: xSpeed = 6; ySpeed = 1; break;
		case 1: xSpeed = 7; ySpeed = 1.5f; break;
		case 2: xSpeed = 10; ySpeed = 2; break;
		}

		target.localPosition = Vector3.zero;
		target.localEulerAngles = new Vector3(0, -90, 0);
		target.gameObject.SetActive(true);
		isMoving = true;
		modeStarted = true;

		WeaponsManager.getInstance.weapons[1].GetComponent<LightningGun>().Reset();
	}

	public void StopMode() {
		modeStarted = false;
		WeaponsManager.getInstance.weapons[1].GetComponent<LightningGun>().Reset();
	}

	private void BreakMode() {
		StopMode();
		GameManager.getInstance.StopMode();
		WeaponsManager.getInstance.weapons[1].GetComponent<LightningGun>().Reset();
	}

	void Update() {
		if (!modeStarted) {
			return;
		}

		MoveTargetX();
		MoveTargetY();
		Timer();
	}

	void MoveTargetX() {
		if (isMoving) {
			if (GameManager.getInstance.difficulty != 3) {
				// Turn speed adds 10 per difficulty step on top of xSpeed; at difficulty 1 this is
				// 7 + 10 = 17 degrees per second, times dirX.
				target.localEulerAngles += new Vector3(0, (xSpeed + GameManager.getInstance.difficulty * 10) * Time.deltaTime * dirX, 0);
			} else {
				target.localEulerAngles += new Vector3(0, GameManager.getInstance.customParams[1] * Time.deltaTime * dirX, 0);
			}
		}
	}

	void MoveTargetY() {
		if (!isMoving) {
			return;
		}

		var pos = target.position;		

		if (GameManager.getInstance.difficulty != 3) {
			pos += new Vector3(0, (ySpeed + GameManager.getInstance.difficulty * 0.75f) * Time.deltaTime * dirY, 0);
		} else {
			pos += new Vector3(0, GameManager.getInstance.customParams[2] * Time.deltaTime * dirY, 0);
		}
		
		// Reaching either y bound clamps the position and moves timer into the past, so Timer ends
		// the current move later in the same frame.
		if (pos.y < yPosMin) {
			pos.y = yPosMin;
			timer = Time.time - 1f;
		}
		if (pos.y > yPosMax) {
			pos.y = yPosMax;
			timer = Time.time - 1f;
		}

		target.position = pos;
	}

	void Timer() {
		if (timer < Time.time) {
			if (isMoving) {
				// Ending a move sets timer to now, so the rest lasts only until the next frame,
				// when a new move is chosen.
				timer = Time.time;
			} else {
				timer = Time.time + Random.Range(minMoveTime, maxMoveTime);
				// Each direction is a random factor in [-1, 1], so both the speed and the sign
				// change with every move.
				dirX = Random.Range(-1f, 1f);
				dirY = Random.Range(-1f, 1f);
			}
			isMoving = !isMoving;
		}
	}
}
