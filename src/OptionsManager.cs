using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

/// <summary>
/// Класс, описывающий менеджер настроек
/// </summary>
public class OptionsManager : MonoBehaviour {

	/// <summary>
	/// Not read anywhere in this class; settings come from options.dat and PlayerPrefs.
	/// </summary>
	public TextAsset cfg;

	/// <summary>
	/// Null until LoadCFG or ResetOptions runs, so no sensitivity getter or setter may be called
	/// before one of them.
	/// </summary>
	private List<SensitivitySet> sensitivitySets;


	private static OptionsManager _instance;
	public static OptionsManager getInstance { get { return _instance; } }

	// Конструктор
	private OptionsManager () {}

	// При пробуждении
	void Awake(){

		// Если менеджер уже существует - удалить текущий экземпляр
		if (_instance != null) {
			// The first instance wins: a later copy removes its whole game object at once and
			// returns before touching _instance.
			DestroyImmediate (this.gameObject);
			return;
		}

		// Иначе сохранить экземпляр
		_instance = this;
	}

	/// <summary>
	/// Функция отвечает за установку чувствительности для конкретной игры
	/// </summary>
	/// <param name="inGame">Игра</param>
	/// <param name="value">Значение чувствительности</param>
	public void SetSensitivity (Game inGame, float value) {
		// One entry per game: an unknown game gets a new set, and a known one has its value
		// overwritten.
		if (sensitivitySets.Find (t => t.game == inGame) == null) {
			sensitivitySets.Add (new SensitivitySet () { game = inGame, mouseSensitivity = value });
		} else {
			sensitivitySets.Find (t => t.game == inGame).mouseSensitivity = value;
		}
	}

	/// <summary>
	/// Получение чувствительности для конкретной игры
	/// </summary>
	/// <param name="game">Игра</param>
	/// <returns>Значение чувствительности</returns>
	public float GetSensitivity (Game game) {
		// Find returns null when no set exists for the game, so this throws
		// NullReferenceException.
		return sensitivitySets.Find (t => t.game == game).mouseSensitivity;
	}

	/// <summary>
	/// Получение чувствительности для текущей игры
	/// </summary>
	/// <returns>Значение чувствительности</returns>
	public float GetSensitivity () {
		// The stored value is scaled by a fixed factor per currentGame. A stored 3 gives 3 × 0.44
		// = 1.32 with currentGame 0 and 0.396 with currentGame 1. Other values keep factor 1.
		float specialSens = 1f;
		if (currentGame == 0)
			specialSens = 0.44f;
		else if (currentGame == 1)
			specialSens = 0.132f;
		else if (currentGame == 2)
			specialSens = 0.132f;
		else if (currentGame == 3)
			specialSens = 0.183112f;

		// Indexes by list position, so currentGame must match the position of that game's set.
		// ResetOptions adds them in the order cs_go, overwatch, battlefield4, paladins.
		return sensitivitySets [currentGame].mouseSensitivity * specialSens;
	}

	/// <summary>
	/// Установка типа прицела
	/// </summary>
	/// <param name="value">Тип прицела</param>
	public void SetCrosshair(int value) {
		// These setters only store the value. The file and the engine see it only after SaveCFG.
		crosshair = value;
	}

	/// <summary>
	/// Установка размера прицела
	/// </summary>
	/// <param name="value">Размер прицела</param>
	public void SetCrosshairScale(float value) {
		crosshairScale = value;
	}

	/// <summary>
	/// Установка громкости звуковых эффектов
	/// </summary>
	/// <param name="value">Громкость звуковых эффектов</param>
	public void SetSoundVolume(float value) {
		soundVolume = value;
	}

	/// <summary>
	/// Установка громкости музыки
	/// </summary>
	/// <param name="value">Громкость музыки</param>
	public void SetMusicVolume(float value) {
		musicVolume = value;
	}

	/// <summary>
	/// Установка текущей игры
	/// </summary>
	/// <param name="value">Текущая игра</param>
	public void SetCurrentGame(int value) {
		currentGame = value;
	}

	public int crosshair { get; private set; }			// Тип прицела
	public float crosshairScale { get; private set; }	// Размер прицела
	public float soundVolume { get; private set; }		// Громкость звуковых эффектов
	public float musicVolume { get; private set; }		// Громкость музыки
	public int currentGame { get; private set; }		// Текущая игра

