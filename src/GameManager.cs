/*
 * Keeps one game-state object alive across scene loads and drives each round: LoadScene picks a
 * map scene from modeMaps and resets the UI and scores, and RestartScene starts a 3-second
 * countdown. The countdown (BeforeGameTimer) ends in StartGameRound, which starts the Game timer
 * coroutine and sends "StartMode" to the scene's mode controller. When the timer runs out,
 * StopMode shows the result window. The score fields are public so that weapon scripts such as
 * LightningGun can write them each frame, while this class only resets and displays them. Pause
 * sets Time.timeScale, which freezes both coroutines because their timers advance by
 * Time.deltaTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager:MonoBehaviour
{
	
	
	/// <summary>
	/// LoadScene uses the first entry whose mode matches, and HighScoresManager walks every entry
	/// to build its score table.
	/// </summary>
	public List<ModeMaps> modeMaps;
	public GameUI gameUI;
	public ResultWindow resultWindow;
	public OptionsWindow optionsWindow;
	public WeaponsManager weaponsManager;
	[Header("Prefabs")]
	public GameObject destroyedTargetPrefab;
	public GameObject hittedTargetPrefab;
	
    [HideInInspector]
    public bool firstRun = true;
	[HideInInspector]
	public float positiveScore;
	[HideInInspector]
	public float negativeScore;
	[HideInInspector]
	public float timer;
	[HideInInspector]
	public float totalShots;
	[HideInInspector]
	public float bestScore = 0;
	/// <summary>
	/// Only element 0 is read here, as the round length in seconds when difficulty is 3.
	/// </summary>
	public float[] customParams;
	
	private GameObject currentModeController;
	public Language language
	{
		get;
		private set;
	}
	
	/// <summary>
	/// Update reads this field directly to choose between ShowPause and HidePause, and LightningGun
	/// reads Pause to stop beaming.
	/// </summary>
	private bool pause;
	public bool Pause
	{
		get{
			return pause;
		}
		set{
			pause = value;
			
			if (!value)
			{
				Time.timeScale = 1.0f;
			} else {
				Time.timeScale = 0.0f;
			}

		}

	}
	
	public GameMode gameMode
	{
		get;
		private set;
	}
	
	public int difficulty
	{
		get;
		set;
	}
	
	public string map
	{
		get;
		private set;
	}
	
	/// <summary>
	/// The controller is looked up by the "ModeController" tag whenever the cache is null. Unity
	/// treats a destroyed object as null, so after a scene change the next access finds the new
	/// scene's controller.
	/// </summary>
	public GameObject CurrentModeController
	{
		get
		{
			if (currentModeController == null)
			{
				currentModeController = GameObject.FindGameObjectWithTag("ModeController");
			}
			return currentModeController;
		}
		set
		{
			currentModeController = value;
		}
	}
	
	[HideInInspector]
	public bool sceneLoaded
	{
		get;
		private set;
	}
	
	[HideInInspector]
	public bool gameStarted
	{
		get;
		private set;
	}
	
	
	GameManager(){}
	
	// game manager singleton
	private static GameManager _instance;
	public static GameManager getInstance
	{
		get
		{
			return _instance;
		}
	}
	
	/// <summary>
	/// The first instance becomes _instance and survives scene loads, and later copies remove
	/// themselves. runInBackground keeps Update and the coroutines running while the window is
	/// unfocused.
	/// </summary>
	void Awake()
	{
		if (_instance!=null) {
			DestroyImmediate (this.gameObject);
		}
		else
		{
  			_instance = this;
			DontDestroyOnLoad(this.gameObject);

		}
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
        }

		Application.runInBackground = true;
		print ("FUCK GAME MANAGER");
	}
	
	void Start()
	{
		OptionsManager.getInstance.LoadCFG();
		AudioControl.getInstance.PlayMusicTheme("Track");
		gameUI.RefreshCrosshair();
	}
	
	/// <summary>
	/// Restart fires on release of R or gamepad A, and the pause panel toggles on a press of Escape
	/// or Start. Both are ignored until LoadScene has set sceneLoaded.
	/// </summary>
	void Update()
	{
		
		
		// call game restarting

		if (Input.GetKeyUp(KeyCode.R) || GamepadInput.getInstance.RestartButtonUp())
		{
			if (sceneLoaded)
			{
				RestartScene();
				
			}
		}
		
		//call pause menu
		if (Input.GetKeyDown(KeyCode.Escape) || GamepadInput.getInstance.MenuButtonDown())
		{
			if (sceneLoaded)
			{
				if (!pause)
				{
					gameUI.ShowPause();
				}else{
					gameUI.HidePause();
				}
			}
		}
	}

	/// <summary>
	/// Clearing sceneLoaded makes Update ignore restart and pause, and makes running coroutines
	/// leave their loops on their next frame. PauseGame(false) restores timeScale in case the menu
	/// was opened from the pause panel.
	/// </summary>
	public void ToMainMenu()
	{
		SceneManager.LoadScene ("main_menu");
		gameUI.gameObject.SetActive(false);
		gameUI.HidePause();
		sceneLoaded = false;
		PauseGame(false);
		weaponsManager.Deactivate ();
		Cursor.visible = true;
	}

	/// <summary>
	/// The mode must have an entry in modeMaps and index must fall within its scene_names. For
	/// example, index 1 loads scene_names[1]. No countdown starts here, because BeforeGameTimer is
	/// started only from RestartScene.
	/// </summary>
	public void LoadScene(GameMode mode, int index)
	{
		ModeMaps maps = modeMaps.Find(t=>t.mode == mode);
		map = maps.scene_names[index];
		gameMode = maps.mode;
		firstRun = false;

		SceneManager.LoadScene(map);

		ResetUIAndParams();
		weaponsManager.Activate (0);
		sceneLoaded = true;
	}

	/// <summary>
	/// ResetUIAndParams clears gameStarted, so a running Game coroutine exits on its next frame
	/// without calling StopMode. The mode controller is then told to stop its current round.
	/// </summary>
	public void RestartScene()
	{
		positiveScore = 0;
		negativeScore = 0;
		totalShots = 0;
		bestScore = 0;

		ResetUIAndParams();
		StopCoroutine(BeforeGameTimer());	
		StartCoroutine(BeforeGameTimer ());
		CurrentModeController.SendMessage("StopMode");
	}

	/// <summary>
	/// Called by Game when the timer runs out.
	/// </summary>
	public void StopMode()
	{
		gameStarted = false;
		CurrentModeController.SendMessage("StopMode");
		resultWindow.ShowWindow();
	}
	
	/// <summary>
	/// Goes through Pause, so the game clock stops while paused.
	/// </summary>
	public void PauseGame(bool value)
	{
		Pause = value;

	}

	public void CloseApplication()
	{
		Application.Quit ();
	}
	
	/// <summary>
	/// The effect copy removes itself after 5 seconds, and the sound plays whether or not the
	/// effect option is on.
	/// </summary>
	public void DestroyTarget(Transform target)
	{
		if (OptionsManager.getInstance.showDestroyEffect)
		{
			GameObject obj = Instantiate (destroyedTargetPrefab, target.position, target.rotation);
			Destroy (obj, 5);
		}
		AudioControl.getInstance.PlaySound("target_destroy");
	}

	/// <summary>
	/// This uses the same showDestroyEffect option as DestroyTarget.
	/// </summary>
	public void HitTarget(Transform target)
	{
		
		if (OptionsManager.getInstance.showDestroyEffect)
		{
			GameObject obj = Instantiate (hittedTargetPrefab, target.position, target.rotation);
			Destroy (obj, 5);
		}
		AudioControl.getInstance.PlaySound("metall_hit");
	}

	/// <summary>
	/// totalShots and bestScore are left unchanged here, and RestartScene clears them itself.
	/// </summary>
	void ResetUIAndParams()
	{
		resultWindow.gameObject.SetActive(false);

		gameUI.ResetUI ();
		gameStarted = false;
		positiveScore = 0;
		negativeScore = 0;
		timer = 0;
	}
	
	/// <summary>
	/// The casts truncate the values, so a timer of 179.6 shows as 179.
	/// </summary>
	void RefreshGameUI()
	{
		if (sceneLoaded)
		{
			gameUI.RefreshTimer((int)timer);
			gameUI.RefreshNegativeScore((int)negativeScore);
			gameUI.RefreshPositiveScore ((int)positiveScore);
		}
	}

	void StartGameRound()
	{
		gameStarted = true;
		
		gameUI.MessageSetActiveTo(false);
		StartCoroutine (Game ());
		CurrentModeController.SendMessage("StartMode");
		AudioControl.getInstance.PlaySound("start_game");
	}

	/// <summary>
	/// The round lasts 180 s unless difficulty is 3. The loop runs until the timer drops below
	/// zero, and the final refresh then shows (int)-0.016 = 0. Pressing R or A, clearing
	/// gameStarted or unloading the scene ends the coroutine early with no result window.
	/// </summary>
	IEnumerator Game()
	{
		if (difficulty != 3)
		{
			timer = 180f;
		}
		else
		{
			timer = customParams[0];
		}
		while (timer >= 0)
		{
			if (Input.GetKeyDown(KeyCode.R) || !gameStarted || !sceneLoaded || GamepadInput.getInstance.RestartButtonDown())
			{
				yield break;
			}
			RefreshGameUI();
			timer -= Time.deltaTime;
			yield return 0;
		}
		StopMode();
		RefreshGameUI();
		
	}

	/// <summary>
	/// The label shows (int)t, so "3" appears only on the first frame, and 2, 1 and 0 then show for
	/// about a second each before the round starts.
	/// </summary>
	IEnumerator BeforeGameTimer()
	{
		float t = 3;
		while (t >= 0)
		{
			if (Input.GetKeyDown(KeyCode.R) || !sceneLoaded || GamepadInput.getInstance.RestartButtonDown())
			{
				yield break;
			}
			gameUI.RefreshMessage("GAME START IN: " + (int)t);
			t -= Time.deltaTime;
			yield return 0;
		}
		StartGameRound();
	}

}
