/// <summary>
/// A tutorial listener: a component registered in Tutorial.lTutorials that re-applies the current
/// tutorial stage and step whenever Tutorial.DoMagic or DoMagicStep runs.
/// </summary>
public interface ITutorial
{
	void SetState();
}
