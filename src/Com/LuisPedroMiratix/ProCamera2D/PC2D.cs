/*
 * Defines hook interfaces and plain data structs. Four interfaces take the frame's deltaTime and
 * return an adjusted position or size, either by changing a delta or by overriding the whole
 * value. Two more are plain callbacks run before and after a move. Each interface carries its own
 * integer order property, so several implementers can be sorted. The structs only hold data: four
 * corner points, vertical and horizontal flags per corner, and optional limits for each side.
 */
using UnityEngine;
using System;

namespace Com.LuisPedroMiratix.ProCamera2D
{
	public interface IPositionDeltaChanger
	{
		Vector3 AdjustDelta(float deltaTime, Vector3 originalDelta);
		int PDCOrder{ get; set; }
	}

	public interface ISizeDeltaChanger
	{
		float AdjustSize(float deltaTime, float originalDelta);
		int SDCOrder{ get; set; }
	}

	public interface IPositionOverrider
	{
		Vector3 OverridePosition(float deltaTime, Vector3 originalPosition);
		int POOrder{ get; set; }
	}

	public interface ISizeOverrider
	{
		float OverrideSize(float deltaTime, float originalSize);
		int SOOrder { get; set; }
	}

	public interface IPreMover
	{
		void PreMove(float deltaTime);
		int PrMOrder{ get; set; }
	}

	public interface IPostMover
	{
		void PostMove(float deltaTime);
		int PMOrder{ get; set; }
	}

	public struct RaycastOrigins
	{
		public Vector3 TopRight, TopLeft, BottomRight, BottomLeft;
	}

	public struct CameraCollisionState
	{
		public bool VTopLeft;
		public bool HTopLeft;
		public bool VTopRight;
		public bool HTopRight;
		public bool VBottomLeft;
		public bool HBottomLeft;
		public bool VBottomRight;
		public bool HBottomRight;
	}

	public struct NumericBoundariesSettings
	{
		public bool UseNumericBoundaries;
		public bool UseTopBoundary;
		public float TopBoundary;
		public bool UseBottomBoundary;
		public float BottomBoundary;
		public bool UseLeftBoundary;
		public float LeftBoundary;
		public bool UseRightBoundary;
		public float RightBoundary;
	}

	/// <summary>
	/// Serializable so Unity can store it in inspector fields; Range keeps each amplitude between 0
	/// and 100 there.
	/// </summary>
	[Serializable]
	public struct ConstantShakeLayer
	{ 
		[MinMaxSlider(0.001f, 10f)] public Vector2 Frequency;
		[Range(0.0f, 100f)] public float AmplitudeHorizontal;
		[Range(0.0f, 100f)] public float AmplitudeVertical;
		[Range(0.0f, 100f)] public float AmplitudeDepth;
	}
}
