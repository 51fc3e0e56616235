using UnityEngine;

/// <summary>
/// One true-or-false question. isTrueAns and isFalseAns are the labels shown on the two buttons.
/// </summary>
[System.Serializable]
public class Questions
{

    public string fact;
    public Sprite img;
    public bool isTrue;
    public string isTrueAns;
    public string isFalseAns;
}

/// <summary>
/// The Unity lifecycle methods are empty, so this component does nothing at runtime.
/// </summary>
public class QuestionsDrill : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

}
