/*
 * Enums for what starts an animation or tween, which way it plays, and how its object is enabled
 * before or disabled after playback.
 */
namespace AnimationOrTween
{
    [DoNotObfuscateNGUI]
    public enum Trigger
    {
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
        OnSelectFalse,
    }

    [DoNotObfuscateNGUI]
    public enum Direction
    {
        /// <summary>
        /// Reverse and Forward are -1 and 1, so the value can act as a sign; Toggle, 0, is the
        /// default.
        /// </summary>
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    [DoNotObfuscateNGUI]
    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay,
        IgnoreDisabledState,
    }

    [DoNotObfuscateNGUI]
    public enum DisableCondition
    {
        /// <summary>
        /// These match Direction.Reverse and Direction.Forward by number; DoNotDisable, 0, is the
        /// default.
        /// </summary>
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }
}
