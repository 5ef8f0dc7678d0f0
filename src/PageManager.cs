/*
 * Runs navigation between the main UI's full-screen pages, keeping history as a stack of PageData
 * records; it also tracks pop-ups, the top menu and scene switches. GoPage saves the current
 * page's options, hides it, and shows the new page on top, while Back and BackToPage unwind the
 * stack. Page instances are cached per name in _reusePages together with their prefab, so a page
 * can be instantiated again after a scene load destroys it. GoScene marks every stacked entry as
 * destroyed and starts a loading scene. EnterUIScene must then be given the new UI root, and it
 * rebuilds the last page or the requested one.
 */
using System;
using DG.Tweening;
using FrameWork;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PageManager : Singleton<PageManager>
{
    private Transform m_pupUi;
    /// <summary>
    /// Found on first read by scene path, falling back to the battle pop-up root when the main UI
    /// is absent, then cached.
    /// </summary>
    public Transform popUI
    {
        get { 
            if (m_pupUi == null)
            {
                GameObject popRoot = GameObject.Find("MainUIRoot/PopUI");
                if (popRoot == null)
                {
                    //在战斗内打开弹出界面使用特殊父节点
                    popRoot = PVEUIManager.Instance.BattlePopUIRoot;
                }
                m_pupUi = popRoot.transform; 
            }
            return m_pupUi;
        }
    }

    private GameObject _mainUIRoot;
    public GameObject mainUIRoot
    {
        get {
            
            return _mainUIRoot;
        }
    }
    private Transform _TuorialUIRoot;
    /// <summary>
    /// Resolved and cached the same way as popUI, using the tutorial node.
    /// </summary>
    public Transform TuorialUIRoot
    {
        get
        {
            if(_TuorialUIRoot == null)
            {
                GameObject tempUIRoot = GameObject.Find("MainUIRoot/TutorialUI");
                if (tempUIRoot == null)
                {
                    //在战斗内打开弹出界面使用特殊父节点
                    tempUIRoot = PVEUIManager.Instance.BattlePopUIRoot;
                }
                _TuorialUIRoot = tempUIRoot.transform; 
            }
            return _TuorialUIRoot;
        }
    }

    private Transform topTransform;
    private UnityEngine.UI.Image _blackMask;
    public UnityEngine.UI.Image blackMask
    {
        get {
            if (_blackMask == null)
            {
                // Looked up as a sibling named "mask" of the main UI root, so EnterUIScene must
                // have set that root first.
                _blackMask = _mainUIRoot.transform.parent.Find("mask").GetComponent<UnityEngine.UI.Image>();
            }
            return _blackMask;
        }
    }

    private bool _isInUIScene;
    private PageBase _curActivePage;
    private string _curPageName;
    private string _sceneName;
    private object[] _sceneParams;
    public TopMenu topMenu;

    /// <summary>
    /// The last entry is the visible page. Entries are the same objects held in _reusePages, so
    /// changes to one show in both.
    /// </summary>
    private List<PageData> _pageStack = new List<PageData>();  
    /// <summary>
    /// Open pop-ups in the order they were pushed; the last one is topmost.
    /// </summary>
    private List<PopPageBase> _popPageArray = new List<PopPageBase>();

    private List<string> notDesPages = new List<string>();


    /// <summary>
    /// One entry per page name. page is the live instance (null after a scene change) and
    /// pageBaseModel is the prefab used to recreate it.
    /// </summary>
    private Dictionary<string, PageData> _reusePages = new Dictionary<string, PageData>();
    private Dictionary<string, PageBase> PagePrefabsDic = new Dictionary<string, PageBase>();

    public TutorialPhaseBase tutorial { get; set; }

    public FrameWork.AsyncLoadProcess Init()
    {
        AsyncLoadProcess process = new AsyncLoadProcess();

        // Page prefabs are preloaded unless a level manager exists in debug mode. Preloading
        // parents objects under _mainUIRoot, so the root must already be set.
        if (PVELevelManager.Instance == null || !PVELevelManager.Instance.isDebug)
        {
            InitPagePrefabsDic();
        }

        notDesPages.Add("GameMainPage");
        notDesPages.Add("SelectLevelPage");
        notDesPages.Add("StoragePage");
        notDesPages.Add("MissionPage");
        notDesPages.Add("SettingPage");
        notDesPages.Add("SurvivalModePage");  
        notDesPages.Add("WeaponReplace");
        notDesPages.Add("WeaponInfoPage");
        notDesPages.Add("WeaponSystemPage");
        notDesPages.Add("WeaponDisplayPage");
        notDesPages.Add("EnterPage");

        // Work is synchronous, so the returned process is already complete.
        process.SetComplete();
        return process;
    }

    public void InitTopMenu()
    {
        // The top menu is never built while EnterPage is current. On the first call the prefab is
        // instantiated under the scene's TopMenu node, or under the battle root if that node is
        // missing; later calls only reactivate and refresh it.
        if (topMenu == null && _curPageName != "EnterPage")
        {
            TopMenu topMenuPrefab = ResManager.GetInstance().Load<TopMenu>("ABPath/Prefabs/UI/TopMenu");
            GameObject topMenuObj = GameObject.Find("MainUIRoot/TopMenu");

            if (topTransform == null && topMenuObj != null)
            {
                topTransform = topMenuObj.transform;  //不用考虑是否预加载顶部界面，没有预加载就启用场景中的
            }
            else if (topTransform == null && topMenuObj == null)
            {
                topMenuObj = PVEUIManager.Instance.BattleTopMenuUIRoot;
                topTransform = topMenuObj.transform;
            }

            // Passing false keeps the prefab's local layout under the new parent instead of its
            // world position.
            topMenu = UnityEngine.GameObject.Instantiate(topMenuPrefab, topTransform, false) as TopMenu;
            topMenu.Init();
            topMenu.Refresh();
        }
        else if (topMenu != null)
        {
            topMenu.gameObject.SetActive(true);
            topMenu.Refresh();
        }
    }

    public object[] GetCurSceneParams()
    {
        return _sceneParams;
    }

    public string GetLoadingSceneName()
    {
        return _sceneName;
    }

    /// <summary>
    /// Both scene-name getters return the target stored by GoScene before loading starts.
    /// </summary>
    public string GetCurSceneName()
    {
        return _sceneName;
    }

    public string GetCurPageName()
    {
        return _curPageName;
    }

    public PageBase CurActivePage
    {
        get { return _curActivePage; }
    }

    public bool IsInUIScene
    {
        get { return _isInUIScene; }
    }

    public void GoPage(string pageName, params object[] options)
    {
        // Navigation is only valid between EnterUIScene and the next GoScene.
        if (!_isInUIScene || string.IsNullOrEmpty(pageName))
        {
            Assert.Be(false, "[PageManager] Can't GoPage When not in UIScene or page name can't be null.");
            return;
        }

        // Asking for the current page does nothing, so its Init is not run again.
        if (pageName == _curPageName)
        {
            return;
        }
        
        // Saving first keeps the outgoing page's options in its entry, so they are passed back to
        // Init if the page is rebuilt.
        SaveCurPageData();
        // DestroyCurPage calls back synchronously, so the new page appears while the old one is
        // still fading out.
        DestroyCurPage(() =>
        {
            ShowNewPage(pageName, options);
        });
    }

    /// <summary>
    /// While this flag is true, further GoScene calls are ignored.
    /// </summary>
    public static bool _inLoadingS = false;
    public void GoScene(string sceneName, params object[] options)
    {
        if (!_inLoadingS)
        {
            _inLoadingS = true;
            _popPageArray.Clear();

            _isInUIScene = false;
            _sceneName = sceneName;
            _sceneParams = options;
            // Loading a scene destroys page objects. Entries stay as name plus options with page
            // null and isDestroyed set, so EnterUIScene can rebuild them.
            foreach (var pg in _pageStack)
            {
                pg.isDestroyed = true;
                pg.page = null;
            }
            _curActivePage = null;
            _curPageName = null;

            // A return to UIScene broadcasts OnLeaveGame and goes through "LeaveGame"; any other
            // target goes through "Loading". _sceneName keeps the real target.
            if (sceneName == "UIScene")
            {
                EventDispatcher.SendEvent("OnLeaveGame");
                
                Singleton<StorageManager>.Instance.weaponModleController.ReleaseWeaponPartDict();
                Application.LoadLevelAsync("LeaveGame");
            }
            else
            {
                Singleton<StorageManager>.Instance.weaponModleController.ReleaseWeaponPartDict();
                Application.LoadLevelAsync("Loading");
            }
        }
    }

    public void Back()
    {
        // Back needs at least two stack entries.
        if (IsFirstPage() || _pageStack.Count == 1)
        {
            return;
        }

        if (_curActivePage != null)
        {
            // The outgoing page starts reversing its child animations before it fades out.
            _curActivePage.TweenExit();
        }


        DestroyCurPage(()=> {
            PageData pageData;
            _pageStack.RemoveAt(_pageStack.Count - 1);
            pageData = GetTopPageData();
            // CurActivePage still refers to the page being left here. For example, going from a
            // WeaponSystemPage instance back to WeaponDisplayPage calls CoinPackback; Instantiate
            // adds the "(Clone)" suffix to the instance name.
            if (CurActivePage.name == "WeaponSystemPage(Clone)" && pageData.name == "WeaponDisplayPage")
            {
                Singleton<PushgitManager>.Instance.CoinPackback();
            }
            // Entries marked destroyed are rebuilt or reused through ShowNewPage with their saved
            // options; otherwise the stored instance becomes current again and is shown.
            if (pageData != null && pageData.isDestroyed)
            {
                ShowNewPage(pageData.name, pageData.options);
            }
            else
            {
                 _curActivePage = pageData.page;
                 _curPageName = pageData.name;
                _curActivePage.gameObject.SetActive(false);
                _curActivePage.DoShow(null);
            }
            // Child animations are replayed on whichever page is current now.
            _curActivePage.TweenEnter();
        });
    }

    public void BackToPage(string pageName, params object[] options)
    {
        if (IsFirstPage())
        {
            return;
        }
        ReloadUIScenDestroyCurPage(() =>
        {
            PageData selectPageData = null;
            // Entries are popped until one matches pageName, and at least two are always left.
            // With the stack [EnterPage, GameMainPage, A, B] and target A, this pops B, then pops
            // A and selects it. The matched entry leaves the stack as well.
            while (_pageStack.Count > 2)
            {
                PageData pageData = GetTopPageData(true);
                if (pageData.name == pageName)
                {
                    selectPageData = pageData;
                    break;
                }
            }

            if (selectPageData != null)
            {
                if (selectPageData.isDestroyed)
                {
                    ShowNewPage(selectPageData.name, selectPageData.options);
                }
                else
                {
                    _curActivePage = selectPageData.page;
                    _curPageName = selectPageData.name;
                }
            }
            else
            {
                // If no match is found, GoPage pushes a fresh entry onto what remains of the
                // stack.
                GoPage(pageName, options);
            }
        });
    }

    public void EnterUIScene(GameObject uiRoot)
    {
        Debug.Log("EnterUIScene");
        _isInUIScene = true;
        _mainUIRoot = uiRoot;
        // The first entry into the UI, with an empty stack, opens EnterPage with false as its only
        // option; later entries restore the previous page.
        if (_pageStack.Count == 0)
        {
            GoPage("EnterPage", false);
        }
        else
        {
            OtherSceneEnterUIScene();
        }
    }
    private void OtherSceneEnterUIScene()
    {
        UIAudioManager.Instance.PlayBgMusic(UIAudioDefs.Bg_Game, 1.0f);
        if (_sceneParams != null && _sceneParams.Length > 0)
        {
            // The scene parameters from GoScene are read as a target page name followed by its
            // options. For example, ["StoragePage", 3] becomes BackToPage("StoragePage", 3).
            if (_sceneParams.Length > 1)
            {
                object[] p = new object[_sceneParams.Length - 1];
                for (int i = 1; i < _sceneParams.Length; i++) { p[i - 1] = _sceneParams[i]; }
                BackToPage((string)_sceneParams[0],p);
            }
            else
            {
                BackToPage((string)_sceneParams[0]);
            }
        }
        else
        {
            // GoScene cleared _curPageName, so GoPage's same-page check does not block reopening
            // the top entry.
            PageData pageData = _pageStack[_pageStack.Count - 1];
            GoPage(pageData.name, pageData.options);
        }
    }

    public PopPageBase GetTopStackPopPage()
    {
        if (_popPageArray.Count > 0)
        {
            return _popPageArray[_popPageArray.Count - 1];
        }
        return null;
    }

    public void PushPopPage(PopPageBase ppb)
    {
        _popPageArray.Add(ppb);
    }

    public void PopPopPage(PopPageBase ppb)
    {
        // List.Remove drops only the first matching reference.
        _popPageArray.Remove(ppb);
    }

    public bool HasPopPage()
    {
        return _popPageArray.Count > 0;
    }

    public bool CloseSignPage()
    {
        // Walking from the end keeps the remaining indices valid if Close removes the entry from
        // _popPageArray.
        for (int i = _popPageArray.Count - 1; i >= 0; i--)
        {
            if (_popPageArray[i] is SignPage)
            {
                _popPageArray[i].Close();
            }
        }
        return true;
    }

    public bool ChangeLanguageRefreshLabel()
    {
        // Inside the UI scene, text is reloaded under the main root, the pop-up root (if it was
        // ever resolved) and the top menu; otherwise it is reloaded under a "BattleUI" object. The
        // true pass includes inactive labels.
        if (_mainUIRoot != null)
        {
            DateTime startTime = DateTime.Now;
            foreach (Label label in _mainUIRoot.GetComponentsInChildren<Label>(true))
            {
                label.ReLoadText();
            }
            foreach (Label label in _mainUIRoot.GetComponentsInChildren<Label>(false))
            {
                label.ReLoadText();
            }

            if (m_pupUi != null)
            {
                foreach (Label label in m_pupUi.GetComponentsInChildren<Label>(true))
                {
                    label.ReLoadText();
                }
                foreach (Label label in m_pupUi.GetComponentsInChildren<Label>(false))
                {
                    label.ReLoadText();
                }
            }

            if (topMenu != null)
            {
                foreach (Label label in topMenu.GetComponentsInChildren<Label>(true))
                {
                    label.ReLoadText();
                }
                foreach (Label label in topMenu.GetComponentsInChildren<Label>(false))
                {
                    label.ReLoadText();
                }
            }

            Debug.Log((DateTime.Now - startTime).TotalMilliseconds);
            return true;
        }

        GameObject battleUI = GameObject.Find("BattleUI");
        if (battleUI != null)
        {
            DateTime startTime = DateTime.Now;
            foreach (Label label in battleUI.GetComponentsInChildren<Label>(true))
            {
                label.ReLoadText();
            }
            foreach (Label label in battleUI.GetComponentsInChildren<Label>(false))
            {
                label.ReLoadText();
            }
            Debug.Log((DateTime.Now - startTime).TotalMilliseconds);
        }
        return true;
    }

    private void SaveCurPageData()
    {
        if (_curActivePage != null)
        {
            PageData pageData = GetTopPageData();
            if (pageData != null)
            {
                // Options are replaced only when the page returns some, so a null result keeps the
                // options the page was opened with.
                object[] options = _curActivePage.GetSaveOptions();
                if (options != null)
                {
                    pageData.options = options;
                }
            }
        }
    }

    /// <summary>
    /// One record per page name. When isDestroyed is set, navigation calls goes through
    /// ShowNewPage, which reuses the cached instance or builds a new one from name and options.
    /// </summary>
    public class PageData
    {
        public string name;
        public object[] options;
        public bool isDestroyed;
        public PageBase page;

        public PageBase pageBaseModel;//最初加载的界面数据就不进行销毁

        /// <summary>
        /// The name-only form gives a destroyed entry with no options and no instance.
        /// </summary>
        public PageData(string name) : this(name, null, true, null)
        {
        }

        public PageData(string name, object[] op, bool isDestroy, PageBase pb)
        {
            this.name = name;
            this.options = op;
            this.isDestroyed = isDestroy;
            this.page = pb;
        }
    }

    private void ShowNewPage(string pageName, object[] options)
    {
        PageData reusePage = null;
        PageBase page = null;

        // EnterPage is only the very first page; once there is history, GameMainPage opens
        // instead.
        if(pageName == "EnterPage" && _pageStack.Count > 0)
        {
            pageName = "GameMainPage";
        }

        //这里可以用预加载的界面
        _reusePages.TryGetValue(pageName, out reusePage);
        // There are three build paths: with no entry, the prefab is loaded and a new entry is
        // cached; with an entry but no prefab, the prefab is reloaded; otherwise the stored prefab
        // is instantiated. Enter runs only on a newly created instance.
        if (reusePage == null || reusePage.page == null)
        {
            if (reusePage == null)
            {
                PageBase pageBaseModel = Resources.Load<PageBase>(Constant.UIPagesPath + pageName);
                page = GameObject.Instantiate(pageBaseModel) as PageBase;
                // New entries keep isDestroyed true, so Back and BackToPage route them through
                // here, where a live instance is simply reused.
                reusePage = new PageData(pageName, options, true, page);
                reusePage.pageBaseModel = pageBaseModel;
                _reusePages.Add(pageName, reusePage);
            }
            else if (reusePage.pageBaseModel == null)
            {
                PageBase pageBaseModel = Resources.Load<PageBase>(Constant.UIPagesPath + pageName);
                page = GameObject.Instantiate(pageBaseModel) as PageBase;
                reusePage.page = page;
            }
            else
            {
                page = GameObject.Instantiate(reusePage.pageBaseModel) as PageBase;
                reusePage.page = page;
            }
            page.transform.SetParent(_mainUIRoot.transform, false);
            page.Enter();
        }
        else
        {
            page = reusePage.page;
            page.transform.SetParent(_mainUIRoot.transform, false);
        }
            
        // The entry keeps the latest options for any later rebuild.
        reusePage.options = options;


            page.gameObject.SetActive(true);
            // As the last sibling, the page draws above the other pages under the root.
            page.transform.SetAsLastSibling();
            // The name is set before InitTopMenu, which skips building the menu while EnterPage is
            // current.
            _curPageName = pageName;
            InitTopMenu();

            page.Init(options);


            // An entry already in the history is not pushed a second time.
            if (!_pageStack.Contains(reusePage))
            {
                _pageStack.Add(reusePage);
            }

            _curActivePage = page;
            if (tutorial != null)
               tutorial.OnChangePage(page);

            page.DoShow(delegate ()
            {
            });
    }

    private void DestroyCurPage(System.Action completed)
    {
        if (_pageStack.Count <= 0)
        {
            if (completed != null)
            {
                completed();
            }
            return;
        }

        // The entry stays on the stack. Exit runs at once and the object is deactivated when its
        // fade ends, while completed runs immediately without waiting.
        PageData curr = _pageStack[_pageStack.Count - 1];
        if (curr.page != null)
        {
            curr.page.Exit(delegate () { });
            curr.page.DoHide(() =>
            {
                curr.page.gameObject.SetActive(false);
            });
        }

        if (completed != null)
        {
            completed();
        }
    }

    private void ReloadUIScenDestroyCurPage(System.Action completed)
    {
        if (_pageStack.Count <= 0)
        {
            if (completed != null)
            {
                completed();
            }
            return;
        }

        // First, inactive instances are recreated for every entry that lost its page but still has
        // a prefab, so the pages BackToPage pops can be reused.
        for (int i = 0; i < _pageStack.Count; i++)
        {
            if (_pageStack[i].page == null && _pageStack[i].pageBaseModel != null)
            {
                _pageStack[i].page = GameObject.Instantiate(_pageStack[i].pageBaseModel) as PageBase;
                _pageStack[i].page.transform.SetParent(_mainUIRoot.transform, false);
                _pageStack[i].page.gameObject.SetActive(false);
            }
        }
        PageData curr = _pageStack[_pageStack.Count - 1];
        // Unlike DestroyCurPage, the top page is deactivated immediately and does not wait for its
        // fade.
        curr.page.Exit(delegate () { });
        curr.page.DoHide(null);
        curr.page.gameObject.SetActive(false);

        if (completed != null)
        {
            completed();
        }
    }

    /// <summary>
    /// Returns the top entry, popping it when isRemove is true; returns null on an empty stack.
    /// </summary>
    private PageData GetTopPageData(bool isRemove = false)
    {
        if (_pageStack.Count == 0)
        {
            return null;
        }

        if (isRemove)
        {
            PageData popPageData = _pageStack[_pageStack.Count - 1];
            _pageStack.Remove(popPageData);
            return popPageData;
        }

        return _pageStack[_pageStack.Count - 1];
    }

    private bool IsFirstPage()
    {
        return _pageStack.Count == 0;
    }

    public bool IsRootPage()
    {
        if (_curPageName == "GameMainPage" || _curPageName == "EnterPage")
            return true;
        else return false;
    }

    public PopPageBase PopPage(string popPageName, params object[] options)
    {
        // The pop-up is parented under popUI, named after its prefab path, initialised and faded
        // in using unscaled time. It is not added to _popPageArray here; PushPopPage does that.
        UnityEngine.Object prefab = ResManager.GetInstance().Load(Constant.UIPopPagesPath + popPageName);
        GameObject inst = UnityEngine.Object.Instantiate(prefab) as GameObject;
        inst.transform.SetParent(popUI, false);
        inst.name = popPageName;
        PopPageBase ppb = inst.GetComponent<PopPageBase>();
        ppb.Init(options);
        UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_Popup);
        CanvasGroup cg = ppb.GetComponent<CanvasGroup>();
        cg.alpha = 0;
        cg.DOFade(1f, ppb.tweenTime).SetUpdate(true);
        return ppb ;
    }

    private void InitPagePrefabsDic()
    {
        PageBase[] pbpArr = ResManager.GetInstance().LoadAll<PageBase>(Constant.UIPagesPath);
        for (int i = 0; i < pbpArr.Length; i++)
        {
            PageBase pageBase = null;
            // These three pages are instantiated ahead of time, inactive and under the main root,
            // with Enter already run. The rest keep only their prefab and are built on demand by
            // ShowNewPage.
            if (pbpArr[i].name == "GameMainPage" || pbpArr[i].name == "SurvivalModePage" || pbpArr[i].name == "WeaponDisplayPage")
            {
                pageBase = GameObject.Instantiate(pbpArr[i]) as PageBase;
                pageBase.gameObject.SetActive(false);
                pageBase.transform.SetParent(_mainUIRoot.transform, false);
                pageBase.Enter();
            }
            PageData newPageData = new PageData(pbpArr[i].name, null, true, pageBase);
            newPageData.pageBaseModel = pbpArr[i];
            // When a name occurs more than once, the first entry wins.
            if (!_reusePages.ContainsKey(pbpArr[i].name))
            {
                _reusePages.Add(pbpArr[i].name, newPageData);
            }
        }
    }

    public float GetScaleFactor()
    {
        // The main UI root must carry a Canvas.
        return _mainUIRoot.GetComponent<Canvas>().scaleFactor;
    }
}