	/// <summary>
	/// For aspectRatio, 0 is 4:3, 1 is 16:9 and anything else 16:10. resolutionIndex indexes the
	/// matching ResolutionSets array.
	/// </summary>
	public int aspectRatio { get; set; }				// Соотношение сторон экрана
	public int resolutionIndex { get; set; }			// Разрешения экрана
	public bool fullScreen { get; set; }				// Полноэкранный режим
	public int quality { get; set; }					// Уровень графических настроек

	public ColorRGBA crosshairColor { get; set; }		// Цвет прицела
	public bool weaponVisibility { get; set; }			// Видимость оружия
	public bool showDestroyEffect { get; set; }			// Эффект разрушения
	public ColorRGBA wallsColor { get; set; }			// Цвет стен
	public ColorRGBA floorColor { get; set; }			// Цвет пола
	public ColorRGBA linesColor { get; set; }			// Цвет линий
	public ColorRGBA targetColor { get; set; }			// Цвет целей
	public ColorRGBA targetColor2 { get; set; }			// Цвет целей 2
	public ColorRGBA missesColor { get; set; }			// Цвет промаха


	public bool vertSync { get; set; }					// Вертикальная синхронизация
	public int fov { get; set; }						// Поле зрения
	public bool mouseInversionX { get; set; }			// Инверсия мыши по X
	public bool mouseInversionY { get; set; }			// Инверсия мыши по Y
	public bool gamepadActive { get; set; }				// Включено ли управление геймпадом
	public float gamepadSensitivity { get; set; }		// Чувствительность управления геймпада
	public string fireButton { get; set; }				// Кнопка стрельбы геймпада
	public int fpsLimit { get; set; }					// Ограничение количества FPS
	public bool lightningGunSound { get; set; }			// Звук оружия-молнии

	/// <summary>
	/// Функция отвечает за сброс настроек
	/// </summary>
	public void ResetOptions (bool usePlayerPrefs = true) {
		// Игра и чувствительность мыши
		if (PlayerPrefs.HasKey ("saved_game_sens") && usePlayerPrefs) {
			// With usePlayerPrefs false or no saved_game_sens key, defaults are used. The saved
			// branch gives all four games the same saved_sensitivity.
			currentGame = PlayerPrefs.GetInt ("saved_game_sens");
			sensitivitySets = new List<SensitivitySet>();
			sensitivitySets.Add(new SensitivitySet {game = Game.cs_go, mouseSensitivity = PlayerPrefs.GetFloat("saved_sensitivity")});
			sensitivitySets.Add(new SensitivitySet {game = Game.overwatch, mouseSensitivity = PlayerPrefs.GetFloat("saved_sensitivity")});
			sensitivitySets.Add(new SensitivitySet {game = Game.battlefield4, mouseSensitivity = PlayerPrefs.GetFloat("saved_sensitivity")});
			sensitivitySets.Add(new SensitivitySet {game = Game.paladins, mouseSensitivity = PlayerPrefs.GetFloat("saved_sensitivity")});
		} else {
			currentGame = 0;
			sensitivitySets = new List<SensitivitySet>();
			sensitivitySets.Add(new SensitivitySet {game = Game.cs_go, mouseSensitivity = 3f});
			sensitivitySets.Add(new SensitivitySet {game = Game.overwatch, mouseSensitivity = 3f});
			sensitivitySets.Add(new SensitivitySet {game = Game.battlefield4, mouseSensitivity = 3f});
			sensitivitySets.Add(new SensitivitySet {game = Game.paladins, mouseSensitivity = 3f});
		}
		// Прицелы
		if (PlayerPrefs.HasKey ("saved_cross_type") && usePlayerPrefs) {
			crosshair = PlayerPrefs.GetInt ("saved_cross_type");
			crosshairScale = PlayerPrefs.GetFloat ("saved_cross_size");
		} else {
			crosshair = 0;
			crosshairScale = 0.5f;
		}
		// Громкость звуков и музыки
		if (PlayerPrefs.HasKey ("saved_musvolume") && usePlayerPrefs) {
			// Only saved_musvolume is checked. If saved_gamevolume is absent, PlayerPrefs.GetFloat
			// returns 0 and soundVolume becomes 0.
			soundVolume = PlayerPrefs.GetFloat ("saved_gamevolume");
			musicVolume = PlayerPrefs.GetFloat ("saved_musvolume");
		} else {
			soundVolume = 0.7f;
			musicVolume = 0.7f;
		}
		// Режим разрешения экрана
		for (int i = 0; i < ResolutionSets.mode4_3.Length; i++) {
			// Picks the slot matching the monitor's current resolution. Loops run 4:3, then 16:9,
			// then 16:10, and the last match wins. With no match, both values keep what they held
			// before.
			if (Screen.currentResolution.width == ResolutionSets.mode4_3[i].x) {
				if (Screen.currentResolution.height == ResolutionSets.mode4_3[i].y ) {
					resolutionIndex = i;
					aspectRatio = 0;
				}
			}
		}
		for (int i = 0; i < ResolutionSets.mode16_9.Length; i++) {
			if (Screen.currentResolution.width == ResolutionSets.mode16_9[i].x) {
				if (Screen.currentResolution.height == ResolutionSets.mode16_9[i].y ) {
					resolutionIndex = i;
					aspectRatio = 1;
				}
			}
		}
		for (int i = 0; i < ResolutionSets.mode16_10.Length; i++) {
			if (Screen.currentResolution.width == ResolutionSets.mode16_10[i].x) {
				if (Screen.currentResolution.height == ResolutionSets.mode16_10[i].y ) {
					resolutionIndex = i;
					aspectRatio = 2;
				}
			}
		}
		// Разрешение в полном экране и графика
		fullScreen = true;
		// Display, colour, view and gamepad options are always reset to defaults, whatever
		// usePlayerPrefs is.
		quality = 2;
		// Цвет прицела
		crosshairColor = new ColorRGBA (0.3897f, 1f, 0.3897f, 1f);
		// Видимость оружия и эффекты разрушения
		weaponVisibility = true;
		showDestroyEffect = true;
		// Цвета стен, линий и прочего
		wallsColor = new ColorRGBA (1f, 1f, 1f, 1f);
		floorColor = new ColorRGBA (1f, 1f, 1f, 1f);
		linesColor = new ColorRGBA (0f, 0f, 1f, 1f);
		targetColor = new ColorRGBA (1f, 0f, 0f, 1f);
		targetColor2 = new ColorRGBA (1f, 1f, 1f, 1f);
		missesColor = new ColorRGBA (0.5f, 0f, 0f, 1f);
		// Выключение вертикальной синхронизации
		vertSync = false;
		// Отключение инверсии мыши
		mouseInversionX = false;
		mouseInversionY = false;
		// Поле зрения
		fov = 60;
		// Лимит FPS
		fpsLimit = 300;
		// Настройки геймпада
		gamepadActive = false;
		gamepadSensitivity = 0.1f;
		fireButton = GamepadFireButtons.Right_Trigger;
		// Настройки оружия
		lightningGunSound = true;	

		// Сохранение настроек
		SaveCFG ();
	}

