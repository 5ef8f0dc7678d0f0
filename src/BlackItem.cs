/*
 * Fills one list entry for a StageLevel: it shows the sprite from sp named after the stage id,
 * shows the localized stage name, and turns cha on only when StageManager reports that stage as
 * won.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlackItem : MonoBehaviour {
    public Image BlackIcon;
    public Text BlackName;
    public GameObject cha;
    public List<Transform> tran = new List<Transform>();
    public List<Sprite> sp = new List<Sprite>();

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void refashui(Outset.StageLevel sl)
    {
        // Find gives null when no sprite in sp has a name equal to the id, so stage 1203 needs a
        // sprite named "1203".
        BlackIcon.sprite = sp.Find(p => p.name == sl.id.ToString());
        BlackName.text = Outset.Localization.Instance.GetText(Outset.DAO<Outset.Stage>.GetById(sl.id).name);
        if (FrameWork.Singleton<StageManager>.Instance.IsBlackStageWin(sl.id))
        {
            cha.SetActive(true);
        }
        else
        {
            cha.SetActive(false);
        }
    }
}
