/*
 * Keeps the best score for each mode, difficulty and map in a list saved as JSON in highscores.dat
 * under the common documents folder. Start makes the first instance persistent and loads the list.
 * A missing or unreadable file rebuilds the table from GameManager.modeMaps, seeds it from
 * PlayerPrefs and writes it back. SetScore only ever raises a stored score and saves the file
 * after each change.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System;

/// <summary>
/// One table entry. In a rebuilt table, difficulty is 0, 1 or 2.
/// </summary>
[Serializable]
public class Highscore
{
	public GameMode mode = GameMode.classic;
	public string map = string.Empty;
	public int difficulty;
	public float score;
}

/// <summary>
/// JsonUtility needs an object at the top level, so the list is wrapped in this class.
/// </summary>
[Serializable]
class HighScoresData
{
	public List<Highscore> scores;
}

public class HighScoresManager : MonoBehaviour
{
	public static HighScoresManager instance;
	List<Highscore> scores;

	/// <summary>
	/// LoadScores may read GameManager.getInstance, which GameManager sets in Awake; Unity runs
	/// that before any Start.
	/// </summary>
	void Start()
	{
		if (instance == null)
		{
			DontDestroyOnLoad (this.gameObject);
			instance = this;
		} else {
			DestroyImmediate (this.gameObject);
		}
		LoadScores ();
	}
	
	/// <summary>
	/// Returns 0 when no entry matches, so a combination never played reads as 0.
	/// </summary>
	public float GetHighscore(GameMode _mode,int _difficulty,string _map)
	{
		print (_mode+" "+_difficulty + " " + _map);
		if (scores.Exists(t=>t.mode == _mode && t.difficulty == _difficulty && t.map == _map))
		{
			print("asdasd");
			return scores.First (t=>t.mode == _mode && t.difficulty == _difficulty && t.map == _map).score;
		}
		print("asdad");
		return 0;
	}

	/// <summary>
	/// A new combination is added and saved even with a score of 0. For example, if 120 is stored,
	/// 100 changes nothing and writes nothing, while 150 replaces it and saves.
	/// </summary>
	public void SetScore(GameMode _mode,int _difficulty, string _map,float _score)
	{
		if (!scores.Exists(t=>t.mode == _mode && t.difficulty == _difficulty && t.map == _map))
		{
			scores.Add(new Highscore(){mode = _mode, difficulty = _difficulty, map = _map, score = _score});
			SaveScores();
		}
		else
		{
			if (scores.Find(t=>t.mode == _mode && t.difficulty == _difficulty && t.map == _map).score < _score)
			{
				scores.Find(t=>t.mode == _mode && t.difficulty == _difficulty && t.map == _map).score = _score;
				SaveScores();
			}
		}
	}

	/// <summary>
	/// File.WriteAllText does not create folders, so the directory is made first. The whole list
	/// then overwrites the file.
	/// </summary>
	private void SaveScores()
	{
        if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + "/My Games/Aim Hero"))
        {
            System.IO.Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + "/My Games/Aim Hero");
        }
		HighScoresData data = new HighScoresData ();
		data.scores = scores;
		File.WriteAllText(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + "/My Games/Aim Hero/highscores.dat", JsonUtility.ToJson(data));
	}

	/// <summary>
	/// Malformed JSON throws ArgumentException, and both that and a null list fall back to a
	/// rebuilt table.
	/// </summary>
	private void LoadScores()
	{
		string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + "/My Games/Aim Hero/highscores.dat";
		if (File.Exists (path))
		{
			HighScoresData data = null;
			try
			{
				data = JsonUtility.FromJson<HighScoresData>(File.ReadAllText(path));
			}
			catch (ArgumentException)
			{
				data = null;
			}
			if (data != null && data.scores != null)
			{
				scores = data.scores;
			}
			else
			{
				ResetHighscores ();
			}
		}
		else
		{
			ResetHighscores ();
		}
	}
	/// <summary>
	/// Builds one entry per map per difficulty from 0 to 2; for example, two modes with three maps
	/// each give 18 entries. Saving at the end means the next start reads the file instead of
	/// rebuilding.
	/// </summary>
	void ResetHighscores()
	{
		scores = new List<Highscore>();
		for (int i = 0; i < GameManager.getInstance.modeMaps.Count; i++) {
			for (int j = 0; j < GameManager.getInstance.modeMaps[i].scene_names.Count; j++) {
				for (int q = 0; q < 3; q++) {
					scores.Add (new Highscore(){ mode = GameManager.getInstance.modeMaps[i].mode, difficulty = q, map = GameManager.getInstance.modeMaps[i].scene_names[j] });
				}		
			}		
		}
   
        // Each key is a prefix plus the difficulty, such as "a_plant_simple1" + 0 giving
        // "a_plant_simple10", and its integer goes to the matching entry. The named map must be in
        // modeMaps, or Find returns no entry.
        for (int i = 0; i < 3; i++)
		{
            if (PlayerPrefs.HasKey("a_plant_simple1"+i))
			{
                scores.Find(t => t.mode == GameMode.classic && t.difficulty == i && t.map == "simple_a_plant").score = PlayerPrefs.GetInt("a_plant_simple1"+i);
            }
        }
		for (int i = 0; i < 3; i++)
		{
            if (PlayerPrefs.HasKey("b_plant_simple1" + i))
			{
                scores.Find(t => t.mode == GameMode.classic && t.difficulty == i && t.map == "simple_b_plant").score = PlayerPrefs.GetInt("b_plant_simple1" + i);
            }
        }
		for (int i = 0; i < 3; i++)
		{
            if (PlayerPrefs.HasKey("box_long_simple1" + i))
			{
                scores.Find(t => t.mode == GameMode.classic && t.difficulty == i && t.map == "simple_box_long").score = PlayerPrefs.GetInt("box_long_simple1" + i);
            }
        }
		
		for (int i = 0; i < 3; i++) {
            if (PlayerPrefs.HasKey("hall_strafing2" + i))
			{
                scores.Find(t => t.mode == GameMode.strafing && t.difficulty == i && t.map == "strafing_hall").score = PlayerPrefs.GetInt("hall_strafing2" + i);
            }
        }

		 for (int i = 0; i < 3; i++)
		{
            if (PlayerPrefs.HasKey("b_plant_penta3" + i))
			{
                scores.Find(t => t.mode == GameMode.penta && t.difficulty == i && t.map == "penta_b_plant").score = PlayerPrefs.GetInt("b_plant_penta3" + i);
            }
        }

		for (int i = 0; i < 3; i++)
		{
            if (PlayerPrefs.HasKey("a_plant_penta3" + i))
			{
                scores.Find(t => t.mode == GameMode.penta && t.difficulty == i && t.map == "penta_a_plant").score = PlayerPrefs.GetInt("a_plant_penta3" + i);
            }
        }
		
		for (int i = 0; i < 3; i++)
		{
            if (PlayerPrefs.HasKey("box_long_penta3" + i))
			{
                scores.Find(t => t.mode == GameMode.penta && t.difficulty == i && t.map == "penta_box_long").score = PlayerPrefs.GetInt("box_long_penta3" + i);
            }
        }

		 for (int i = 0; i < 3; i++) {
            if (PlayerPrefs.HasKey("hall_reflex4" + i))
			{
                scores.Find(t => t.mode == GameMode.reflex && t.difficulty == i && t.map == "reflex_hall").score = PlayerPrefs.GetInt("hall_reflex4" + i);
            }
        }
      
	
	    for (int i = 0; i < 3; i++) {			
			if (PlayerPrefs.HasKey("hall_classic5" + i))
			{
                scores.Find(t => t.mode == GameMode.classic && t.difficulty == i && t.map == "classic_hall").score = PlayerPrefs.GetInt("hall_classic5" + i);
            }
		}
		
      
        for (int i = 0; i < 3; i++)
		{            
            if (PlayerPrefs.HasKey("hall_fastaim6" + i))
			{
                scores.Find(t => t.mode == GameMode.fast_aim && t.difficulty == i && t.map == "fast_aim_hall").score = PlayerPrefs.GetInt("hall_fastaim6" + i);
            }
        }
        print("asdasda");
        SaveScores ();
	}
}
