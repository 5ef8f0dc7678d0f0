/*
 * Empty page subclass whose behaviour all comes from PageBase.
 */
using System;
using Outset;
using UnityEngine;
using UnityEngine.UI;

using Object = UnityEngine.Object;
using DG.Tweening;

public class LoginPage : PageBase
{
    
}
