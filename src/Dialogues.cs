/*
 * Editor-created asset holding a character name and multi-line dialogue sentences.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "new dialogue", menuName = "dialogue")]
public class Dialogues : ScriptableObject
{
    public string charName;
    [TextArea(3, 10)]
    public string[] senctences;
}
