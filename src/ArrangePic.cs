using UnityEngine;

/// <summary>
/// One arrange-the-pictures question: the images, in the order the holder's children show them.
/// </summary>
[System.Serializable]
public class ArrangePic
{
    public Sprite[] images;
}
