/*
 * Role page shell: Awake runs the base awake step and subscribes to UI_MRP_Refresh, OnDestroy
 * unsubscribes, and both the event and Start route to Refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;
public class MainRolePage : PageBase
{
    public Label userNickName;
    public Image lvFullBg;
    public Button HelmetButton;
    public Button BackButton;

    public GridLayoutGroup buttonGroup;




    public MainRolePage()
    {

    }

    private void Awake()
    {
        base.OnAwake();
        EventDispatcher.RegEvent(UIEventKeyDef.UI_MRP_Refresh, OnRefresh);
    }

    private void OnDestroy()
    {
        // Unregistering the same handler keeps the dispatcher from calling into a destroyed page.
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_MRP_Refresh, OnRefresh);
    }

    object[] OnRefresh(bool hasCallback, params object[] options)
    {
        Refresh();
        return null;
    }



    void Start () 
    {
        Refresh();
    }

    void Refresh()
    {
        
    }

}
