/*
 * Adjusts the "Content" grid once, in Awake, for the screen's aspect ratio against 16:9. On a 2:1
 * screen the factor is 1.778 / 2 = 0.889: cell height shrinks to 0.889 of its value and, when
 * IsNeedTopMove is set, top padding drops by (int)11.1 = 11.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextShipei : MonoBehaviour
{
	public bool IsNeedTopMove;
    void Awake()
    {
        float _Scr = Screen.width;
        float _Scrhight = Screen.height;
        float _relWidth = _Scr / _Scrhight;
        float _normalWidth = 16.0f / 9.0f;
       
        // Requires a direct child named "Content" that carries a GridLayoutGroup.
        GridLayoutGroup _gridlG = transform.Find("Content").GetComponent<GridLayoutGroup>();

        var _layer = GetComponent<RectTransform>().rect;



        _gridlG.cellSize = new Vector2(_gridlG.cellSize.x, _gridlG.cellSize.y * (_normalWidth / _relWidth));
        if (IsNeedTopMove) {
            _gridlG.padding.top -= (int)((1 - _normalWidth / _relWidth)*(float)100);
        }
    }

    void Update()
    {

    }
}
