namespace AnimationOrTween
{
    /// <summary>
    /// Animation's play direction.
    /// </summary>
    public enum Direction
    {
        /// <summary>
        /// Signed values: the sign gives the direction, and 0 means toggle.
        /// </summary>
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }
}
