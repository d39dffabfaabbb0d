/*
 * Builds the game-mode setup window. ShowGameMode picks a mode and fills the title, difficulty
 * labels, map list and preview. A per-mode preset then sizes and labels the parameter rows, and
 * medium difficulty is applied. Row 0 is always the time limit, and any further rows depend on the
 * mode. ActivateParams resizes GameManager.customParams to the number of visible rows, and
 * SetInteractiveToCustom, SetCustomDifficulty and SaveCustomParams all rely on that length, so a
 * preset must run before them. Difficulty 3 is custom: its values come from and go back to
 * CustomModeManager. StartScene launches the chosen mode and map.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[Serializable]
public class CustomParamUI
{
    /// <summary>
    /// One parameter row. parent is shown or hidden, slider holds the value, caption labels it, and
    /// inputField mirrors the value as text.
    /// </summary>
    public GameObject parent;
    public Slider slider;
    public Text caption;
    public InputField inputField;
}

[Serializable]
public class ModePreview
{
	/// <summary>
	/// Links a mode to its preview. ShowGameMode uses First on this table, so each selectable mode
	/// needs an entry or First throws.
	/// </summary>
	public GameMode mode;
	public Sprite image;
	public string description;
}

public class ModeSelectWindow : MonoBehaviour, IPointerDownHandler
{
	[Header ("Mode Window")]
	public Text modeWindowTitle;
	public Text currentMap;
	public Text[] mapItems;
	public Text currentDifficulty;
	public Text[] difficultyItems;
	public Text description;
	public Image preview;
	public ModePreview[] modePreviews;
	public Text bestScore;

	[Header ("Other params")]
	public GameMode mode;
	/// <summary>
	/// Index into the current mode's scene_names and into mapItems. It is passed to LoadScene.
	/// </summary>
	int map_index;
	public ModeMaps modeMaps;
	[Header ("Sprites for dropdowns")]
	public Sprite dropdownSquare;
	public Sprite dropdownRounded;
	public Sprite dropdownOneSided;

	public CustomParamUI[] customParUI;
	int customParamsCount;

	public void ShowGameMode(int m)
	{
        // This locks rows for the old row count. The SetMediumDifficulty call at the end locks
        // again using the new count.
        SetInteractiveToCustom(false);
		mode = (GameMode)m;
		modeWindowTitle.text = GameManager.getInstance.modeMaps.Find(t => t.mode == mode).modeName;
		SetDifficultyDropdown();
		SetMapsDropdown();
		// This runs after SetMapsDropdown because SetMap reads the modeMaps field that
		// SetMapsDropdown has just set for this mode.
		SetMap(0);
		switch (mode) {
		case GameMode.classic:
			ClassicPreset();
			break;
		case GameMode.fast_aim:
			FastAimPreset();
			break;
		case GameMode.lightning_gun:
			LightningGunPreset();
			break;
		case GameMode.penta:
			PentaPreset();
			break;
		case GameMode.reflex:
			ReflexPreset();
			break;
		case GameMode.simple:
			SimplePreset();
			break;
		// Sniper has only the time limit row.
		case GameMode.sniper:
			ActivateParams(1);
			break;
		case GameMode.strafing:
			StrafePreset();
			break;
		}
		description.text = modePreviews.First(t => t.mode == mode).description;
		preview.sprite = modePreviews.First(t => t.mode == mode).image;
        // Medium is applied last so its values land in rows whose ranges the preset has just set.
        // It also writes the time row.
        SetMediumDifficulty();
	}

	void SetupTimeParameter()
	{
        customParUI[0].caption.text = "TIME LIMIT";
        // Time limit range is 15–500, with a default of 180. SetParamSlider(0) copies the value
        // into the text field.
        customParUI[0].slider.minValue = 15f;
        customParUI[0].slider.maxValue = 500f;
        customParUI[0].slider.value = 180f;
		SetParamSlider(0);
	}

	void ClassicPreset()
	{
        ActivateParams(4);
        customParUI[1].caption.text = "PLAYER DISTANCE";
        customParUI[2].caption.text = "MAX TARGET SIZE";
        customParUI[3].caption.text = "SCALING TIME";

        // Ranges are set before any difficulty writes values because Slider clamps its value into
        // min/max. For example, 450 on row 2 fits 100–550.
        customParUI[1].slider.minValue = 0f;
        customParUI[1].slider.maxValue = 12f;

        customParUI[2].slider.minValue = 100f;
        customParUI[2].slider.maxValue = 550f;

        customParUI[3].slider.minValue = 1f;
        customParUI[3].slider.maxValue = 5f;
	}

	void FastAimPreset()
	{
        ActivateParams(4);
        customParUI[1].caption.text = "PLAYER DISTANCE";
        customParUI[2].caption.text = "TARGETS SIZE";
        customParUI[3].caption.text = "RATE";

        customParUI[1].slider.minValue = 0f;
        customParUI[1].slider.maxValue = 12f;

        customParUI[2].slider.minValue = 80f;
        customParUI[2].slider.maxValue = 250f;

        customParUI[3].slider.minValue = 0.1f;
        customParUI[3].slider.maxValue = 0.7f;
	}

	void LightningGunPreset()
	{
        ActivateParams(3);
        customParUI[1].caption.text = "X SPEED";
        customParUI[2].caption.text = "Y SPEED";

        customParUI[1].slider.minValue = 4f;
        customParUI[1].slider.maxValue = 30f;

        customParUI[2].slider.minValue = 0.5f;
        customParUI[2].slider.maxValue = 6f;
	}

	void PentaPreset()
	{
        ActivateParams(3);
        customParUI[1].caption.text = "TARGET SIZE";
        customParUI[2].caption.text = "TARGET SPEED";

        customParUI[1].slider.minValue = 50f;
        customParUI[1].slider.maxValue = 170f;

        customParUI[2].slider.minValue = 0.5f;
        customParUI[2].slider.maxValue = 10f;
    }

	void ReflexPreset()
	{
        ActivateParams(4);
        customParUI[1].caption.text = "PLAYER DISTANCE";
        customParUI[2].caption.text = "TARGET SIZE";
        customParUI[3].caption.text = "TARGET DELAY";

        customParUI[1].slider.minValue = 0f;
        customParUI[1].slider.maxValue = 12f;

        customParUI[2].slider.minValue = 80f;
        customParUI[2].slider.maxValue = 250f;

        customParUI[3].slider.minValue = 0.2f;
        customParUI[3].slider.maxValue = 1f;
    }

	void SimplePreset()
	{
        ActivateParams(3);
        customParUI[1].caption.text = "TARGETS SPEED";
        customParUI[2].caption.text = "TARGET SIZE";

		customParUI[1].slider.minValue = 1.5f;
		customParUI[1].slider.maxValue = 13f;

		customParUI[2].slider.minValue = 80f;
		customParUI[2].slider.maxValue = 250f;
    }

	void StrafePreset()
	{
        ActivateParams(3);
        customParUI[1].caption.text = "TARGET SPEED";
        customParUI[2].caption.text = "TARGET SIZE";

        customParUI[1].slider.minValue = 1f;
        customParUI[1].slider.maxValue = 5f;

        customParUI[2].slider.minValue = 50f;
        customParUI[2].slider.maxValue = 170f;
    }

    public void ActivateParams(int val)
	{
		for (int i = 0; i < customParUI.Length; ++i)
		{
			if (i < val)
			{
				customParUI[i].parent.SetActive(true);
				// The text is filled from whatever value the slider still holds. The difficulty
				// setter called later overwrites it.
				customParUI[i].inputField.text = customParUI[i].slider.value.ToString();
			}
			else
				customParUI[i].parent.SetActive(false);
        }
		// A fresh zeroed array whose length equals the visible row count. Later loops use this
		// length to bound row access.
		GameManager.getInstance.customParams = new float[val];
	}

	public void SetMap(int map)
	{
		map_index = map;
		currentMap.text = mapItems[map].text;
        // The best score is keyed by mode, current difficulty and the scene name at the chosen
        // index.
        bestScore.text = "BEST SCORE: " + HighScoresManager.instance.GetHighscore(mode, 
			GameManager.getInstance.difficulty, modeMaps.scene_names[map_index]);
	}

    public void SetMap(string map)
    {
		// The index is looked up in the map set of GameManager.gameMode, not this window's mode
		// field.
		map_index = GameManager.getInstance.modeMaps.Find(t => t.mode == 
			GameManager.getInstance.gameMode).scene_names.IndexOf(map);
		currentMap.text = mapItems[map_index].text;
        bestScore.text = "BEST SCORE: " + HighScoresManager.instance.GetHighscore(mode, 
			GameManager.getInstance.difficulty, modeMaps.scene_names[map_index]);
    }

    public void SetLowDifficulty()
	{
		GameManager.getInstance.difficulty = 0;
		currentDifficulty.text = difficultyItems[0].text;
		// Each case writes that difficulty's values into the mode's extra rows. Sniper has no
		// case, so only its time row is set, by SetupTimeParameter below.
		switch (mode) {
		case GameMode.classic:
			customParUI[1].slider.value = 0f;
			customParUI[2].slider.value = 450f;
			customParUI[3].slider.value = 2f;
			SetParamSlider(1);
			SetParamSlider(2);
			SetParamSlider(3);
			break;
		case GameMode.fast_aim:
			customParUI[1].slider.value = 0f;
			customParUI[2].slider.value = 170f;
			customParUI[3].slider.value = 0.5f;
			SetParamSlider(1);
			SetParamSlider(2);
			SetParamSlider(3);
			break;
		case GameMode.lightning_gun:
			customParUI[1].slider.value = 7f;
			customParUI[2].slider.value = 1.5f;
			SetParamSlider(1);
			SetParamSlider(2);
			break;
		case GameMode.penta:
			customParUI[1].slider.value = 130f;
			customParUI[2].slider.value = 4.5f;
			SetParamSlider(1);
			SetParamSlider(2);
			break;
		case GameMode.reflex:
			customParUI[1].slider.value = 0f;
			customParUI[2].slider.value = 170f;
			customParUI[3].slider.value = 0.5f;
			SetParamSlider(1);
			SetParamSlider(2);
			SetParamSlider(3);
			break;
		case GameMode.simple:
			customParUI[1].slider.value = 2.5f;
			customParUI[2].slider.value = 170f;
			SetParamSlider(1);
			SetParamSlider(2);
			break;
		case GameMode.strafing:
			customParUI[1].slider.value = 2f;
			customParUI[2].slider.value = 130f;
			SetParamSlider(1);
			SetParamSlider(2);
			break;
		}
        bestScore.text = "BEST SCORE: " + HighScoresManager.instance.GetHighscore(mode, 0, modeMaps.scene_names[map_index]);
        // Every preset difficulty resets the time limit to 180.
        SetupTimeParameter();
		SetInteractiveToCustom(false);
	}

	public void SetMediumDifficulty()
    {
		GameManager.getInstance.difficulty = 1;
		currentDifficulty.text = difficultyItems[1].text;
		switch (mode) {
		case GameMode.classic:
			customParUI[1].slider.value = 4f;
			customParUI[2].slider.value = 325f;
			customParUI[3].slider.value = 3f;
			SetParamSlider(1);
			SetParamSlider(2);
			SetParamSlider(3);
			break;
		case GameMode.fast_aim:
			customParUI[1].slider.value = 4f;
			customParUI[2].slider.value = 140f;
			customParUI[3].slider.value = 0.4f;
			SetParamSlider(1);
			SetParamSlider(2);
			SetParamSlider(3);
			break;
		case GameMode.lightning_gun:
			customParUI[1].slider.value = 17f;
			customParUI[2].slider.value = 2.25f;
			SetParamSlider(1);
			SetParamSlider(2);
			break;
		case GameMode.penta:
			customParUI[1].slider.value = 110f;
			customParUI[2].slider.value = 4.5f;
			SetParamSlider(1);
			SetParamSlider(2);
			break;
		case GameMode.reflex:
			customParUI[1].slider.value = 4f;
			customParUI[2].slider.value = 140f;
			customParUI[3].slider.value = 0.45f;
			SetParamSlider(1);
			SetParamSlider(2);
			SetParamSlider(3);
			break;
		case GameMode.simple:
			customParUI[1].slider.value = 3.5f;
			customParUI[2].slider.value = 140f;
			SetParamSlider(1);
			SetParamSlider(2);
			break;
		case GameMode.strafing:
			customParUI[1].slider.value = 3f;
			customParUI[2].slider.value = 110f;
			SetParamSlider(1);
			SetParamSlider(2);
			break;
		}
        bestScore.text = "BEST SCORE: " + HighScoresManager.instance.GetHighscore(mode, 1, modeMaps.scene_names[map_index]);
        SetupTimeParameter();
        SetInteractiveToCustom(false);
    }

    public void SetHighDifficulty()
    {
		GameManager.getInstance.difficulty = 2;
        currentDifficulty.text = difficultyItems[2].text;
		switch (mode) {
		case GameMode.classic:
			customParUI[1].slider.value = 8f;
			customParUI[2].slider.value = 200f;
			customParUI[3].slider.value = 2f;
			SetParamSlider(1);
			SetParamSlider(2);
			SetParamSlider(3);
			break;
		case GameMode.fast_aim:
			customParUI[1].slider.value = 8f;
			customParUI[2].slider.value = 110f;
			customParUI[3].slider.value = 0.3f;
			SetParamSlider(1);
			SetParamSlider(2);
			SetParamSlider(3);
			break;
		case GameMode.lightning_gun:
			customParUI[1].slider.value = 27f;
			customParUI[2].slider.value = 3f;
			SetParamSlider(1);
			SetParamSlider(2);
			break;
		case GameMode.penta:
			customParUI[1].slider.value = 90f;
			customParUI[2].slider.value = 4.5f;
			SetParamSlider(1);
			SetParamSlider(2);
			break;
		case GameMode.reflex:
			customParUI[1].slider.value = 8f;
			customParUI[2].slider.value = 110f;
			customParUI[3].slider.value = 0.4f;
			SetParamSlider(1);
			SetParamSlider(2);
			SetParamSlider(3);
			break;
		case GameMode.simple:
			customParUI[1].slider.value = 4.5f;
			customParUI[2].slider.value = 110f;
			SetParamSlider(1);
			SetParamSlider(2);
			break;
		case GameMode.strafing:
			customParUI[1].slider.value = 4f;
			customParUI[2].slider.value = 90f;
			SetParamSlider(1);
			SetParamSlider(2);
			break;
		}
        bestScore.text = "BEST SCORE: " + HighScoresManager.instance.GetHighscore(mode, 2, modeMaps.scene_names[map_index]);
        SetupTimeParameter();
        SetInteractiveToCustom(false);
    }

    public void SetCustomDifficulty()
    {
        float[] val;
        // If no saved values exist for this mode, the medium presets are used instead, but the
        // difficulty still becomes custom below.
        if (CustomModeManager.getInstance.GetCustomDifficulty(mode, out val))
        {
            for (var i = 0; i < val.Length; i++)
            {
                // Saved values beyond the current row count are ignored, so a longer stored array
                // is cut to the visible rows.
                if (i < GameManager.getInstance.customParams.Length)
                {
                    customParUI[i].slider.value = val[i];
                    customParUI[i].inputField.text = customParUI[i].slider.value.ToString();
                    print(val[i].ToString());
                }
            }
        }
        else
        {
            SetMediumDifficulty();
        }
        // This is set after any fallback, because SetMediumDifficulty would otherwise leave the
        // difficulty at 1.
        GameManager.getInstance.difficulty = 3;
        bestScore.text = "BEST SCORE: " + HighScoresManager.instance.GetHighscore(mode, 3, modeMaps.scene_names[map_index]);
        currentDifficulty.text = difficultyItems[3].text;
        SetInteractiveToCustom(true);
    }

    void SetInteractiveToCustom(bool val)
    {
        for (int i = 0; i < customParUI.Length; ++i)
        {
			// Only rows that have a customParams slot change; hidden rows keep their old state.
			if (i < GameManager.getInstance.customParams.Length)
            {
                customParUI[i].slider.interactable = val;
                customParUI[i].inputField.interactable = val;
            }
        }
    }

	public void StartScene()
	{
        // In custom mode, the slider values are stored before the scene loads.
        if (GameManager.getInstance.difficulty == 3)
            SaveCustomParams();
		GameManager.getInstance.LoadScene(mode, map_index);
	}

	void SetDifficultyDropdown()
	{
		// Only the two handled languages relabel the items; any other leaves the labels as they
		// are.
		switch (GameManager.getInstance.language) {
		case Language.english:
			difficultyItems[0].text = "LOW";
			difficultyItems[1].text = "MEDIUM";
			difficultyItems[2].text = "HIGH";
			difficultyItems[3].text = "CUSTOM";
			break;
		case Language.russian:
			difficultyItems[0].text = "низкая";
			difficultyItems[1].text = "средяя";
			difficultyItems[2].text = "высокая";
			difficultyItems[3].text = "своя";
			break;
		}
	}

    public void SetMapsDropdown()
    {
		// Cached for this mode; SetMap and MapsDropdownVisibilit read it.
		modeMaps = GameManager.getInstance.modeMaps.Find(t => t.mode == mode);
        for (int i = 0; i < mapItems.Length; i++)
        {
            // Items past the mode's map count keep their previous text but stay hidden.
            if (i < modeMaps.scene_names.Count)
            {
                mapItems[i].text = modeMaps.menu_names[i];
            }
            // Every item is hidden here; the list only opens through MapsDropdownVisibilit(true).
            mapItems[i].transform.parent.gameObject.SetActive(false);
            // Items are stacked 39.3 units apart downward. For example, item 2 sits at y = −78.6.
            mapItems[i].transform.parent.transform.localPosition = new Vector2(mapItems[i].transform.parent.localPosition.x, i * -39.3f);
        }
    }

    public void MapsDropdownVisibilit(bool val)
    {
        for (int i = 0; i < mapItems.Length; i++)
        {
            if (i < modeMaps.scene_names.Count && val)
            {
                print(i);
                mapItems[i].transform.parent.gameObject.SetActive(true);
                Image img = mapItems[i].transform.parent.GetComponentInChildren<Image>();
                // The sprite depends on position. A single map gets the rounded sprite; otherwise
                // the first and last items get the one-sided sprite and the middle items the
                // square one. With three maps, that gives one-sided, square, one-sided.
                if (i == 0 && modeMaps.scene_names.Count == 1)
                {
                    img.sprite = dropdownRounded;
                }
                else if (i == 0 && modeMaps.scene_names.Count > 1)
                {
                    img.sprite = dropdownOneSided;
                }
                else if (i == modeMaps.scene_names.Count - 1 && modeMaps.scene_names.Count != 1)
                    img.sprite = dropdownOneSided;
                else
                    img.sprite = dropdownSquare;

                if (i == 0)
                {
                    // The first item's image is mirrored vertically, so the first and last
                    // one-sided images face opposite ways.
                    img.transform.localScale = new Vector3(1, -1, 1);
                }
                else
                {
                    img.transform.localScale = new Vector3(1, 1, 1);
                }
            }
            else
            {
                mapItems[i].transform.parent.gameObject.SetActive(false);
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Any pointer press on the window closes the map list.
        MapsDropdownVisibilit(false);
    }

    public void SetParamSlider(int index)
    {
        // The text always mirrors the slider. The value is stored and saved only when the
        // difficulty is custom and the row is unlocked, so the preset setters' calls save nothing.
        customParUI[index].inputField.text = customParUI[index].slider.value.ToString();
        if (GameManager.getInstance.difficulty == 3 && customParUI[index].slider.interactable)
        {
            print("FUCK IT");
			GameManager.getInstance.customParams[index] = customParUI[index].slider.value;
			// Each change saves the whole parameter array, not just this row.
			SaveCustomParams();
        }
    }

	public void SetParamInput(int index)
    {
        float value;
        // On a parse failure TryParse writes 0 to value, and the slider clamps it into its range,
        // e.g. 15 on the time row.
        float.TryParse(customParUI[index].inputField.text, out value);
        // The slider clamps the typed value. For example, 9999 on the time row becomes 500, and
        // that clamped value is what gets stored.
        customParUI[index].slider.value = value;
        if (GameManager.getInstance.difficulty == 3 && customParUI[index].slider.interactable)
        {
			GameManager.getInstance.customParams[index] = customParUI[index].slider.value;
			SaveCustomParams();
        }
    }

    public void SaveCustomParams()
    {
        print("asdadasdasd");
        for (int i = 0; i < GameManager.getInstance.customParams.Length;++i)
        {
			// Values are read from the sliders, so only clamped values are persisted.
			GameManager.getInstance.customParams[i] = customParUI[i].slider.value;
        }
		// Stores the array under this mode, then writes all custom difficulties out.
		CustomModeManager.getInstance.SetCustomDifficulty(mode, GameManager.getInstance.customParams);
        CustomModeManager.getInstance.SaveCustomDifficulties();
    }
}
