/// <summary>
/// A page that pushes itself onto PageManager's pop-page stack on Init; Close sends
/// UI_PopPage_Destory with its name, pops itself and destroys its GameObject.
/// </summary>
public class PopPageBase : PageBase
{
    public override void Init(params object[] options)
    {
        base.Init(options);
        FrameWork.Singleton<PageManager>.Instance.PushPopPage(this);
    }

    public override void Close()
    {        
        EventDispatcher.SendEvent(UIEventKeyDef.UI_PopPage_Destory, gameObject.name);
        FrameWork.Singleton<PageManager>.Instance.PopPopPage(this);

        UnityEngine.Object.Destroy(gameObject);
    }
}
