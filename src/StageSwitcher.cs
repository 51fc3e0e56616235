/*
 * Editor-made asset; moveToScene loads, by name, whichever scene sceneName holds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[CreateAssetMenu(fileName = "New StageSwitcher", menuName = "StageSwitcher")]
public class StageSwitcher : ScriptableObject
{
    public string sceneName;

    public void moveToScene()
    {
        SceneManager.LoadScene(sceneName);
    }
}
