/*
 * Draws one side of the wind gauge, picked by isNegative. Each frame, Update finds the config rows
 * around the current zoom, labels the marks with that row's step, places them using an
 * interpolated step, and moves the aim mark when the wind blows toward this side. OnEnable shows
 * the wind value and disables the object when wind_direction is 0. GetWindAffectAimX returns the
 * shifted aim x that Crosshair_Snipe.AffectByWind reads.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 风向标
/// </summary>
public class WindMarkCtrl : MonoBehaviour
{
    [SerializeField]
    private RectTransform[] mMark;
    [SerializeField]
    private Text[] mMarkValue;
    [SerializeField]
    private bool isNegative;

    private RectTransform mMarkPanel;
    private Text mWindValue;
    private GameObject mWindPanle;

    /// <summary>
    /// Pixel shift of the aim mark; it stays 0 until Update runs on the side the wind blows toward.
    /// </summary>
    private float mWindOffset;
    /// <summary>
    /// 受风力影响新的瞄准点
    /// </summary>
    [SerializeField, Tooltip("受风力影响新的瞄准点")]
    private RectTransform mAimMark;
    /// <summary>
    /// Captured in Awake, so every offset is measured from the same base instead of building up
    /// across frames.
    /// </summary>
    private Vector2 mAimMarkPosOrignal=Vector2.zero;
    // 游戏规则里的风向标刻度设定（用于实现渐进校准）
    private float[,] config = new float[,] { { 0, 200 }, { 3, 100 }, { 5, 80 }, { 8, 40 }, { 16, 20 } };

    // 游戏规则里的风向标刻度设定（用于实现渐进校准）配置表行
    private const int INDEX_SCALE = 0;
    // 游戏规则里的风向标刻度设定（用于实现渐进校准）配置列
    private const int INDEX_WIND = 1;

    void Awake ()
    {
        mMarkPanel = transform.Find("Marks").GetComponent<RectTransform>();
        mWindPanle = transform.Find("WindValue").gameObject;
        mWindValue = mWindPanle.transform.Find("TextValue").GetComponent<Text>();
        mAimMarkPosOrignal = mAimMark.anchoredPosition;
    }
    private void OnEnable()
    {
        float wind = FrameWork.Singleton<SectionManager>.Instance.stageLevel.wind_direction;
        mWindValue.text = wind + "";
        // The value panel shows only on the side matching the wind's sign, and the whole gauge
        // switches off for zero wind.
        mWindPanle.SetActive( (isNegative && wind < 0) || (!isNegative && wind > 0));
        gameObject.SetActive(wind!=0);
    }

	void Update () 
	{
        float scale = PVEUIManager.Instance.control._CurrentBl;
        int keyStart = 0;
        int keyEnd = 0;
        // 根据镜高优化刻度刻度 根据key分段线性插值
        for (int i = 0, upperBound = config.GetUpperBound(0); i <= upperBound; i++)
        {
            // Finds the first row whose scale exceeds the zoom. At zoom 6 the row with 8 matches,
            // giving keyStart 2 and keyEnd 3; a zoom of 16 or more uses the last row for both.
            if (scale < config[i, 0])
            {
                keyStart = i-1;
                keyEnd = i;
                break;
            }

            if (i == upperBound)
            {
                keyStart = i;
                keyEnd = i;
                break;
            }
        }

        for (int i = 0; i < mMarkValue.Length; i++)
        {
            // Labels use the lower row's step, so zoom 6 gives 80, 160, 240, negated on the
            // negative side.
            float value = config[keyStart,INDEX_WIND] * (i+1);
            if (isNegative)
            {
                value = -value;
            }
            mMarkValue[i].text = value + "";
        }

        // 线性插值求修正值
        float scaleWind = 40;
        if (keyStart == keyEnd)
        {
            scaleWind = config[keyEnd, INDEX_WIND];
        }
        else
        {
            // Linear interpolation between the two rows: at zoom 6, (6−5)/(8−5)·(40−80)+80 ≈ 66.7.
            scaleWind = (scale - config[keyStart,INDEX_SCALE]) / (config[keyEnd, INDEX_SCALE] - config[keyStart, INDEX_SCALE]) * (config[keyEnd, INDEX_WIND] - config[keyStart, INDEX_WIND]) + config[keyStart, INDEX_WIND];
        }
        if (isNegative)
        {
            scaleWind = -scaleWind;
        }

        // Wind units per pixel. With three labels, a step of 66.7 and a panel width of 500:
        // 2.5·66.7/500 ≈ 0.333.
        float altitude = (mMarkValue.Length-1 + 0.5f) * scaleWind / mMarkPanel.rect.width;
        for (int i = 0; i < mMark.Length; i++)
        {
            float v = (config[keyStart, INDEX_WIND] / 2) * (i + 1);
            Vector2 pos = mMark[i].anchoredPosition;
            // Mark i sits at half a step times (i+1), converted to pixels: 40/0.333 = 120 px for
            // the first mark at zoom 6. Marks beyond the panel width are hidden.
            pos.x = v / altitude;
            mMark[i].anchoredPosition = pos;
            mMark[i].gameObject.SetActive(Mathf.Abs(pos.x) < mMarkPanel.rect.width);
        }

        // 至少左右风向各一套准星UI
        if ((FrameWork.Singleton<SectionManager>.Instance.stageLevel.wind_direction > 0 && !isNegative) || (FrameWork.Singleton<SectionManager>.Instance.stageLevel.wind_direction < 0 && isNegative))
        {
            // Dividing |wind| by altitude gives pixels: wind 20 at 0.333 moves 60 px. altitude is
            // negative on the negative side, so the shift goes left there.
            mWindOffset = Mathf.Abs(FrameWork.Singleton<SectionManager>.Instance.stageLevel.wind_direction) / altitude;
            Vector2 pos = mAimMark.anchoredPosition;
            pos.x = GetWindAffectAimX();
            mAimMark.anchoredPosition = pos;
        }
    }

    /// <summary>
    /// 受风力影响新的瞄准点
    /// 利用被外部调用来确定准星
    /// </summary>
    public float GetWindAffectAimX()
    {
        // Original aim x plus the latest wind offset; before any matching Update, it is just the
        // original x.
        return mWindOffset+ mAimMarkPosOrignal.x;
    }
}
