/// <summary>
/// The training modes. The menu passes these numbers to ModeSelectWindow.ShowGameMode.
/// </summary>
public enum GameMode
{
	classic,
	fast_aim,
	lightning_gun,
	penta,
	reflex,
	simple,
	sniper,
	strafing
}
