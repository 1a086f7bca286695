/*
 * Holds string constants, each equal to its field name except water_ball, which is "waterBall";
 * being const, their values are copied into any code that uses them.
 */
using UnityEngine;

public class Tags{
	public const string game = "game";
	public const string gameUi = "gameUi";
	public const string guide = "guide";
	public const string holdLine="holdLine";
	public const string drawPolygon = "drawPolygon";
	public const string cat = "cat";
	public const string hook = "hook";
	public const string platform_fixed = "platform_fixed";
	public const string platform_dynamic = "platform_dynamic";
	public const string rocket = "rocket";
	public const string bomb = "bomb";
	public const string water_ball = "waterBall";
	public const string ball = "ball";
	public const string fixed_disable = "fixed_disable";
	public const string fixed_anchor = "fixed_anchor";
	public const string fan = "fan";
}
