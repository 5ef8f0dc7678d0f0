/*
 * Each frame, places this object 15 units left of rt's width, shifted by posx and posy.
 */
using UnityEngine;

public class ExpProCtrl : MonoBehaviour {
    public RectTransform rt;
    public float posx;
    public float posy;
    void Start () 
    {
        gameObject.SetActive(true);
    }
	void Update () 
    {
        transform.localPosition=new Vector3(rt.sizeDelta.x - 15 + posx, posy, 0);
	}
}
