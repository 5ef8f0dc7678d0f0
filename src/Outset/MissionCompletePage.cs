/*
 * Shows the mission-complete popup. It lists one icon per reward, labels the OK button and plays
 * the receive sound. On Hide it first opens the level-up view if SetUserLvChanged was called
 * beforehand, then clears that flag.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;
using System.Collections.Generic;
using FrameWork;

namespace Outset{
	public class MissionCompletePage : MonoBehaviour {

		public Text missionName;
		public GameObject awardList;
		public GameObject awardPrefab;

		public Button okButton;
		public Text okButtonText;

	    private bool _isNeedUserLvUpAni = false;
	    private int _userOldLv = 0;
		
		public void Show(string missionName, List<int[]> awards){
			gameObject.SetActive (true);
			ClearTemp ();

			this.missionName.text = missionName;
		

			

			for(int i=0;i<awards.Count;i++){
				// An item id of 0 marks an empty slot. Each shown icon gets the id from index 0
				// and the value at index 2.
				if(awards[i][0]==0)continue;

				GameObject go = Instantiate<GameObject>(awardPrefab);
				go.GetComponent<ItemIconController>().Init(awards[i][0],awards[i][2]);
				go.transform.SetParent(awardList.transform,false);
			}

			okButtonText.text = Localization.Instance.GetText ("button017");
			 UIAudioManager.Instance.PlayEffect (UIAudioDefs.Ef_Task_Receive, 1.0f, false);

		}

	    public void SetUserLvChanged(int oldUserLv)
	    {
	        _isNeedUserLvUpAni = true;
	        _userOldLv = oldUserLv;
	    }

		public void Hide(){
	        if (_isNeedUserLvUpAni)
	        {
	            HudManager.Instance.PopUserLevelUpView(_userOldLv, UserRoleManager.Instance.userRoleInfo.srvData.lv, null);
                _isNeedUserLvUpAni = false;
                _userOldLv = 0;
	        }

			gameObject.SetActive (false);

		}

		/// <summary>
		/// Destroy takes effect at frame end, so the child count and indices stay valid during the
		/// loop, and the old icons remain until then.
		/// </summary>
		void ClearTemp(){
			int childCount = awardList.gameObject.transform.childCount;
			if(childCount > 0)
			{
				for(int i = 0; i < childCount; i++)
				{
					Destroy(awardList.gameObject.transform.GetChild(i).gameObject);
				}
			}
		}
	
	}

}
