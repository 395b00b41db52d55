namespace AnimationOrTween
{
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
	}
	
	/// <summary>
	/// Direction indicates whether the Tween moves forward, reverses, or is toggled based on where it currently is.
	/// </summary>
	
	public enum Direction
	{
		/// <summary>
		/// Signed values let the direction serve as a sign: Reverse is -1, Forward is 1.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
	
	/// <summary>
	/// What to do if the target game object is currently disabled.
	/// </summary>
	
	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay,
	}

	/// <summary>
	/// What to do with the target game object after the tween has finished.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Values mirror Direction, so each condition matches the direction with the same number.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
