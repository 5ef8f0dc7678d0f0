/*
 * Adds press feedback and a click sound to a Button. Start caches the Image colour, the scale and
 * the Button. It can also spawn the PS particle under the button, and it adds a click listener
 * that plays a UI click sound while the sound setting is Open. OnPointerDown shrinks, dims or
 * tints the button by type and replays the particle. OnPointerUp tweens back to the cached scale
 * or colour and sets interactable true when done. Both handlers skip non-interactable buttons and
 * those with IsBattleUI or IsOnlyNeedMusic set, so those get only the sound.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonFK : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    Button btn;
    public enum FKType
    {
        _default,
        _disappear,
        _changecolor,
    }
    public FKType type;
    Color color;
    public Color changecolor;
    float scale_x;
    float scale_y;
    float scale_z;
    public float changetime = 0.15f;

    public bool IsBattleUI = false;     //是否是战斗或者更换武器界面，如果是则要特殊制定声音
    public GameObject PS;
    public Vector3 V3;
    public float Scale;
    public int canshu;
    ParticleSystem obj;                 //点击播放的特效

    public bool IsOnlyNeedMusic = false;        //是否只有需要音乐

    public void OnPointerDown(PointerEventData eventData)
    {
        // btn is assigned in Start, so these handlers depend on Start having run.
        if (!btn.interactable)
        {
            return;
        }
        if (!base.gameObject.GetComponent<Image>().raycastTarget)
            return;
        if (IsBattleUI)
            return;

        if (IsOnlyNeedMusic)
            return;

        switch (type)
        {
            case FKType._default:
                // DOKill stops running tweens so a quick re-press does not fight the release
                // tween; the pressed size is 90%, so scale 1.0 goes to 0.9 over changetime (0.15 s
                // by default).
                base.transform.DOKill(false);
                base.transform.DOScaleX(scale_x * 0.9f, changetime);
                base.transform.DOScaleY(scale_y * 0.9f, changetime);
                base.transform.DOScaleZ(scale_z * 0.9f, changetime);

                break;
            case FKType._disappear:

                Color _color = color;
                // Keeps the cached RGB and sets only alpha to 0.5.
                _color.a = 0.5f;
                base.transform.GetComponent<Image>().DOColor(_color, changetime);


                break;
            case FKType._changecolor:
                base.transform.GetComponent<Image>().DOColor(changecolor, changetime);


                break;
        }

        if (obj != null)
        {
            obj.gameObject.SetActive(true);
            // Stop before Play restarts the effect from its beginning on every press.
            obj.Stop();
            obj.Play();
        }
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        if (!btn.interactable)
        {
            return;
        }

        if (IsBattleUI)
            return;

        if (IsOnlyNeedMusic)
            return;

        switch (type)
        {
            case FKType._default:
                base.transform.DOKill(false);
                base.transform.DOScaleX(scale_x, changetime);
                base.transform.DOScaleY(scale_y, changetime);
                // Only the Z tween's completion sets interactable.
                base.transform.DOScaleZ(scale_z, changetime).OnComplete(() =>
                {
                    btn.interactable = true;
                });
                break;
            case FKType._disappear:
                base.transform.GetComponent<Image>().DOColor(color, changetime).OnComplete(() => { btn.interactable = true; });

                break;
            case FKType._changecolor:

                base.transform.GetComponent<Image>().DOColor(color, changetime).OnComplete(() =>
                {
                    btn.interactable = true;
                });

                break;
        }
    }
    void Start()
    {
        // The colour and scale cached here are the rest values; later changes to the Image colour
        // or the scale are not picked up.
        color = base.gameObject.GetComponent<Image>().color;
        btn = base.gameObject.GetComponent<Button>();
        if (PS != null)
        {
            obj = Instantiate(PS).GetComponent<ParticleSystem>();
            obj.transform.SetParent(btn.transform);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.GetComponent<ParticleSystem>().startSize = Scale;
            // The effect gets a fixed local scale of 40 and a start size of Scale; a non-zero
            // canshu moves it to that sibling index, and 0 leaves it as the last child.
            obj.transform.localScale = new Vector3(40f, 40f, 40f);
            obj.gameObject.SetActive(false);
            if (canshu != 0)
            {
                obj.transform.SetSiblingIndex(canshu);
            }
        }

        btn.onClick.AddListener(() =>
        {
            int _state = LocalDataManager.Instance.GetSettingSoundState();        //音效打开
            if (_state == (int)SettingState.Open)
            {
                if (IsBattleUI)
                {
                    UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_Click_Battle, true);
                }
                else
                {
                    UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_Click, true);
                }
            }
        });

        scale_x = base.gameObject.GetComponent<Transform>().localScale.x;
        scale_y = base.gameObject.GetComponent<Transform>().localScale.y;
        scale_z = base.gameObject.GetComponent<Transform>().localScale.z;
    }

}
