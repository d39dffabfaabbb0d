/*
 * Drives the in-game HUD, pause menu and sniper zoom. ShowPause and HidePause switch the pause
 * panel, ask GameManager to pause or resume, and show or hide the cursor. The Refresh methods
 * write timer, score and message text. SniperScope cycles the camera through three zoom states.
 * One instance is stored in a static field during Awake and reached through getInstance, which is
 * null until some GameUI has woken. FOV and crosshair settings are read from OptionsManager on
 * each call rather than cached, so the HUD follows the current options.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameUI : MonoBehaviour
{
    public void ShowPause()
    {
        pauseMenu.SetActive(true);
        // The options submenu is closed on both show and hide, so the pause menu always reopens on
        // its main panel.
        options.SetActive(false);
        GameManager.getInstance.PauseGame(true);
        Cursor.visible = true;
    }

    public void HidePause()
    {
        pauseMenu.SetActive(false);
        options.SetActive(false);
        GameManager.getInstance.PauseGame(false);
        Cursor.visible = false;
    }

//----------------------------------------------------------
	[Header ("Camera FOV parameters")]
	public float normalFov;
	public float muzzleFov;
	public float sniper1Fov;
	public float sniper2Fov;
	[Header ("Sniper scope")]
	public GameObject sniperScope;
	public Image sniperScopeBlur;
	public Material notBlurred;
	public Material blurred;




	public GameObject pauseMenu;
	public GameObject options;
	public Camera uiCamera;


	/// <summary>
	/// Zoom step: 0 is unzoomed, 1 the first zoom, 2 the second. SniperScope advances it and
	/// ResetSniperScope returns it to 0.
	/// </summary>
	int sniperScopeVal = 0;

    private static GameUI _instance;
    private GameUI() { }

    public static GameUI getInstance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
		// A second GameUI destroys its whole GameObject at once, so the first instance stays the
		// one getInstance returns.
		if (_instance != null) {
			DestroyImmediate (gameObject);
		} 
		else {
			_instance = this;
		}
    }
//-------------------------------------------------------
	[Header ("Top panel")]
    public Text timer;
    public Text positiveScore;
    public Text negativeScore;

	[Header ("Center zone")]
	public Text message;
	public Image targeter;
	public List<Sprite> crosshairSprites;


	public void ResetUI()
	{
		timer.text = "0";
        positiveScore.text = "0";
        negativeScore.text = "0";
		// The start prompt wording depends on whether a gamepad is active in the options.
		if(!OptionsManager.getInstance.gamepadActive)
			message.text = "PRESS R TO START";
		else
			message.text = "PRESS A BUTTON TO START";
		message.gameObject.SetActive (true);
		gameObject.SetActive (true);
		sniperScope.SetActive (false);
    }

    public void RefreshMessage(string val)
    {
        message.text = val;
    }

    public void RefreshPositiveScore(int val)
    {
        positiveScore.text = val.ToString();
    }

    public void RefreshNegativeScore(int val)
    {
        negativeScore.text = val.ToString();
    }

	public void RefreshTimer(int val)
	{
		timer.text = val.ToString();
	}

	public void MessageSetActiveTo(bool val)
	{
		message.gameObject.SetActive (val);
	}

	public void RefreshCrosshair()
	{
		print (OptionsManager.getInstance.crosshair);
		// An index that is negative or past the end of the list falls back to sprite 0, so the
		// list must hold at least one sprite.
		if (OptionsManager.getInstance.crosshair >= crosshairSprites.Count || OptionsManager.getInstance.crosshair < 0)
			targeter.sprite = crosshairSprites [0];
		else
			targeter.sprite = crosshairSprites [OptionsManager.getInstance.crosshair];

		// Width and height are both Screen.height / (50 − 40·scale). With a 1080 px screen, scale
		// 0 gives 21.6 px, 0.5 gives 36 px and 1 gives 108 px.
		targeter.rectTransform.sizeDelta = new Vector2 (Screen.height / (50f - 40f * OptionsManager.getInstance.crosshairScale), Screen.height / (50f - 40f * OptionsManager.getInstance.crosshairScale));
	}
//---------------------------------------------------Sniper
	public void SniperScope()
	{
		sniperScopeVal += 1;
		// The steps run 0 → 1 → 2 → 0, so a third press leaves the scope.
		if (sniperScopeVal > 2) {
			sniperScopeVal = 0;
		}
		switch (sniperScopeVal) {
	case 0:
			Camera.main.fieldOfView = OptionsManager.getInstance.fov;
		    sniperScope.SetActive (false);
			break;
		case 1:
			// The sniper fields act as zoom divisors on the option FOV. For example, a FOV of 90
			// with sniper1Fov 4 gives 22.5.
			Camera.main.fieldOfView = OptionsManager.getInstance.fov/sniper1Fov;
			// The blur flash plays only when first entering the scope, not when moving from step 1
			// to step 2.
			StartCoroutine (SniperScopeAnimation ());
			sniperScope.SetActive (true);
			break;
		case 2:
			Camera.main.fieldOfView = OptionsManager.getInstance.fov/sniper2Fov;
			sniperScope.SetActive (true);
			break;
		}
		
	}

	public void ResetSniperScope()
	{
		sniperScopeVal = 0;
	    Camera.main.fieldOfView = OptionsManager.getInstance.fov;
		sniperScope.SetActive (false);

	}


	IEnumerator SniperScopeAnimation()
	{
		print ("asdasd");
		// The overlay shows the blurred material for 0.2 s, then the sharp one. The coroutine runs
		// on this component, so it stops if this object is deactivated first.
		sniperScopeBlur.material = blurred;
		yield return new WaitForSeconds (0.2f);
		sniperScopeBlur.material = notBlurred;

	}
//-----------------------------------------------------------

}
