/*
 * On start, the main menu checks whether this is a first run. If not, it hides itself and reopens
 * the mode select window with the mode, difficulty and map last held by GameManager, so leaving a
 * game returns the player to the same setup. Its other methods hand off to the options window and
 * to application close.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
	public ModeSelectWindow modeSelect;

	// Use this for initialization
	void Start ()
    {
		if (!GameManager.getInstance.firstRun) {
			// The difficulty is copied first because ShowGameMode ends by applying medium
			// difficulty, which overwrites GameManager.difficulty.
			int difficultyTemp = GameManager.getInstance.difficulty;
			string mapTemp = GameManager.getInstance.map;
			gameObject.SetActive (false);
			modeSelect.ShowGameMode ((int)GameManager.getInstance.gameMode);
			switch (difficultyTemp) {
		case 0:
				modeSelect.SetLowDifficulty ();
				break;
		case 1:
				modeSelect.SetMediumDifficulty ();
				break;
		case 2:
				modeSelect.SetHighDifficulty ();
				break;
		case 3:
				modeSelect.SetCustomDifficulty ();
				break;
		}
			// The map is restored by scene name after the difficulty, so the best-score text ends
			// up keyed to both restored values.
			modeSelect.SetMap (mapTemp);
			// This call also hides every map dropdown item, so the window opens with the list
			// closed.
			modeSelect.SetMapsDropdown ();
			modeSelect.gameObject.SetActive (true);
		}
	}

	public void ShowOptions()
	{
		GameManager.getInstance.optionsWindow.PrepareWindow();
	}

	public void CloseApllication()
	{
		GameManager.getInstance.CloseApplication();
	}
}
