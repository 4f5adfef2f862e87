/*
 * State gives the integer codes 0 to 4 stored in Globals.gameState; PurchasedItems holds purchase
 * flags that start false.
 */
using System;

[Serializable]
public class State
{
	/// <summary>
	/// No initializer, so menu is 0.
	/// </summary>
	[NonSerialized]
	public static int menu;
	[NonSerialized]
	public static int game = 1;
	[NonSerialized]
	public static int pause = 2;
	[NonSerialized]
	public static int gameOver = 3;
	[NonSerialized]
	public static int animation = 4;
}

[Serializable]
public class PurchasedItems
{
	[NonSerialized]
	public static bool levelHex;
	[NonSerialized]
	public static bool levelPlastic;
	[NonSerialized]
	public static bool levelSnow;
	[NonSerialized]
	public static bool timeInfinity;
	[NonSerialized]
	public static bool warpInfinity;
}
