using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The battle HUD's controls: fire, reload, move, bullet time, the two item slots, the scope zoom
/// slider, ammo and the touch layer the player aims on. Buttons drive the local player's agent.
/// </summary>
public class BattleControl : MonoBehaviour
{
    public static BattleControl Instance { get; private set; }

    // The two item slots and the skill bar that holds them.
    public GameObject P1;
    public GameObject P2;
    public GameObject Skills;

    // Zoom of the sniper scope; its value is the magnification.
    public Slider SniperSlider;

    public BattleBottom bottom;
    public Button Pause;
    public Button Fire;
    public Button reloadBt;
    public Button btn_bt;
    public GameObject moveBtn;

    // The screen area the player aims on, its finger mark, and the dark layer during moves.
    public GameObject touchLayer;
    public GameObject TouchIndicator;
    public GameObject ShadeLayer;

    public GameObject breathIcon;
    public GameObject btEffect;
    public Text ammoText;
    public Image weaponIcon;
    public Button switchWeaponBtn;

    // Field of view through the scope at the slider's end.
    public float scopeMinFov = 8f;

    // Current scope magnification, read by the wind and distance marks.
    [HideInInspector]
    public float _CurrentBl = 1f;

    // Whether the gray game-over shader may still be set.
    [HideInInspector]
    public bool IsCanSetShader = true;

    // While set, the zoom slider goes back to zero on its own.
    [HideInInspector]
    public bool AutoSetSliderZero;

    private readonly Dictionary<int, GameObject> _skillSlots = new Dictionary<int, GameObject>();
    private bool _scopeOpen;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    private AIPlayerBase Player
    {
        get
        {
            ActionController local = Outset.ActorManager.Instance.LocalPlayer;
            return local != null ? local._aiAgent as AIPlayerBase : null;
        }
    }

    /// <summary>
    /// Wires the buttons to the player.
    /// </summary>
    public void Init()
    {
        AddClick(Fire, OnFireClick);
        AddClick(reloadBt, OnReloadClick);
        AddClick(btn_bt, OnBtClick);
        AddClick(Pause, OnPauseClick);
        if (moveBtn != null)
        {
            AddClick(moveBtn.GetComponent<Button>(), OnMoveClick);
            moveBtn.SetActive(false);
        }
        if (SniperSlider != null)
        {
            SniperSlider.onValueChanged.AddListener(OnSliderChange);
        }
        _CurrentBl = 1f;
        IsCanSetShader = true;
    }

    private static void AddClick(Button button, UnityEngine.Events.UnityAction action)
    {
        if (button != null)
        {
            button.onClick.AddListener(action);
        }
    }

    // A tap fires one shot: the trigger is pulled and let go once the gun has had a frame to
    // shoot.
    private void OnFireClick()
    {
        AIPlayerBase player = Player;
        if (player != null)
        {
            player.StartFire();
            StartCoroutine(ReleaseTrigger(player));
        }
    }

    private IEnumerator ReleaseTrigger(AIPlayerBase player)
    {
        yield return null;
        yield return null;
        if (player != null)
        {
            player.StopFire();
        }
    }

    private void OnReloadClick()
    {
        AIPlayerBase player = Player;
        if (player != null)
        {
            player.ReloadAmmo();
        }
    }

    private void OnPauseClick()
    {
        PVEUIManager.Instance.ShowPause();
    }

    private void OnBtClick()
    {
        BtManager.Instance.BtUse();
    }

    private void OnMoveClick()
    {
        moveBtn.SetActive(false);
        TaskManager.Instance.PlayerRealyMove();
    }

    private void OnSliderChange(float value)
    {
        _CurrentBl = 1f + value;
        if (_scopeOpen)
        {
            ApplyScopeFov();
        }
    }

    private void ApplyScopeFov()
    {
        PVECameraController camera = PVECameraController.Instance;
        if (camera == null || SniperSlider == null)
        {
            return;
        }
        float t = SniperSlider.maxValue > SniperSlider.minValue
            ? (SniperSlider.value - SniperSlider.minValue) / (SniperSlider.maxValue - SniperSlider.minValue) : 0f;
        camera.ChangeFOV(Mathf.Lerp(camera.StandFOV, scopeMinFov, t), true);
    }

    public void InitWeapons(HWeapon weapon)
    {
        OnEquipWeapon(weapon.WeaponInfo.id, weapon.CurrAmmo, weapon.CurrAmmoTotal);
        if (SniperSlider != null)
        {
            SniperSlider.gameObject.SetActive(weapon.IsSnipeGun());
        }
    }

    public void OnEquipWeapon(int weaponId, int cur, int total)
    {
        if (weaponIcon != null)
        {
            weaponIcon.sprite = Outset.ResUtil.GetWeaponSmallIconById(weaponId);
        }
        OnFireAmmo(cur, total);
    }

    public void OnFireAmmo(int cur, int total)
    {
        if (ammoText != null)
        {
            ammoText.text = string.Format("{0}/{1}", cur, total);
        }
    }

    public void OnReloadOver(HWeapon weapon)
    {
        OnFireAmmo(weapon.CurrAmmo, weapon.CurrAmmoTotal);
        // the bottom row that the reload or bolt hid
        bottom.btn_Fire.gameObject.SetActive(true);
        bottom.btn_Reload.gameObject.SetActive(true);
    }

    // Standing shows the aim layer; hiding or moving takes it away.
    public void OnPlayerStateChange(AI_STATE state)
    {
        if (state == AI_STATE.Std)
        {
            ShowTouchlayer();
        }
        else if (state == AI_STATE.Move || state == AI_STATE.Moveing || state == AI_STATE.Dead)
        {
            HideTouchlayer();
        }
    }

