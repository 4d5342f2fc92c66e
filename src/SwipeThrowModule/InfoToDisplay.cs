namespace SwipeThrowModule
{
	/// <summary>
	/// What a ThrowInfoBar shows: the swipe's force or its lateral direction.
	/// </summary>
	public enum InfoToDisplay
	{
		Force,
		Direction
	}
}
