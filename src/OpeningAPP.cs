/*
 * Launches another installed Android app through the Unity player's current activity. If the
 * package manager has no launch intent for that package, or the lookup throws, it opens a web page
 * instead.
 */
using UnityEngine;

public class OpeningAPP : MonoBehaviour
{
    public void OpenOthers()
    {
        bool Fail = false;

        string link = "kr.co.rallalio.altino";

        AndroidJavaClass UnityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = UnityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject intent = null;
        
        try
        {
            // getLaunchIntentForPackage returns null when the package is not installed, so the
            // null check below covers that case as well as the exception.
            intent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", link);
        }
        catch(System.Exception)
        {
            Fail = true;
        }

        if (Fail == true || intent == null)
        {

            Application.OpenURL("https://google.com");
        }
        else
        {
            currentActivity.Call("startActivity", intent);
        }

        // These wrap Java references and are released by hand; intent is disposed only when a
        // lookup produced one.
        UnityPlayerClass.Dispose();
        currentActivity.Dispose();
        packageManager.Dispose();
        if (intent != null)
        {
            intent.Dispose();
        }
    }

}
