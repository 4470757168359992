namespace AnimationOrTween
{
    /// <summary>
    /// The type of event on which to trigger the animation.
    /// </summary>
    public enum Trigger
    {
        /// <summary>
        /// There are no explicit numbers, and Unity stores enum fields as integers, so new members
        /// belong at the end.
        /// </summary>
        OnClick,
        OnHover,
        OnPress,
        OnHoverTrue,
        OnHoverFalse,
        OnPressTrue,
        OnPressFalse,
        OnActivate,
        OnActivateTrue,
        OnActivateFalse,
        OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse
    }
}
