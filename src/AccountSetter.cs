/*
 * Loads and resets chapter-one progress held in PlayerPrefs. setEverything writes a fresh profile
 * for the given user, saves it, and then calls setChapter1. setChapter1 copies the stored star,
 * score and lesson values into the static fields of Chapter1StaticController.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class AccountSetter : MonoBehaviour
{
    private string username;
    private int score;
    private int accountStatus;
    private int firstLogged;
    private int chapter;
    private string cnode;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    

    void setUser(){ }

    public void setChapter1()
    {
        // Stars are read for lessons one to four; GetInt returns 0 for any key not yet stored.
        Chapter1StaticController.currentStar[0] = PlayerPrefs.GetInt("ch1l1Star");
        Chapter1StaticController.currentStar[1] = PlayerPrefs.GetInt("ch1l2Star");
        Chapter1StaticController.currentStar[2] = PlayerPrefs.GetInt("ch1l3Star");
        Chapter1StaticController.currentStar[3] = PlayerPrefs.GetInt("ch1l4Star");

        // Only three lesson scores are loaded, filling indices 0 to 2 of lessonScore.
        Chapter1StaticController.lessonScore[0] = PlayerPrefs.GetInt("ch1l1Score");
        Chapter1StaticController.lessonScore[1] = PlayerPrefs.GetInt("ch1l2Score");
        Chapter1StaticController.lessonScore[2] = PlayerPrefs.GetInt("ch1l3Score");
        Chapter1StaticController.CurrentLesson = PlayerPrefs.GetInt("ch1Lesson");

    }
    public void setChapter2()
    {

    }

    public void setChaper3()
    {

    }

    

    public void setEverything(string user)
    {
        PlayerPrefs.SetString("username", user);
        // The lesson counter starts at 1, while every star and score starts at 0, so a new profile
        // begins on the first lesson with nothing earned.
        PlayerPrefs.SetInt("ch1Lesson", 1);
        PlayerPrefs.SetInt("ch1l1Star", 0);
        PlayerPrefs.SetInt("ch1l2Star", 0);
        PlayerPrefs.SetInt("ch1l3Star", 0);
        PlayerPrefs.SetInt("ch1l4Star", 0);
        PlayerPrefs.SetInt("ch1l5Star", 0);
        PlayerPrefs.SetInt("ch1l1Score", 0);
        PlayerPrefs.SetInt("ch1l2Score", 0);
        PlayerPrefs.SetInt("ch1l3Score", 0);
        PlayerPrefs.SetInt("ch1l4Score", 0);
        PlayerPrefs.SetInt("ch1l5Score", 0);
        PlayerPrefs.SetInt("firstLogged", 1);
       
        // Save writes the reset values to storage, and setChapter1 then mirrors them into
        // Chapter1StaticController.
        PlayerPrefs.Save();
        setChapter1();
    }
}
