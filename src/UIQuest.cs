/*
 * Write-only properties push a quest's description into its text label and show or hide its star
 * to mark completion.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIQuest : MonoBehaviour
{
    [SerializeField]
    private GameObject _star;
    [SerializeField]
    private Text _text;

    public string Description
    {
        set
        {
            _text.text = value;
        }
    }


    public bool IsCompleted
    {
        set
        {
            _star.SetActive(value);
        }
    }
}
