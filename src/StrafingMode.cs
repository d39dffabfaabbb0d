/*
 * Strafes one target left and right, alternating a fixed pause with moves of random length. Timer
 * flips isMoving each time the timer runs out. While moving, MoveTargetX turns the target toward
 * this object and steps it along its right axis. Start records the starting point, and both
 * StartMode and StopMode put the target back there.
 */
using UnityEngine;

public class StrafingMode : MonoBehaviour {
	public float pauseTime = 0.2f;
	public float minMoveTime = 0.4f;
	public float maxMoveTime = 0.8f;
	public float xSpeed;
	public Transform target;
	public PlayerCameraLook playerCamera;
	
	private float timer;
	private bool isMoving;
	private int dirX;
	private bool modeStarted;
	private Vector3 targetStartPoint;
	
	void Start() {
		GameManager.getInstance.weaponsManager.Initialize(new int[] { 2 }, 0);
		targetStartPoint = target.transform.position;
	}
	
	public void StartMode() {
		target.gameObject.SetActive(true);
		modeStarted = true;
		isMoving = true;
		target.position = targetStartPoint;
	}

	public void StopMode() {
		target.gameObject.SetActive(true);
		modeStarted = false;
		isMoving = false;
		target.position = targetStartPoint;
	}

	private void BreakMode() {
		StopMode();
		GameManager.getInstance.StopMode();
	}
	
	void Update() {
		if (!modeStarted) {
			return;
		}
		
		MoveTargetX();
		Timer();
	}
	
	void MoveTargetX() {
		if (isMoving) {
			target.LookAt(transform);

			if (GameManager.getInstance.difficulty != 3) {
				// Speed adds 1 per difficulty step; with xSpeed 5 at difficulty 2 the target moves
				// 7 units per second.
				target.position += target.transform.right * (xSpeed + GameManager.getInstance.difficulty) * Time.deltaTime * dirX;
			} else {
				target.position += target.transform.right * GameManager.getInstance.customParams[1] * Time.deltaTime * dirX;
			}
		}
	}
	
	void Timer() {
		if(timer < Time.time) {
			if(isMoving) {
				timer = Time.time + pauseTime;
			} else {
				timer = Time.time + Random.Range(minMoveTime, maxMoveTime);
				// rand runs from 1 to 100, so values above 30 make up 70%: most moves reverse the
				// previous direction.
				int rand = Random.Range(1, 101);

				// dirX starts at 0, so the first move picks -1 or 1 before any reversal.
				if (dirX == 0) {
					dirX = Random.Range(0, 2) * 2 - 1;
				}

				if (rand > 30) {
					dirX *= -1;
				}
			}
			
			isMoving = !isMoving;
		}
	}
}