	/// <summary>
	/// Сохранение настроек
	/// </summary>
	public void SaveCFG () {
		// Creates the folder under the user's documents on first save, since File.Create below
		// needs it.
		if (!Directory.Exists (System.Environment.GetFolderPath (System.Environment.SpecialFolder.MyDocuments) + "/My Games/Aim Hero")) {
			Directory.CreateDirectory (System.Environment.GetFolderPath (System.Environment.SpecialFolder.MyDocuments) + "/My Games/Aim Hero");
		}

		BinaryFormatter bf = new BinaryFormatter ();
		// File.Create truncates an existing options.dat, so each save rewrites the whole file.
		FileStream file = File.Create (System.Environment.GetFolderPath (System.Environment.SpecialFolder.MyDocuments) + "/My Games/Aim Hero/options.dat");
		OptionsData data = new OptionsData ();
		data.currentGame = currentGame;
		data.sensitivitySets = sensitivitySets;
		data.soundVolume = soundVolume;
		data.musicVolume = musicVolume;
		data.crosshair = crosshair;
		data.crosshairScale = crosshairScale;
		// Field names in OptionsData differ from these properties (aspect, resolution,
		// targetsColor). Keep this mapping in step with LoadCFG.
		data.aspect = aspectRatio;
		data.resolution = resolutionIndex;
		data.fullScreen = fullScreen;
		data.quality = quality;
		data.crosshairColor = crosshairColor;
		data.weaponVisibility = weaponVisibility;
		data.showDestroyEffect = showDestroyEffect;
		data.vertSync = vertSync;
		data.fov = fov;
		data.mouseInversionX = mouseInversionX;
		data.mouseInversionY = mouseInversionY;
		data.fpsLimit = fpsLimit;
		data.wallsColor = wallsColor;
		data.floorColor = floorColor;
		data.linesColor = linesColor;
		data.targetsColor = targetColor;
		data.targets2Color = targetColor2;
		data.missesColor = missesColor;
		data.gamepadActive = gamepadActive;
		data.gamepadSensitivity = gamepadSensitivity;
		data.fireButton = fireButton;
		data.lightningGunSound = lightningGunSound;

		bf.Serialize (file, data);

		file.Close ();

		// Reloading applies what was just written: quality, vsync, frame rate, crosshair colour,
		// weapon visibility and resolution. The file exists by now, so this LoadCFG never falls
		// back to ResetOptions and the chain ends.
		LoadCFG ();
	}

