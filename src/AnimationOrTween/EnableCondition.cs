namespace AnimationOrTween
{
    /// <summary>
    /// Whether to play the animation when the game object is enabled.
    /// </summary>
    public enum EnableCondition
    {
        /// <summary>
        /// Unity stores enum fields as integers, so these explicit numbers keep saved values
        /// stable.
        /// </summary>
        DoNothing = 0,
        EnableThenPlay = 1,
        IgnoreDisabledState = 2,
    }
}
