/*
 * Close deactivates this component's own GameObject.
 */
using UnityEngine;

public class JewelAni : MonoBehaviour {

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
