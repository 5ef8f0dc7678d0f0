/*
 * Drives a name and title badge. Awake finds the Title, Title/Text, Name/Text and Killer children
 * by path and blanks them. SetName fills the name and hides the title row for an empty title.
 * ShowKillerTitle turns the killer image on, and Update hides it only when a positive _timeCount
 * counts down to zero.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Outset {
	public class UserNameAndTitle : MonoBehaviour {

		private GameObject _titleRoot;
		
		private Text _name;
		
		private Text _title;
		
		private Image _killer;

		private float _timeCount;

		void Awake() {
			this._titleRoot = this.transform.Find("Title").gameObject;

			this._title = this.transform.Find("Title/Text").GetComponent<Text>();

			this._title.text = string.Empty;

			this._name = this.transform.Find("Name/Text").GetComponent<Text>();

			this._name.text = string.Empty;

			this._killer = this.transform.Find("Killer").GetComponent<Image>();

            this._killer.enabled = false;
		}

		public void SetName(string nname, string ntitle ) {
			this._name.text = nname;
			// Only string.Empty hides the row; a null title takes the else branch.
			if(ntitle == string.Empty) {
				this._titleRoot.SetActive(false);
			} else {
				this._titleRoot.SetActive(true);
				this._title.text = ntitle;
			}
		}

		public void ShowKillerTitle() {
            if (!this._killer.enabled)
            {
                this._killer.enabled = true;
            }
		}

		void Update() {
			if(this._timeCount > 0) {
				this._timeCount -= Time.deltaTime;
				if(this._timeCount <= 0) {
                    this._killer.enabled = false;
				}
			}
		}
	}
}
