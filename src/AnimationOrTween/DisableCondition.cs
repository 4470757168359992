namespace AnimationOrTween
{
    /// <summary>
    /// When the animation reaches the beginning or the end in the play direction, it can disable itself.
    /// </summary>
    public enum DisableCondition
    {
        /// <summary>
        /// Values mirror Direction: -1 is reverse, 1 is forward, 0 is none.
        /// </summary>
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }
}
