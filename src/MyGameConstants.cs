/*
 * Shared static game state: control mode, button visibility, and kill, enemy and health counts.
 * The values persist across scene loads until something assigns them again.
 */
using UnityEngine;

public class MyGameConstants
{
    public enum ControlState
    { sharkControls, IslandControls, MixhuntingControls }

    public static bool buttons_Visible = true;

    public static int Total_Fish_To_Be_Killed;
    public static int total_Enemies;
    public static int enemyHealth;
    public static ControlState currentControls;
}
