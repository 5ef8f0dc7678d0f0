/*
 * Holds a note that the Inspector edits in a multi-line text box.
 */
using UnityEngine;

public class SelfDescription : MonoBehaviour
{
    [Multiline]
    public string description;
}
