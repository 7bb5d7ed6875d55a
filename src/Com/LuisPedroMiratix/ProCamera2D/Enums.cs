/*
 * Declares named option sets for scaling, fitting, movement planes, easing, follow axes,
 * transition effects, rail triggers and trigger shapes; only TriggerShape pins explicit values,
 * CIRCLE 0 and RECTANGLE 1.
 */
using UnityEngine;

namespace Com.LuisPedroMiratix.ProCamera2D
{
	public enum AutoScaleMode
	{
		None,
		Floor,
		Ceil,
		Round
	}

	public enum ContentFitterMode
	{
		AspectRatio,
		FixedWidth,
		FixedHeight
	}

	public enum MovementAxis
	{
		XY,
		XZ,
		YZ
	}

	public enum EaseType
	{
        EaseInOut, 
        EaseOut, 
        EaseIn,
        Linear
	}

	public enum FollowMode
	{
		BothAxis, 
		HorizontalAxis, 
		VerticalAxis
	}


	public enum TransitionsFXShaders
	{
		Fade,
		Circle,
		Shutters,
		Wipe,
		Blinds,
		Texture
	}

	public enum TransitionFXSide
	{
		Left,
		Right,
		Up,
		Down
	}

	public enum TransitionFXDirection
	{
		Horizontal,
		Vertical
	}

	public enum TriggerRailsMode
	{
		Disable,
		Enable
	}

	public enum TriggerShape
	{
		CIRCLE = 0,
		RECTANGLE = 1
	}
}
