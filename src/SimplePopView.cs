/// <summary>
/// The prefab HudManager.PopSimplePopView opens ("SimplePopView"): the SimplePopPage dialog.
/// </summary>
public class SimplePopView : SimplePopPage
{
}
