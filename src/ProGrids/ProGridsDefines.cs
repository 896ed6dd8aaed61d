using UnityEngine;

/// <summary>
/// Contains an enum that defines the Unit settings.
/// </summary>
namespace ProGrids
{
	/// <summary>
	/// Axis constraint settings.
	/// </summary>
	public enum Axis
	{
		/// <summary>
		/// No constraint.
		/// </summary>
		None = (0),
		/// <summary>
		/// X constraint.
		/// </summary>
		X = (1 << 0),
		/// <summary>
		/// Y constraint.
		/// </summary>
		Y = (1 << 1),
		/// <summary>
		/// Z constraint.
		/// </summary>
		Z = (1 << 2),
		/// <summary>
		/// Negative X constraint.
		/// </summary>
		NegX = (1 << 3),
		/// <summary>
		/// Negative Y constraint.
		/// </summary>
		NegY = (1 << 4),
		/// <summary>
		/// Negative Z constraint.
		/// </summary>
		NegZ = (1 << 5)
	}

	/// <summary>
	/// Unit settings for the Unity distance unit.
	/// </summary>
	public enum SnapUnit
	{
		/// <summary>
		/// Meter Distance
		/// </summary>
		Meter = 0,

		/// <summary>
		/// Centimeter Distance
		/// </summary>
		Centimeter = 1,

		/// <summary>
		/// Millimeter Distance
		/// </summary>
		Millimeter = 2,

		/// <summary>
		/// Inch Distance
		/// </summary>
		Inch = 3,

		/// <summary>
		/// Foot Distance
		/// </summary>
		Foot = 4,

		/// <summary>
		/// Yard Distance
		/// </summary>
		Yard = 5,

		/// <summary>
		/// Ultra galactic distance
		/// </summary>
		Parsec = 6
	}
}
