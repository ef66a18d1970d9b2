namespace QueryBuilder.Diagram.Core
{
    /// <summary>
	/// Possible GradientStyle values.
	/// </summary>
	public enum GradientStyle
	{
		/// <summary>
		/// Linear vertical gradient. Background color varies from top to bottom.
		/// </summary>
		LinearVertical,
		/// <summary>
		/// Linear horizontal gradient. Background color varies from left to right.
		/// </summary>
		LinearHorizontal,
		/// <summary>
		/// Backward diagonal gradient. Background color varies from northeast to southwest.
		/// </summary>
		BackwardDiagonal,
		/// <summary>
		/// Forward diagonal gradient. Background color varies from northwest to southeast.
		/// </summary>
		ForwardDiagonal,
		/// <summary>
		/// Horizontal tube gradient.
		/// </summary>
		HorizontalTube,
		/// <summary>
		/// Vertical tube gradient.
		/// </summary>
		VerticalTube,
		/// <summary>
		/// Bell-shaped gradient. Center is the base color and the gradient fades out toward the corners.
		/// </summary>
		FloatingBoxed,
		/// <summary>
		/// Blend triangular. Cener is the brightest and gradient progress toward the corners.
		/// </summary>
		BlendTriangular,
		/// <summary>
		/// Sigma bell-shaped. Light colored corners and darker center.
		/// </summary>
		SigmaBellShape
	}
}
