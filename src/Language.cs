/// <summary>
/// Two language values, english and russian.
/// </summary>
public enum Language
{
	english,
	russian
}
