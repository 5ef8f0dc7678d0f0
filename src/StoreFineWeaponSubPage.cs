/*
 * Initializes the page's two fine-weapon cards, the small one first and then the middle one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class StoreFineWeaponSubPage : WidgetBase
{
    public FineWeaponCardWidget cardSmall;
    public FineWeaponCardWidget cardMiddle;

    public override void Init(params object[] options)
    {
        cardSmall.Init();
        cardMiddle.Init();
    }
}
