/*
 * Floating "+value" labels drawn from a shared static pool. Open on any instance activates the
 * first inactive pooled label and calls its Init. Init shows a localized prefix plus the value
 * after `time` seconds. Descoryobj hides the label and restores its starting position, scale and
 * empty text so it can be reused.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextPower : MonoBehaviour
{
    private float v;
    private Vector3 v3 = new Vector3();

    public float time = 2f;
    /// <summary>
    /// Nothing here adds entries. OpenText1 does nothing while the list is empty or every entry is
    /// active.
    /// </summary>
    public static List<TextPower> _text = new List<TextPower>();

    // Use this for initialization
    void Start()
    {
        v3 = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init(float value)
    {
        v = value;
        Invoke("OpenText", time);
    }

    void OpenText()
    {
        this.gameObject.SetActive(true);
        transform.GetComponent<Text>().text = Outset.Localization.Instance.GetText("mp5") + "+" + v;
    }

    public void Descoryobj()
    {
        this.gameObject.SetActive(false);
        transform.GetComponent<Text>().text = string.Empty;
        transform.localPosition = v3;
        transform.localScale = Vector3.one;
    }

    public void Open(float value)
    {
        v = value;
        OpenText1();
    }
    void OpenText1()
    {
        for (int i = 0; i < _text.Count; i++)
        {
            if (_text[i].gameObject.activeSelf == false)
            {
                _text[i].gameObject.SetActive(true);
                // The value stored on this instance is passed to the pooled label, which may be a
                // different object.
                _text[i].Init(v);
                break;
            }
        }
    }


}
