using UnityEngine;

/// <summary>
/// One picture-word question: the picture, the answer in one or two words, and the letters offered
/// as choices.
/// </summary>
[System.Serializable]
public class PictureWord
{
    public Sprite img;
    public string answer;
    public string answer2;
    public char[] randomletter;
}
