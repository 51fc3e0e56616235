/*
 * A serializable three-choice question with a multi-line fact, an image, a truth flag for each
 * option and button labels.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class QuestionsMed
{
    [TextArea(3, 10)]
    public string fact;
    public Sprite img;
    public bool AisTrue;
    public bool BisTrue;
    public bool CisTrue;
    public string Abutton;
    public string Bbutton;
    public string Cbutton;
}
