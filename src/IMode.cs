/// <summary>
/// What GameManager sends every mode controller.
/// </summary>
public interface IMode
{
	void StartMode();
	void StopMode();
}
