/// <summary>
/// The games whose mouse sensitivity the options can take over.
/// </summary>
public enum Game
{
	cs_go,
	overwatch,
	battlefield4,
	paladins
}
