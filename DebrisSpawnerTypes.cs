#region Using Statements
using UnityEngine;
#endregion Using Statements

/// <summary>
/// There are several types of debris spawners.  Those are seen below.
/// </summary>
public enum DebrisSpawnerType {Normal, Credits, HellMode, Tutorial};

/// <summary>
/// There are two general powerup types that need to be added to the game.
/// </summary>
public enum PowerUpType {FireExtinguisher, Capsule, SpaceRox};

/// <summary>
/// debris type.  These are the various debris types that can be spawned in the Debris Spawner class.
/// </summary>
public enum debrisType {normal, meteor, mine, rare, credits, explosion};