    public void OnMoveToBunker(Bunker bunker)
    {
        if (moveBtn != null)
        {
            moveBtn.SetActive(false);
        }
        if (ShadeLayer != null)
        {
            ShadeLayer.SetActive(false);
        }
    }

    /// <summary>
    /// One slot per carried skill, P1 then P2, each showing its count.
    /// </summary>
    public void InitItemCount(List<EquipSkill> skills)
    {
        ClearSkillMap();
        GameObject[] slots = { P1, P2 };
        for (int i = 0; i < slots.Length; i++)
        {
            if (slots[i] == null)
            {
                continue;
            }
            bool used = skills != null && i < skills.Count;
            slots[i].SetActive(used);
            if (used)
            {
                _skillSlots[skills[i].skillId] = slots[i];
                SetSlotCount(slots[i], skills[i].Count);
            }
        }
    }

    public void UpdateItemCount(EquipSkill skill, ItemOpType type)
    {
        GameObject slot;
        if (_skillSlots.TryGetValue(skill.skillId, out slot))
        {
            SetSlotCount(slot, skill.Count);
        }
    }

    private static void SetSlotCount(GameObject slot, int count)
    {
        Text text = slot.GetComponentInChildren<Text>();
        if (text != null)
        {
            text.text = count.ToString();
        }
    }

    public void ClearSkillMap()
    {
        _skillSlots.Clear();
    }

    // The slot's cooldown: its button is off until the time has passed.
    public void ShowCoolDownBySkillId(int skillId, float cd)
    {
        GameObject slot;
        if (!_skillSlots.TryGetValue(skillId, out slot))
        {
            return;
        }
        Button button = slot.GetComponentInChildren<Button>();
        if (button != null)
        {
            button.interactable = false;
            StartCoroutine(EnableAfter(button, cd));
        }
    }

    private IEnumerator EnableAfter(Button button, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        button.interactable = true;
    }

    public void ShowTouchlayer()
    {
        if (touchLayer != null)
        {
            touchLayer.SetActive(true);
        }
    }

    public void HideTouchlayer()
    {
        OnlyHideTouchlayer();
        if (TouchIndicator != null)
        {
            TouchIndicator.SetActive(false);
        }
    }

    public void OnlyHideTouchlayer()
    {
        if (touchLayer != null)
        {
            touchLayer.SetActive(false);
        }
    }

    public void ShowMoveBtn()
    {
        if (moveBtn != null)
        {
            moveBtn.SetActive(true);
        }
    }

    public void EndBreathIcon()
    {
        if (breathIcon != null)
        {
            breathIcon.SetActive(false);
        }
    }

    // The bullet-time button is hidden while the gun reloads.
    public void PlayerReloadHideBtn(bool show)
    {
        if (btn_bt != null)
        {
            btn_bt.gameObject.SetActive(show);
        }
    }

    public void OpenBtEffect()
    {
        if (btEffect != null)
        {
            btEffect.SetActive(BtManager.Instance.isInBt);
        }
    }

    public void HideBtEffect()
    {
        if (btEffect != null)
        {
            btEffect.SetActive(false);
        }
    }

    // At the game's end the fire button stops answering.
    public void RemoveFireBtnTriger()
    {
        if (Fire != null)
        {
            Fire.onClick.RemoveAllListeners();
        }
        if (bottom != null && bottom.btn_Fire != null)
        {
            bottom.btn_Fire.onClick.RemoveAllListeners();
        }
    }

    /// <summary>
    /// Once the game is over the scene goes gray, unless the gray is no longer allowed.
    /// </summary>
    public void IsGameoverSetShader()
    {
        if (!IsCanSetShader && ShadeLayer != null)
        {
            ShadeLayer.SetActive(true);
        }
    }

    // Opens the scope again after a reload or bolt when the player stands with a sniper rifle.
    public void OtherStaOpenScope()
    {
        AIPlayerBase player = Player;
        if (player == null || player._weaponManager.MasterWeapon == null || !player._weaponManager.MasterWeapon.IsSnipeGun())
        {
            return;
        }
        _scopeOpen = true;
        player._weaponManager.MasterWeapon.IsAiming = true;
        if (SniperSlider != null)
        {
            SniperSlider.gameObject.SetActive(true);
        }
        ApplyScopeFov();
    }

    public void OnCloseScopr()
    {
        _scopeOpen = false;
        AIPlayerBase player = Player;
        if (player != null && player._weaponManager.MasterWeapon != null)
        {
            player._weaponManager.MasterWeapon.IsAiming = false;
        }
        if (PVECameraController.Instance != null)
        {
            PVECameraController.Instance.ChangeFOV(PVECameraController.Instance.StandFOV, false);
        }
    }

    // Closing for a move also puts the zoom back to zero.
    public void MoveCloseScopr()
    {
        OnCloseScopr();
        AutoSetSliderZero = true;
        if (SniperSlider != null)
        {
            SniperSlider.value = SniperSlider.minValue;
        }
    }

    public void EnableSwitchWeapon(bool enable)
    {
        if (switchWeaponBtn != null)
        {
            switchWeaponBtn.gameObject.SetActive(enable);
        }
    }

    // Hides the player's gun models while the scope is on screen.
    public void HidePlayerWeaponModles()
    {
        AIPlayerBase player = Player;
        if (player == null || player._weaponManager.MasterWeapon == null)
        {
            return;
        }
        Renderer[] renderers = player._weaponManager.MasterWeapon.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = false;
        }
    }
}
