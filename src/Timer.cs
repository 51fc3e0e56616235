/*
 * Counts the shared static initialTime down while finished is false, writing mm:ss into timerText.
 * When time runs out it calls restartGame once on a JetpackGameController or LogicFormGame found
 * on the same object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Timer : MonoBehaviour
{
    public Text timerText;

    public static float startTime;
    public static string seconds;
    public static string minutes;
    bool callOnce = false;
    public static float initialTime = 0.0f;
    public bool finished;

    private void Awake()

    {
        // The countdown waits until setTimer(false) is called.
        finished = true;

    }
    void Start()
    {
    }

    void Update()
    {

        // initialTime is static, so every Timer shares one value and it keeps its count across
        // scene loads.
        if (finished == false && initialTime > 0.0f)
        {
            initialTime -= Time.deltaTime;
            // Example: 125.6 gives minutes "2" and seconds "5" (whole seconds), shown as "02:05".
            minutes = ((int)initialTime / 60).ToString();
            seconds = ((int)initialTime % 60).ToString();
            timerText.text = minutes + ":" + seconds;

            if ((int)initialTime / 60 < 10)
            {
                if (initialTime % 60 < 10)
                {
                    timerText.text = "0" + minutes + ":" + "0" + seconds;
                }
                else
                {
                    timerText.text = "0" + minutes + ":" + seconds;
                }
            }
            else
            {
                timerText.text = minutes + ":" + seconds;
            }

        }
        else if (initialTime <= 0.0f && callOnce == false)
        {

            // The jetpack game gets a fresh 180 seconds; callOnce still stops this instance from
            // restarting it again.
            if (this.GetComponent<JetpackGameController>() != null)
            {
                this.GetComponent<JetpackGameController>().restartGame();
                initialTime = 180.0f;
            }

            if (this.GetComponent<LogicFormGame>() != null)
            {
                this.GetComponent<LogicFormGame>().restartGame();
            }

            callOnce = true;
        }
    }

    public void setTimer(bool setter)
    {
        finished = setter;
    }
}
