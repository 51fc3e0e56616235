/*
 * Passes its dialogue to the first DialogueManager found when triggered.
 */
using UnityEngine;

public class DialogueTrigger : MonoBehaviour
{
    public Dialogues dialogue;

    public void TriggerDialogue()
    {
        FindObjectOfType<DialogueManager>().StartDialogue(dialogue);
    }

    
}
