/*
 * Holds a raid reward widget's title, gold and experience texts, plus its award object.
 */
using UnityEngine;
using UnityEngine.UI;
public class RaidAward : WidgetBase {
	public Text title;
	public Text gold;
	public Text exp;
	public GameObject awards;
}
