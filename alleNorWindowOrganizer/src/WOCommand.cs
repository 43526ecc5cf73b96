namespace alleNor.WindowOrganizer
{
	/// <summary>
	/// The commands that <see cref="WOController.OrganizeWindow"/> carries out.
	/// </summary>
	public enum WOCommand
	{
		/// <summary>
		/// Moves the window to another display; its argument is the display's 1-based number, counted from the left.
		/// </summary>
		MoveToMonitor
	}
}
