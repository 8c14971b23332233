/// <summary>
/// An object of the match that freezes while the game is paused.
/// </summary>
public interface IPause
{
	void OnPause();
	void OnResum();
}
