using UnityEngine;

/// <summary>
/// A row of star objects; SetShowLv shows the first lv of them and hides the rest.
/// </summary>
public class StarLvWidget : MonoBehaviour
{
    public GameObject[] stars = new GameObject[0];

    public void SetShowLv(int lv)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            if (stars[i] != null)
            {
                stars[i].SetActive(i < lv);
            }
        }
    }
}
