/// <summary>
/// Static, so the lesson's mission state carries over between scenes. missionCount starts at
/// mission 1; mission turns true once the last mission is done.
/// </summary>
public class LessonStatic
{
    public static bool mission;
    public static int missionCount = 1;
}
