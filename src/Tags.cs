/*
 * Holds string constants for material, unit and boss tags, each equal to its own field name.
 * Comparing against these fields instead of literals keeps each tag spelled in one place.
 */
using UnityEngine;

public class Tags{
	public static string mat_dirt="mat_dirt";
	public static string mat_metal="mat_metal";
	public static string mat_concrete="mat_concrete";
	public static string mat_wood="mat_wood";
	public static string mat_pawn="mat_pawn";
	public static string unit_target="unit_target";
	public static string unit_bot="unit_bot";
	public static string mat_zombie="mat_zombie";
	public static string boss_mat_metal="boss_mat_metal"; 
	public static string boss_mat_pawn="boss_mat_pawn"; 
	public static string mat_bulletproof="mat_bulletproof"; 

}