	/// <summary>
	/// Загрузка настроек
	/// </summary>
	public void LoadCFG () {
		if (File.Exists (System.Environment.GetFolderPath (System.Environment.SpecialFolder.MyDocuments) + "/My Games/Aim Hero/options.dat")) {
			BinaryFormatter bf = new BinaryFormatter ();
			// Only types OptionsBinder accepts can be read. Anything else throws during
			// Deserialize.
			bf.Binder = new OptionsBinder ();
			FileStream file = File.Open (System.Environment.GetFolderPath (System.Environment.SpecialFolder.MyDocuments) + "/My Games/Aim Hero/options.dat", FileMode.Open);

			OptionsData data;
			try {
				data = (OptionsData)bf.Deserialize (file);
			} finally {
				file.Close ();
			}
			sensitivitySets = data.sensitivitySets;
			currentGame = data.currentGame;
			crosshair = data.crosshair;
			crosshairScale = data.crosshairScale;
			soundVolume = data.soundVolume;
			musicVolume = data.musicVolume;
			crosshairColor = data.crosshairColor;
			aspectRatio = data.aspect;
			resolutionIndex = data.resolution;
			fullScreen = data.fullScreen;
			quality = data.quality;
			weaponVisibility = data.weaponVisibility;
			showDestroyEffect = data.showDestroyEffect;
			mouseInversionX = data.mouseInversionX;
			mouseInversionY = data.mouseInversionY;
			vertSync = data.vertSync;
			gamepadActive = data.gamepadActive;
			gamepadSensitivity = data.gamepadSensitivity;
			fireButton = data.fireButton;
			fpsLimit = data.fpsLimit;
			lightningGunSound = data.lightningGunSound;
			fov = data.fov;

			// Zero, empty or null values from the file get the same defaults ResetOptions uses.
			// fov is fixed here, before it reaches the camera below.
			if (fov == 0) fov = 60;
			if (fireButton == string.Empty) fireButton = GamepadFireButtons.Right_Trigger;
			if (data.wallsColor == null)
				wallsColor = new ColorRGBA (1f, 1f, 1f, 1f);
			else
				wallsColor = data.wallsColor;
			if (data.floorColor == null)
				floorColor = new ColorRGBA (1f, 1f, 1f, 1f);
			else
				floorColor = data.floorColor;
			if (data.linesColor == null)
				linesColor = new ColorRGBA (0f, 0f, 1f, 1f);
			else
				linesColor = data.linesColor;
			if (data.targetsColor == null)
				targetColor = new ColorRGBA (1f, 0f, 0f, 1f);
			else
				targetColor = data.targetsColor;
			if (data.targets2Color == null)
				targetColor2 = new ColorRGBA (1f, 1f, 1f, 1f);
			else
				targetColor2 = data.targets2Color;
			if (data.missesColor == null)
				missesColor = new ColorRGBA (0.5f, 0f, 0f, 1f);
			else
				missesColor = data.missesColor;

			// Camera.main is null when no camera is tagged MainCamera. In that case
			// PlayerCameraLook.Start sets the FOV instead.
			if (Camera.main != null) {
				Camera.main.fieldOfView = fov;
			}

			QualitySettings.SetQualityLevel (quality);
			// vSyncCount 1 syncs to every vertical blank. 0 turns it off so that targetFrameRate
			// applies.
			if (vertSync) {
				QualitySettings.vSyncCount = 1;
			} else QualitySettings.vSyncCount = 0;

			// Limits under 30 fps, including 0 from a file, become 300 before being applied.
			if(fpsLimit < 30) {
				fpsLimit = 300;
			}

			// Must come before the crosshair colour is copied into the UI below.
			if (crosshairColor == null) {
				crosshairColor = new ColorRGBA (0.3897f, 1f, 0.3897f, 1f);
			}

			Application.targetFrameRate = fpsLimit;

			// GameManager and WeaponsManager must already exist, because this runs on every save
			// and load.
			GameManager.getInstance.gameUI.targeter.color = new Color (crosshairColor.r,
				crosshairColor.g,
				crosshairColor.b,
				crosshairColor.a);

			WeaponsManager.getInstance.SetVisibility ();

			// resolutionIndex must be in range for the chosen set. Any aspectRatio other than 0 or
			// 1 reads the 16:10 list.
			if (aspectRatio == 0) {
				Screen.SetResolution ((int)ResolutionSets.mode4_3 [resolutionIndex].x, (int)ResolutionSets.mode4_3 [resolutionIndex].y, fullScreen);
			} else if (aspectRatio == 1) {
				Screen.SetResolution ((int)ResolutionSets.mode16_9 [resolutionIndex].x, (int)ResolutionSets.mode16_9 [resolutionIndex].y, fullScreen);
			} else {
				Screen.SetResolution ((int)ResolutionSets.mode16_10 [resolutionIndex].x, (int)ResolutionSets.mode16_10 [resolutionIndex].y, fullScreen);
			}
		} else {
			// No file yet: defaults are built, saved and, through SaveCFG, loaded back.
			ResetOptions ();
		}
	}
}

