namespace QueryBuilder.Diagram.Core
{
    /// <summary>
	/// Standard Windows icons. Values should be compatible with values in <see cref="System.Windows.Forms.MessageBoxIcon"/>
	/// but MessageBox relies on user32.dll to load the icons. Besides, MessageBoxIcon does not have Security style icon. This
	/// is why OsIcon class is created separately.
	/// </summary>
	public enum OsIcon
	{
		/// <summary>
		/// No icon.
		/// </summary>
		None = 0,
		/// <summary>
		/// Security icon
		/// </summary>
		SecurityLarge = 32518,
		/// <summary>
		/// Large file icon
		/// </summary>
		FileLarge = 32512,
		/// <summary>
		/// Information icon
		/// </summary>
		InfoLarge = 32516,
		/// <summary>
		/// Warning icon
		/// </summary>
		WarningLarge = 32515,
		/// <summary>
		/// Error or Critical icon
		/// </summary>
		ErrorLarge = 32513,
		/// <summary>
		/// Help icon
		/// </summary>
		HelpLarge = 32514
	}
}
