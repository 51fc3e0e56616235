/*
 * A four-choice question that adds a fourth answer to the three-choice fields.
 */
using UnityEngine;

[System.Serializable]

public class QuestionsHard : QuestionsMed
{
   
    [Header("Hard")]
    public bool DisTrue;
    public string Dbutton;
}
