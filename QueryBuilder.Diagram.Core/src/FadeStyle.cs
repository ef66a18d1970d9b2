namespace QueryBuilder.Diagram.Core
{
    /// <summary>
	/// Possible FadeStyle values.
	/// </summary>
    public enum FadeStyle
    {
        /// <summary>
        /// No fade-in/out animation is performed. Note when ToolTipX is created in refresh mode, no initial
        /// fade-in animation is performed although Default style allows fade-out animation.
        /// </summary>
        Default,
        /// <summary>
        /// When displayed, ToolTipX fades in using phaser effect. It then fades out using phaser effect.
        /// Note that this style is only supported under Windows 2000 and Windows XP.
        /// </summary>
        Phaser,
        /// <summary>
        /// When displayed, ToolTipX fades in slowly. It then fades out slowly.
        /// </summary>
        Pulse
    }
}
