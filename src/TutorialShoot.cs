/*
 * Tutorial phase for the first shooting lesson. Start builds the TutorialShoot overlay under
 * BattleUI, hides the slider, pause and reload controls, and tags buttons with TutorialEvent.
 * Steps advance two ways: TutorialButtonEvent presses go through TutorialFunc, and Update moves
 * step from 1 to 2 on its own once the player has a target. A CameraMoveEvent lets Update turn the
 * player toward a living pawn. Winning removes weapon 102022 from storage, and step 5 shows the
 * win page and closes.
 */
using Outset;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using SDK;
public class TutorialShoot : TutorialPhaseBase
{
    private TutorialExcute tutorialExcute;
    private GameObject _uiRoot;
    private TutorialEvent te;

    private Transform SliderParent;

    AIPlayerBase player;
    private bool isMove;

    /// <summary>
    /// Time.time at Start; Update uses it to show a hint when step 0 lasts longer than 45 seconds.
    /// </summary>
    private float step1time;
    private Pawn targetPawn;

    private bool isFirstStep =  true;
    public TutorialShoot() : base()
    {

    }

    public override void Start(GameObject prefab, TutorialManager manager)
    {
        base.Start(prefab, manager);
        player = Outset.ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase;
        PVEUIManager.Instance.control.SniperSlider.gameObject.SetActive(false);
        PVEUIManager.Instance.control.Pause.gameObject.SetActive(false);
        FrameWork.Singleton<PageManager>.Instance.tutorial = this;
        RegEvent();
        GameObject go = Object.Instantiate(ResManager.GetInstance().Load("Prefabs/Tutorial/TutorialShoot", false)) as GameObject;
        _uiRoot = GameObject.Find("BattleUI");
        go.transform.SetParent(_uiRoot.GetComponent<RectTransform>(), false);
        go.transform.SetAsLastSibling();

        step1time =  Time.time;

        if (_uiRoot == null)
        {
            return;
        }


        Button[] btns = _uiRoot.GetComponentsInChildren<Button>();
        for (int i = 0; i < btns.Length; i++)
        {
            TutorialEvent tutorialEvent = btns[i].gameObject.GetComponent<TutorialEvent>();

            if (tutorialEvent == null)
            {
                btns[i].gameObject.AddComponent<TutorialEvent>();
            }
        }
        // The slider and fire button get a TutorialEvent added without the presence check used in
        // the loop above.
        PVEUIManager.Instance.control.SniperSlider.gameObject.AddComponent<TutorialEvent>();
        PVEUIManager.Instance.control.bottom.btn_Fire.gameObject.AddComponent<TutorialEvent>();
        PVEUIManager.Instance.control.reloadBt.gameObject.SetActive(false);

        tutorialExcute = go.GetComponent<TutorialExcute>();
        // step resumes from manager.step; TutorialFunc pre-increments, so from 0 the first press
        // runs case 1.
        step = manager.step;
        tutorialExcute.ShowMask(step);
    }

    public override void OnDestroy()
    {
        UnRegEvent();
        base.OnDestroy();
    }
    public override void Close()
    {
        tutorialExcute.HideMask();
        FrameWork.Singleton<PVEGameEvents>.Instance.OnGameWin -= new PVEGameEvents.GameEventHandler(OnGameEnd);
        UnRegEvent();
        base.Close();
    }

    private void RegEvent()
    {
        EventDispatcher.RegEvent("CameraMoveEvent", CameraMove);
        FrameWork.Singleton<PVEGameEvents>.Instance.OnGameWin += new PVEGameEvents.GameEventHandler(OnGameEnd);
        EventDispatcher.RegEvent(TutorialEventType.TutorialButtonEvent.ToString(), TutorialFunc);
    }

    private object[] CameraMove(bool hasCallback, params object[] options)
    {
        // Sends phase + "-2" on each camera-move event; isMove then lets Update start aiming at a
        // pawn.
        SniperSDKMgr.GetInstance().UmengManager.TutorialCheck(GlobalMiscData.TutorialPhase + "-" + 2);
        isMove = true;
        return null;
    }

    private void UnRegEvent()
    {
        EventDispatcher.UnRegEvent("CameraMoveEvent", CameraMove);
        EventDispatcher.UnRegEvent(TutorialEventType.TutorialButtonEvent.ToString(), TutorialFunc);
    }


