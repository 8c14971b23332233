namespace EditedMatch
{
	/// <summary>
	/// The cartoon shown with a match popup: the coach poses and each boss winning or losing.
	/// </summary>
	public enum PopupType
	{
		None,
		CoachPose1,
		CoachPose2,
		AndersenWin,
		AndersenLose,
		HardemWin,
		HardemLose,
		KareemWin,
		KareemLose,
		MingWin,
		MingLose,
		RodmanWin,
		RodmanLose
	}
}
