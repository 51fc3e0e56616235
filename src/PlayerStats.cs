/*
 * Static flags and numbers for player and lesson state, read by the player controllers.
 */
using UnityEngine;

public class PlayerStats
{
    public static bool carrying = false;
    public static bool grabbed = false;
    public static bool isTalking = false;
    
    public static bool onLadder;

    public static int LessonNumber;
    public static bool isAllowed;

    public static int grade;
    
    
}