    private object[] TutorialFunc(bool hasCallBack, params object[] options)
    {
        // Cases 1 to 3 show the mask for the new step, and case 3 also turns on the fire button
        // that Update hides while step is below 3. Case 4 hides the mask. Case 5 restores normal
        // time, clears weaponDict and closes. Presses past 5 only increment step.
        step++;
        switch (step)
        {

            case 1:
                tutorialExcute.ShowMask(step);
                break;
            case 2:
                tutorialExcute.ShowMask(step);
                break;
            case 3:
                PVEUIManager.Instance.control.bottom.btn_Fire.gameObject.SetActive(true);
                tutorialExcute.ShowMask(step);
                break;
            case 4:
                tutorialExcute.HideMask();
                break;
            case 5:
                PVEUIManager.Instance.winPage.gameObject.SetActive(true);

                UnityEngine.Time.timeScale = 1;

                FrameWork.Singleton<StorageManager>.Instance.weaponDict.Clear();
                
                Close();
                break;
        }
        return null;
    }


    public override void Update()
    {
        // Shows sub-mask 1 of the step-0 panel once, after more than 45 seconds of scaled game
        // time on step 0. isFirstStep stops it from repeating.
        if (step == 0 && Time.time - step1time > 45f && isFirstStep)
        {
            tutorialExcute.TutorialStep[step].GetComponent<TutorialSubExcute>().ShowMask(1);
            isFirstStep = false;

        }
        if (step >= 5)
        {
            UnityEngine.Time.timeScale = 1;

        }
        base.Update();
        if (step != 0)
        {
            // From step 1 on, the camera is locked and its controller set to 90 degrees pitch
            // every frame.
            PVECameraController.Instance.LockCamera();
            player._cameraController.transform.localEulerAngles = new Vector3(90,0, 0);
        }
        Pawn pawn = player.Target;
        if (player.Target == null && step == 1 && isMove == true)
        {
            PVEUIManager.Instance.control.OnlyHideTouchlayer();
            // targetPawn ends up as the last entry of Pawn.AlivedPawns; with an empty list it
            // keeps its earlier value.
            for (int i = 0; i < Pawn.AlivedPawns.Count; i++)
            {
                targetPawn = Pawn.AlivedPawns[i];
            }
        }
        if (pawn == null && targetPawn != null && isMove == true && step == 1)
        {
                // The aim point is offset 0.7 in x and -0.2 in y from the pawn. LookAtTarget eases
                // toward it with unscaled time, so turning continues even when timeScale is 0.
                Quaternion targetAngle = GetLookAtTargetEuler(player.transform, new Vector3(targetPawn.transform.position.x + 0.7f, targetPawn.transform.position.y - 0.2f, targetPawn.transform.position.z));
                LookAtTarget(targetAngle, 3);
        }

        // Gaining any target at step 1 jumps straight to step 2 without a press. The player faces
        // the target's head, offset 0.04 in x and 1.6 down.
        if (pawn&& step == 1)
        {
            step = 2;
            if (tutorialExcute != null)
            {
                PVEUIManager.Instance.control.SniperSlider.gameObject.SetActive(true);
                player.transform.LookAt(new Vector3(pawn.AIAgent.AcOwner._head.transform.position.x + 0.04f, pawn.AIAgent.AcOwner._head.transform.position.y - 1.6f, pawn.AIAgent.AcOwner._head.transform.position.z), new Vector3(0,1,0));
                if (SniperSDKMgr.GetInstance().MyGoogleBillingSDK.IsIosBang())
                {
                    tutorialExcute.IOSBang.SetActive(true);
                }
                else
                {
                    tutorialExcute.IOSBang.SetActive(false);
                }
                tutorialExcute.ShowMask(step);
            }
        }
        if (step < 3)
        {
             PVEUIManager.Instance.control.bottom.btn_Fire.gameObject.SetActive(false);
        }

        if (player != null)
        {
            // A dead player gets the mask hidden on every frame from then on.
            if (!player.AcOwner.IsAlived)
            {

                tutorialExcute.HideMask();

            }
        }
    }
    public void OnGameEnd(PVEGameEvents.GameEventSender sender, PVEGameEvents.GameEventArgs args)
    {
        if (FrameWork.Singleton<StorageManager>.Instance.weaponDict.ContainsKey(102022))
        {
            FrameWork.Singleton<StorageManager>.Instance.weaponDict.Remove(102022);

        }

    }
    private Quaternion GetLookAtTargetEuler(Transform self, Vector3 targetPoint)
    {
        Vector3 dir = targetPoint - self.position;
        Quaternion targetAngle = Quaternion.LookRotation(dir);
        return targetAngle;
    }

    /// <summary>
    /// Returns true once the Euler angles match within 0.0001. Otherwise it moves speed ×
    /// unscaledDeltaTime of the way and returns false, e.g. 3 × 0.016 ≈ 0.048 per frame at 60 fps.
    /// </summary>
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
