/// <summary>
/// Control state.
/// </summary>
public enum ControlState
{
	/// <summary>
	/// Listed first, so an unassigned ControlState defaults to WaitingForFirstTouch.
	/// </summary>
	WaitingForFirstTouch,
	WaitingForSecondTouch,
	MovingCharacter,
	WaitingForMovement,
	ZoomingCamera,
	RotatingCamera,
	WaitingForNoFingers
}
