/*
 * A continuous beam weapon. While fire is held during a started, unpaused round, it raycasts from
 * the screen centre every frame, counts time spent on and off targets, and writes the totals to
 * GameManager as scores.
 */
using UnityEngine;

public class LightningGun : MonoBehaviour
{
  
	
	public LineRenderer laser;
	public GameObject impact;
	public AudioSource sound;
	/// <summary>
	/// Both timers grow by deltaTime times 10, so one second on a target adds 10 points.
	/// </summary>
	float onTargetTimer;
	float missTargetTimer;
	float points;
    
	void Awake () {
		sound.volume = 0;
	}

	/// <summary>
	/// Passing val sets enabled to val, and the counters are cleared either way.
	/// </summary>
	public void Deactivate(bool val)
	{
		enabled = val;
		laser.gameObject.SetActive(false);
		onTargetTimer = 0;
		missTargetTimer = 0;
		points = 0;
	}
	
	public void Reset()
	{
		onTargetTimer = 0;
		missTargetTimer = 0;
		points = 0;
		laser.gameObject.SetActive (false);
	}
	
	void Update () {
	    
		if (GameManager.getInstance.Pause || !GameManager.getInstance.gameStarted)
		{
			laser.gameObject.SetActive(false);
			sound.volume = 0;
			return;
			
			
		}
		
		// The laser's visibility follows mouse button 0 only.
		if (Input.GetMouseButton(0))
		{
			laser.gameObject.SetActive(true);
		}
		else
		{
			laser.gameObject.SetActive(false);
		}
	
		if (Input.GetMouseButton(0) && !OptionsManager.getInstance.gamepadActive)
		{         		
			Beam();
			if (OptionsManager.getInstance.lightningGunSound)
			{
				sound.volume = OptionsManager.getInstance.soundVolume;
			}
		}
		else if (GamepadInput.getInstance.FireButtonPressed() && OptionsManager.getInstance.gamepadActive)
		{
			Beam ();
			if (OptionsManager.getInstance.lightningGunSound)
			{
				sound.volume = OptionsManager.getInstance.soundVolume;
			}
		}
		else
		{             
			sound.volume = 0;
		}
		if (OptionsManager.getInstance.weaponVisibility)
		{
			laser.transform.localPosition = new Vector3(3f, -2f, 12.79f);
		} else {
			laser.transform.localPosition = new Vector3(3f, -2f, 0f);
		}
		
	}

	/// <summary>
	/// Hits tagged "Obstacle" and rays that reach nothing within 1000 units count as misses. Hits
	/// with other tags only move the impact marker. For example, on 5.5 and miss 4.8 give positive
	/// 5, negative 4 and totalShots (int)10.3 = 10.
	/// </summary>
	private void Beam()
	{
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2));
		if (Physics.Raycast(ray, out hit, 1000))
		{
            switch (hit.collider.tag)
			{
			    case "Obstacle":
				missTargetTimer += Time.deltaTime * 10;
				break;
			    case "Target":
				onTargetTimer += Time.deltaTime * 10;
				break;
			}
			impact.transform.position = hit.point;
		}
		else
		{
			missTargetTimer += Time.deltaTime * 10;
		}
		GameManager.getInstance.positiveScore = (int)onTargetTimer;
		GameManager.getInstance.negativeScore = (int)missTargetTimer;
		GameManager.getInstance.totalShots = (int)(onTargetTimer + missTargetTimer);	
	}
}
