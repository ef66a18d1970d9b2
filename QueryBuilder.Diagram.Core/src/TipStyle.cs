namespace QueryBuilder.Diagram.Core
{
	/// <summary>
	/// Specifies background and text color.
	/// </summary>
	public enum TipStyle
	{
		/// <summary>
		/// Tool tip appears in light cyan with black text
		/// </summary>
		Default,
		/// <summary>
		/// Tool tip appears in solid color with white text
		/// </summary>
		Solid,
		/// <summary>
		/// Tool tip appears in gradient background color with black text
		/// </summary>
		Gradient,
		/// <summary>
		/// Tool tip appears in mirrored gradient background color with black text
		/// </summary>
		Mirror,
		/// <summary>
		/// Tool tip has glass-like appearance.
		/// </summary>
		Glass,
		/// <summary>
		/// Tool tip has a graphical background.
		/// </summary>
		Graphical,
		/// <summary>
		/// Tool tip is owner drawn
		/// </summary>
		OwnerDrawn
	}
}
