/*
 * Shows the aide in one of the player's slots: the slot index picks an ID from the server slot
 * list, and that ID is passed to aideInfoWidget.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommandoAideView : WidgetBase
{
    public WeaponWidget weaponWidget;
    public AideInfoWidget aideInfoWidget;
    public Image aideIcon;
    [Header("----- Lansquenet Skill -----")]
    public Image skillIcon;
    public Label skillName;
    public Label skillDesc;
    public Image skillColorImg;

    int _slotIndex;
    int _id;

    public override void Init(params object[] options)
    {
        // options[0] must be an int within the range of srvData.slots.
        _slotIndex = (int)options[0];

        RefreshData();
        aideInfoWidget.Init(_id);
    }

    public void OnChangeSlotIndex(int slotIndex)
    {
        _slotIndex = slotIndex;
        RefreshData();
        aideInfoWidget.Init(_id);
    }

    private void RefreshData()
    {
        _id = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.slots[_slotIndex];
    }

}
