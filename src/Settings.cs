using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Enemy type.
/// </summary>
public enum EnemyType {
	/// <summary>
	/// Values number from 0 in declaration order; Unity stores enum fields as integers, so
	/// reordering changes saved data.
	/// </summary>
	melee,
	ranged
}

/// <summary>
/// Projectile type.
/// </summary>
public enum ProjectileType
{
	bullet,
	enemy,
	rocket,
	grenade
}

/// <summary>
/// Weapon type.
/// </summary>
public enum WeaponType
{
	knife,
	pistol,
	shotgun,
	rifle,
	sniper,
	grenadelauncher,
	rocketlauncher
}

/// <summary>
/// Aesthetic set, holds variable values that should correlate with each other, i.e. for the 'Dark' set all variable's RGB values should be very dark.
/// </summary>
public enum AestheticSet
{
	/// <summary>
	/// Adding or reordering sets shifts every later integer value.
	/// </summary>
	Red,
	Purple,
	Brown,
	Blue,
	Dark,
	Darker,
	Green,
	PoisonGreen
}

/// <summary>
/// Build indices of the scenes that the menu loads by name.
/// </summary>
public enum SceneList
{
	Intro = 1,
	SewerLevelEndless = 2
}
