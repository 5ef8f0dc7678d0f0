using FrameWork;
using UnityEngine;

/// <summary>
/// Bullet time. Headshot kills fill the bullet-time value (OnbtValueChange); once it is full the
/// bullet-time button shows (isShowbtbtn). Using it (EnterBtState) slows the game to btTimeScale
/// for btBullets shots, each shot of the player taking one (ReduceBtBullet); after the last one,
/// or when the level ends (QuitBtState), the game runs at normal speed again. BtUse counts the
/// uses in a level, for the level-end statistics.
/// </summary>
public class BtManager : Singleton<BtManager>
{
    public int maxBtValue = 5;
    public int btBullets = 3;
    public float btTimeScale = 0.3f;

    public bool isInBt;
    public bool isShowbtbtn;

    private int _curbtValue;
    private int _bulletsLeft;
    private int _useCount;

    public int CurbtValue
    {
        get { return _curbtValue; }
    }

    public void OnbtValueChange(int value)
    {
        if (isInBt)
        {
            return;
        }
        _curbtValue = Mathf.Clamp(_curbtValue + value, 0, maxBtValue);
        isShowbtbtn = _curbtValue >= maxBtValue;
        ShowValue();
    }

    /// <summary>
    /// The bullet-time button's action: starts bullet time when the value is full.
    /// </summary>
    public void EnterBtState()
    {
        if (isInBt || !isShowbtbtn)
        {
            return;
        }
        isInBt = true;
        isShowbtbtn = false;
        _bulletsLeft = btBullets;
        _useCount++;
        Time.timeScale = btTimeScale;
    }

    public void ReduceBtBullet()
    {
        if (!isInBt)
        {
            return;
        }
        _bulletsLeft--;
        if (_bulletsLeft <= 0)
        {
            QuitBtState();
        }
    }

    public void QuitBtState()
    {
        if (!isInBt)
        {
            return;
        }
        isInBt = false;
        _curbtValue = 0;
        Time.timeScale = 1f;
        ShowValue();
    }

    public int BtUse()
    {
        return _useCount;
    }

    public void ClearBtCount()
    {
        _useCount = 0;
    }

    private void ShowValue()
    {
        if (PVEUIManager.Instance != null && PVEUIManager.Instance.indicator != null)
        {
            PVEUIManager.Instance.indicator.ShowBtValue(_curbtValue, maxBtValue, isShowbtbtn ? Color.yellow : Color.white);
        }
    }
}
