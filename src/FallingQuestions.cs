/*
 * Serializable data for one question: a fact and an image, with up to six labelled buttons A to F,
 * each flagged true or false.
 */
using UnityEngine;

[System.Serializable]
public class FallingQuestions
{
    public string fact;
    public Sprite img;
    public bool AisTrue;
    public bool BisTrue;
    public bool CisTrue;
    public bool DisTrue;
    public bool EisTrue;
    public bool FisTrue;
    public string Abutton;
    public string Bbutton;
    public string Cbutton;
    public string Dbutton;
    public string Ebutton;
    public string Fbutton;
}
