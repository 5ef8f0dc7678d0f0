/*
 * Forwards pointer press, release and click on this UI object to three UnityEvents assigned in the
 * Inspector. It also swaps the Image's override sprite to show a highlight. A press raises a flag
 * and records its time, and either releasing or leaving the object clears the flag.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OverrideButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IPointerClickHandler
{
    [SerializeField]
    private UnityEvent m_OnLongpress = new UnityEvent();

	[SerializeField]
	private UnityEvent m_OnUp = new UnityEvent();

    [SerializeField]
    private UnityEvent m_OnClick = new UnityEvent();

	public Image _image;
	public Sprite _highLightSprite;

    private bool isPointDown;
    private float lastInvokeTime;
    public float interval = 0.1f;
    // Use this for initialization
    void Start()
    {
    }
	
	// Update is called once per frame
	void Update () {
	}

    public void OnPointerDown(PointerEventData eventData)
    {
        m_OnLongpress.Invoke();
        isPointDown = true;
        // Time.time is scaled game time in seconds, taken at the moment of the press.
        lastInvokeTime = Time.time;
    }
    public void OnPointerUp(PointerEventData eventData)
    {
		m_OnUp.Invoke();
        // Leaving the object also clears this flag (see OnPointerExit), but only a real release
        // invokes m_OnUp.
        isPointDown = false;        
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        m_OnClick.Invoke();
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        isPointDown = false;
    }
	public void SetHighLight(bool toHighLight)
	{
		if(toHighLight)
		{
			_image.overrideSprite = _highLightSprite;
		}
		else
		{
			// With overrideSprite set to null, the Image draws its own sprite again.
			_image.overrideSprite = null;
		}
	}
}
