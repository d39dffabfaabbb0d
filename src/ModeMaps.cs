using System;
using System.Collections.Generic;

/// <summary>
/// One mode's maps: the scene names to load and the names the menu shows, with the points a hit
/// gives and a miss takes.
/// </summary>
[Serializable]
public class ModeMaps
{
	public GameMode mode;
	public string modeName;
	public List<string> scene_names;
	public List<string> menu_names;
	public int pointsPerHit;
	public int pointsPerMiss;
}
