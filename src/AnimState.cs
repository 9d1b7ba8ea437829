/// <summary>
/// Character animation states. Each name is also the animation clip's name (state.ToString()).
/// </summary>
public enum AnimState
{
	Idle,
	Attack01,
	Attack02,
	Attack05,
	Damage,
	Dead,
	Run,
	Waiting,
	Ready2Fight
}
