/*
 * Pop-up that previews weapons for one preview type. Init reads the type, sets the title key and
 * binds the table view to _showWeaponList for its cell count and per-row refresh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Outset;

/// <summary>
/// 武器预览界面
/// </summary>
public class StoreWeaponPreViewPopPage : PopPageBase
{
    /// <summary> 标题 </summary>
    public Label title;
    /// <summary> 武器展示TableView </summary>
    public UITableView weaponTableView;

    /// <summary> 预览类型 </summary>
    private WeaponPreviewType _previewType = WeaponPreviewType.Blue;
    /// <summary> 展示武器列表 </summary>
    private List<WeaponData> _showWeaponList = new List<WeaponData>();

    #region Inherit

    public override void Init(params object[] options)
    {
        base.Init(options);
        // options[0] must be a WeaponPreviewType.
        _previewType = (WeaponPreviewType)options[0];
        RefreshUI();
    }

    public override void Close()
    {
        base.Close();
    }

    #endregion

    #region ButtonEvent

    public void CloseBtnClicked()
    {
        
        Close();
    }

    #endregion

    #region RefreshUI

    /// <summary>
    /// RefreshUI
    /// </summary>
    private void RefreshUI()
    {
        // Blue picks shop046, and every other preview type picks shop045.
        title.Key = (_previewType == WeaponPreviewType.Blue ? "shop046" : "shop045");
        RefreshWeaponTableView();
    }

    private void RefreshWeaponTableView()
    {
        if (weaponTableView == null)
        {
            return;
        }
        // The table reads the list through these delegates, so Reload shows whatever the list
        // holds at that moment. Each cell receives its WeaponData through Refresh.
        weaponTableView.CellTotalOfTable = () => { return _showWeaponList.Count; };
        weaponTableView.CellRefreshWithIndex = (cell, index) => cell.Refresh(_showWeaponList[index]);
        weaponTableView.Reload();

    }
    #endregion


}
