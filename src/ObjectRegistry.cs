using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Live objects by kind; each adds and removes itself.
/// </summary>
public static class ObjectRegistry
{
	public static List<Bullet> bullets = new List<Bullet>();
	public static List<WalkyDude> dudes = new List<WalkyDude>();
	public static List<WalkyDude> critters = new List<WalkyDude>();
	public static List<WalkyDude> enemies = new List<WalkyDude>();
	public static SpawnPoint spawnPoint;
}
