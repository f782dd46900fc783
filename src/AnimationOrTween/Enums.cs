namespace AnimationOrTween
{
/// <summary>
/// Direction the animation should play in.
/// </summary>

public enum Direction
{
	/// <summary>
	/// The values are signs, so a direction can be multiplied or compared with 0.
	/// </summary>
	Reverse	= -1,
	Toggle	= 0,
	Forward = 1,
    
}

/// <summary>
/// Should the target be disabled when the animation finishes playing when going in reverse?
/// </summary>

public enum DisableCondition
{
	/// <summary>
	/// Uses the same signs as Direction: 1 matches Forward and -1 matches Reverse.
	/// </summary>
	DoNotDisable			= 0,
	DisableAfterForward		= 1,
	DisableAfterReverse		= -1,
}

/// <summary>
/// Should the target be enabled prior to starting the animation?
/// </summary>

public enum EnableCondition
{
	DoNothing				= 0,
	EnableThenPlay			= 1,
	/// <summary>
	/// IgnoreDisabledState is 2, outside the sign scheme, so it is not a direction.
	/// </summary>
	IgnoreDisabledState		= 2,
}

/// <summary>
/// Activation trigger
/// </summary>

public enum Trigger
{
	/// <summary>
	/// The numeric values may be stored as serialized fields, so new entries go at the end and
	/// existing numbers stay fixed.
	/// </summary>
	OnClick			= 0,
	OnHover			= 1,
	OnPress			= 2,
	OnHoverTrue		= 3,
	OnHoverFalse	= 4,
	OnPressTrue		= 5,
	OnPressFalse	= 6,
	OnActivate		= 7,
	OnActivateTrue	= 8,
	OnActivateFalse	= 9,
	OnDoubleClick	= 10,
	OnSelect		= 11,
	OnSelectTrue	= 12,
	OnSelectFalse	= 13,
    
}
}
