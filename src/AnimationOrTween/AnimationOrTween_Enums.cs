namespace AnimationOrTween
{
	/// <summary>
	/// Event that will trigger the Animation.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// Input event that starts the animation; the True and False variants fire on only one
		/// state of the event.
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
		OnSelectFalse,
	}

	/// <summary>
	/// Direction that the Animation will play.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Values are signed so that Reverse and Forward negate each other.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Animation enabling conditions.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}

	/// <summary>
	/// Animation disabling conditions.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Signs match Direction, so a direction can be compared directly against the one after
		/// which to disable.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