/// <summary>
/// Ограничивает типы, допустимые при чтении файла настроек
/// </summary>
sealed class OptionsBinder : System.Runtime.Serialization.SerializationBinder {
	/// <summary>
	/// Only the listed options types resolve. A type outside the list, or one Type.GetType cannot
	/// find (null), throws and stops Deserialize. Add any new field type of OptionsData here.
	/// </summary>
	public override System.Type BindToType (string assemblyName, string typeName) {
		System.Type type = System.Type.GetType (typeName + ", " + assemblyName);
		if (type == typeof(OptionsData) || type == typeof(ColorRGBA) || type == typeof(SensitivitySet)
			|| type == typeof(SensitivitySet[]) || type == typeof(List<SensitivitySet>) || type == typeof(Game))
			return type;
		throw new System.Runtime.Serialization.SerializationException ("Unexpected type in options file: " + typeName);
	}
}

/// <summary>
/// BinaryFormatter matches fields by name, so renaming or retyping one breaks reading existing
/// files. Initializers apply only to objects made with new. Reading does not run them, which is why
/// LoadCFG checks for zero and null.
/// </summary>
[System.Serializable]
class OptionsData {
	public int currentGame;
	public List<SensitivitySet> sensitivitySets;
	// Цели, тип, размер прицела и громкость
	public int crosshair;
	public float crosshairScale;
	public float soundVolume;
	public float musicVolume;
	// Разрешение в полном экране
	public int aspect;
	public int resolution;
	public bool fullScreen;
	// Графика
	public int quality;
	// Цвет прицела
	public ColorRGBA crosshairColor = new ColorRGBA (0.3897f, 1f, 0.3897f, 1f);
	// Видимость оружия и эффекты разрушения
	public bool weaponVisibility;
	public bool showDestroyEffect;
	// Вертикальная синхронизация
	public bool vertSync;
	// Поле зрения
	public int fov = 60;
	// Инверсия мыши по X и Y
	public bool mouseInversion;
	public bool mouseInversionX;
	public bool mouseInversionY;
	// Цвета стен, линий и прочего
	public ColorRGBA wallsColor = new ColorRGBA (1f, 1f, 1f, 1f);
	public ColorRGBA floorColor = new ColorRGBA (0f, 0f, 1f, 1f);
	public ColorRGBA linesColor = new ColorRGBA (0f, 0f, 1f, 1f);
	public ColorRGBA targetsColor = new ColorRGBA (1f, 0f, 0f, 1f);
	public ColorRGBA targets2Color = new ColorRGBA (1f, 1f, 1f, 1f);
	public ColorRGBA missesColor = new ColorRGBA (0.5f, 0f, 0f, 1f);
	// Настройки геймпада
	public bool gamepadActive = false;
	public float gamepadSensitivity = 1f;
	public string fireButton = GamepadFireButtons.Right_Trigger;
	// Лимит FPS
	public int fpsLimit = 300;
	// Настройки оружия
	public bool lightningGunSound = true;
}

/// <summary>
/// A reference type, so a colour read from the file can be null. Values are copied into
/// UnityEngine.Color when applied.
/// </summary>
[System.Serializable]
public class ColorRGBA {
	public float r;
	public float g;
	public float b;
	public float a;

	public ColorRGBA (float r, float g, float b, float a) {
		this.r = r;
		this.g = g;
		this.b = b;
		this.a = a;
	}
}
