using UnityEngine;

public class Chapter1StaticController : MonoBehaviour
{
    /// <summary>
    /// Static, so chapter 1's stars and scores are shared without an instance and carry over
    /// between scenes. One slot per lesson of the chapter's five.
    /// </summary>
    public static int[] currentStar = new int[5];
    public static int[] lessonScore = new int[5];
    public static int CurrentLesson;
}
