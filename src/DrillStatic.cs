/*
 * Keeps one drill name in a static field shared across scripts.
 */
using UnityEngine.SceneManagement;

public class DrillStatic 
{
    public static string drillName;
}
