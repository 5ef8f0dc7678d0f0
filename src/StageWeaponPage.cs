/*
 * Shows a scrollable grid of the player's stored weapons. Each time the page is enabled, it
 * instantiates one WeaponShow entry per StorageManager weapon into Content and resizes Content to
 * fit. Each close or disable destroys those entries. A clickweapon event carrying a child index
 * marks that entry as selected and all others as not. Setting IsChangeWeapon and pos before
 * enabling the page replays that selection when it opens.
 */
using UnityEngine;
using Outset;
using UnityEngine.UI;
using DG.Tweening;

public class StageWeaponPage : MonoBehaviour {
	/// <summary>
	/// 枪枝展示
	/// </summary>
	public GameObject WeaponShow;
	/// <summary>
	/// 滚动层
	/// </summary>
	public RectTransform Content;
	/// <summary>
	/// 滚动层布局
	/// </summary>
	public GridLayoutGroup glp;
	public ScrollRect sr;
	public Image CloseImage;
	public static int pos = -1;
	public Sprite[] sprite;
	int height;
	void Awake(){
		// The initial content height is kept as the reference for sizing rows in Init.
		height = (int)Content.sizeDelta.y;
	}
	void Start(){
		
	}
	public static bool IsChangeWeapon=false;
	public Transform trans;
	public float n;
	public SurvivalModePage sm;
	void OnEnable(){
		Init ();
		EventDispatcher.RegEvent ("clickweapon", clickweapon);
		EventDispatcher.RegEvent ("CloseStageWeapon", CloseStageWeapon);
		EventDispatcher.RegEvent ("CloseStageWeaponBtn", CloseBtn);
		// The handlers are registered first so that this replayed event reaches clickweapon.
		if (IsChangeWeapon) {
			EventDispatcher.SendEvent ("clickweapon", pos);
			IsChangeWeapon = false;
		}
	}
	void OnDisable(){
		EventDispatcher.UnRegEvent ("clickweapon", clickweapon);
		EventDispatcher.UnRegEvent ("CloseStageWeaponBtn", CloseBtn);
		EventDispatcher.UnRegEvent ("CloseStageWeapon", CloseStageWeapon);
		for(int i  = 0;i<Content.transform.childCount;i++){
			Destroy (Content.transform.GetChild (i).gameObject);
		}
	}
	/// <summary>
	/// 初始化
	/// </summary>
	public void Init(){
		foreach (var d in FrameWork.Singleton<StorageManager>.Instance.weaponDict) {
			GameObject go = Instantiate (WeaponShow);
			go.transform.SetParent (Content);
			go.transform.localScale = Vector3.one;
			Vector3 pos = go.GetComponent<RectTransform> ().localPosition;
			pos.z = 0;
			go.GetComponent<RectTransform> ().localPosition = pos;
			go.GetComponent<Weaponshow> ().init (d.Value);
		}
		int a = 0;
		// Rounds the weapon count up to an even number for two columns. For example, 5 weapons and
		// a starting height of 400 give 3 rows of 200 plus 25 spacing each, 675 in total.
		if (FrameWork.Singleton<StorageManager>.Instance.weaponDict.Count % 2 == 0) {
			a = FrameWork.Singleton<StorageManager>.Instance.weaponDict.Count;
		} else {
			a = FrameWork.Singleton<StorageManager>.Instance.weaponDict.Count + 1;
		}
		Content.sizeDelta = new Vector2 (Content.sizeDelta.x, (a / 2) * (height / 2) + 25 * (a / 2));
	}
	/// <summary>
	/// 关闭武器选择
	/// </summary>
	object[] CloseBtn(bool hasCallback,object[] options){
		for(int i  = 0;i<Content.transform.childCount;i++){
			Destroy (Content.transform.GetChild (i).gameObject);
		}
		gameObject.SetActive (false);
		EventDispatcher.SendEvent ("SurvivalLeftCtrl", -1);
		return null;
	}
	/// <summary>
	/// 关闭选择界面
	/// </summary>
	public void close(){
		trans.DOLocalMoveX(sm.MoveX,sm.MoveTime).OnComplete (()=>{
			for(int i  = 0;i<Content.transform.childCount;i++){
				Destroy (Content.transform.GetChild (i).gameObject);
			}
			gameObject.SetActive (false);
		});
		// This event is sent at once, before the slide-out tween finishes and before the entries
		// are destroyed.
		EventDispatcher.SendEvent ("SurvivalLeftCtrl", -1);
	}
	object[] CloseStageWeapon(bool hasCallback,object[] options){
		close ();
		return null;
	}
	object[] clickweapon(bool hasCallback,object[] options){
		for(int i  = 0;i<Content.transform.childCount;i++){
			// options[0] must be a boxed int child index. A pos of -1 matches no child, leaving
			// every entry unselected.
			if (i == (int)options[0]) {
				Content.transform.GetChild (i).GetComponent<Weaponshow>().IsPitchOn = true;
			}else{
				Content.transform.GetChild (i).GetComponent<Weaponshow>().IsPitchOn = false;
			}
			Content.transform.GetChild (i).GetComponent<Weaponshow>().RefreshUi();
		}
		return null;
	}
	void Update(){
		
	}
}
