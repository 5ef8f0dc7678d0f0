/*
 * Tutorial phase that teaches two skills. Start replaces the player's skills with skills 1 and 2
 * at level 1, hides P1, P2 and pause, and tags the move and skill buttons with TutorialEvent.
 * Update waits for the move button to appear, moves it under the current step's panel and shows
 * that mask once. A Player_MoveEnd event targets the pawn named "Official(Clone)", shows the mask
 * and freezes time; the next button press hides the mask and resumes time. Winning saves progress
 * as the battle phase and closes.
 */
using Outset;
using UnityEngine;
using UnityEngine.UI;
using SDK;

public class TutorialSkill : TutorialPhaseBase
{
    private TutorialExcute tutorialExcute;
    private GameObject _uiRoot;
    private TutorialEvent te;

    private float time;
    private bool isTrack;
    private Pawn tarckPawn;

    AIPlayerBase player;
    private bool showmask = true;

    private Transform p1Parent;
    private Transform p2Parent;
    private Transform moveBtnParent;

    private bool ismove = true;
    private bool isAP = true;
    public TutorialSkill() : base()
    {

    }

    public override void Start(GameObject prefab, TutorialManager manager)
    {
        base.Start(prefab, manager);
        FrameWork.Singleton<PageManager>.Instance.tutorial = this;
        PVEUIManager.Instance.control.Pause.gameObject.SetActive(false);
        GameObject go = Object.Instantiate(ResManager.GetInstance().Load("Prefabs/Tutorial/TutorialSkill", false)) as GameObject;
        _uiRoot = GameObject.Find("BattleUI");
        go.transform.SetParent(_uiRoot.GetComponent<RectTransform>(), false);
        go.transform.SetAsLastSibling();

        if (_uiRoot == null)
        {
            return;
        }
        player = Outset.ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase;
        // Both skill stores are cleared first, so InitItems builds the skill bar only from what
        // the two TutorialUpSkill calls add.
        player.AcOwner.SkillMap.Clear();
        player.AcOwner.ConfigData.skills.Clear();
        player.AcOwner.TutorialUpSkill(1, 1);
        player.AcOwner.TutorialUpSkill(2, 1);
        PVEUIManager.Instance.InitItems(player.AcOwner.ConfigData.skills);

        PVEUIManager.Instance.control.moveBtn.AddComponent<TutorialEvent>();

        PVEUIManager.Instance.control.P1.GetComponentInChildren<Button>().gameObject.AddComponent<TutorialEvent>();
        PVEUIManager.Instance.control.P2.GetComponentInChildren<Button>().gameObject.AddComponent<TutorialEvent>();

        moveBtnParent = PVEUIManager.Instance.control.moveBtn.transform.parent;
        p1Parent = PVEUIManager.Instance.control.P1.transform.parent;
        p2Parent = PVEUIManager.Instance.control.P2.transform.parent;
        PVEUIManager.Instance.control.P1.SetActive(false);
        PVEUIManager.Instance.control.P2.SetActive(false);

        tutorialExcute = go.GetComponent<TutorialExcute>();
        // Unlike the shooting and ReMode phases, step starts at 0 here rather than at
        // manager.step.
        step = 0;
        PVEGameManager.Instance.BtHeartShootValue = 0;
        PVEUIManager.Instance.control.Skills.GetComponent<LayoutGroup>().enabled = false;

        RegEvent();
    }

    public override void OnDestroy()
    {
        UnRegEvent();
        base.OnDestroy();
    }
    public override void Close()
    {
        FrameWork.Singleton<PVEGameEvents>.Instance.OnGameWin -= new PVEGameEvents.GameEventHandler(OnGameEnd);
        UnRegEvent();
        base.Close();
    }

    private void RegEvent()
    {
        FrameWork.Singleton<PVEGameEvents>.Instance.OnGameWin += new PVEGameEvents.GameEventHandler(OnGameEnd);
        EventDispatcher.RegEvent(TutorialEventType.TutorialButtonEvent.ToString(), TutorialFunc);
        EventDispatcher.RegEvent(TutorialEventType.Player_MoveEnd.ToString(), TutorialSkillFunc);
    }

    private void UnRegEvent()
    {
        EventDispatcher.UnRegEvent(TutorialEventType.TutorialButtonEvent.ToString(), TutorialFunc);
        EventDispatcher.UnRegEvent(TutorialEventType.Player_MoveEnd.ToString(), TutorialSkillFunc);
    }

    private object[] TutorialFunc(bool hasCallBack, params object[] options)
    {
        // There is no switch: each press just bumps step, so the next ShowMask from Update or
        // TutorialSkillFunc uses the count of presses so far as its panel index.
        step++;

        tutorialExcute.HideMask();
        UnityEngine.Time.timeScale = 1;
        PVEUIManager.Instance.control.Pause.gameObject.SetActive(false);
        return null;

    }

    public void OnGameEnd(PVEGameEvents.GameEventSender sender, PVEGameEvents.GameEventArgs args)
    {
        TutorialManager.UIInstance.TutorialSave(TutorialPhase.TutorialBattle, 0, false);
     
        // Close runs before the phase is changed, so base Close reports the previous phase value
        // with the current step.
        Close();
        GlobalMiscData.TutorialPhase = TutorialPhase.TutorialBattle;
    }

    private object[] TutorialSkillFunc(bool hasCallBack, params object[] options)
    {
        if (tutorialExcute != null)
        {
            PVECameraController.Instance.isBeWaggle = false;
            // If several pawns share that name, the last one in the list becomes the target; if
            // none matches, _target is left unchanged.
            for (int i = 0; i < Pawn.AlivedPawns.Count; i++)
            {
                if (Pawn.AlivedPawns[i].name == "Official(Clone)")
                {
                    player._target = Pawn.AlivedPawns[i];
                }
            }
            tutorialExcute.ShowMask(step);
            // Time stays frozen until a tutorial button press reaches TutorialFunc, which sets
            // timeScale back to 1.
            UnityEngine.Time.timeScale = 0;
        }
        return null;
    }
    public override void Update()
    {
        // ismove limits this to the first frame the move button is active. SetParent with true
        // keeps its on-screen position while it becomes a child of the step panel.
        if (PVEUIManager.Instance.control.moveBtn.activeSelf && ismove)
        {
            ismove = false;
            PVEUIManager.Instance.control.moveBtn.transform.SetParent(tutorialExcute.TutorialStep[step].transform,true);

            tutorialExcute.ShowMask(step);
            PVEUIManager.Instance.control.Pause.gameObject.SetActive(false);
        }

        base.Update();
        // Runs after base.Update on every frame, so anything that shows this indicator is undone
        // on the next frame.
        PVEUIManager.Instance.indicator.HideShowBTshow(false);
    }

    private Quaternion GetLookAtTargetEuler(Transform self, Vector3 targetPoint)
    {
        Vector3 dir = targetPoint - self.position;
        Quaternion targetAngle = Quaternion.LookRotation(dir);
        return targetAngle;
    }

    private bool LookAtTarget(Quaternion target, float speed)
    {
        Vector3 targetP = target.eulerAngles;
        Vector3 currentP = player.transform.rotation.eulerAngles;
        if ((targetP - currentP).magnitude > 0.0001f)
        {
            player.transform.rotation = Quaternion.Slerp(player.transform.rotation, target, UnityEngine.Time.unscaledDeltaTime * speed);
            return false;
        }
        else
        {
            return true;
        }
    }
}
