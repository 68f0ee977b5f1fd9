/*
 * Event kinds listed in a fixed order; with no explicit values, OnClick is 0 and each later member
 * counts up by one.
 */
namespace AnimationOrTween
{
	/// <summary>
	/// Event notification triggering condition.
	/// </summary>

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
}
