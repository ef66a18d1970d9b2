namespace QueryBuilder.Diagram.Core
{
    /// <summary>
	/// Possible TipPosition values.
	/// </summary>
	public enum TipPosition
	{
		/// <summary>
		/// Automatically determine the optimal position
		/// </summary>
		AutoPosition,
		/// <summary>
		/// Show ToolTipX at the top left position.
		/// </summary>
		TopLeft,
		/// <summary>
		/// Show ToolTipX at the top center position.
		/// </summary>
		TopCenter,
		/// <summary>
		/// Show ToolTipX at the top right position.
		/// </summary>
		TopRight,
		/// <summary>
		/// Show ToolTipX at the right center position.
		/// </summary>
		RightCenter,
		/// <summary>
		/// Show ToolTipX at the bottom right position.
		/// </summary>
		BottomRight,
		/// <summary>
		/// Show ToolTipX at the bottom center position.
		/// </summary>
		BottomCenter,
		/// <summary>
		/// Show ToolTipX at the bottom left position.
		/// </summary>
		BottomLeft,
		/// <summary>
		/// Show ToolTipX at the left center position.
		/// </summary>
		LeftCenter
	}
}
