using UnityEngine;
using UnityEngine.UI;

public class DialogueManager : MonoBehaviour
{
    public Text nameText;
    public Text dialogueText;

    /// <summary>
    /// Shows the speaker's name and the dialogue's sentences, one per line.
    /// </summary>
    public void StartDialogue(Dialogues dialogue)
    {
        nameText.text = dialogue.charName;
        dialogueText.text = string.Join("\n", dialogue.senctences);
    }
}
