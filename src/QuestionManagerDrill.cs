/*
 * A plain data holder for a three-choice question that uses sprite images on its buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestionManagerDrill
{
    public string fact;
    public Sprite img;
    public bool AisTrue;
    public bool BisTrue;
    public bool CisTrue;
    public Sprite Abutton;
    public Sprite Bbutton;
    public Sprite Cbutton;

}
