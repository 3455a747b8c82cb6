/*
 * Reusable confirmation dialog that stays alive between uses and starts hidden. Initialize caches
 * the message text and both buttons and registers Show as the application's message box callback;
 * each Show rebinds both buttons so either one closes the panel and then runs its optional
 * callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using TMPro;

namespace GameModel.UI{
	public class MessageBox:PanelBase{
		public override string BundleName{get{return "ui/commonpanel";}}
		public override string AssetName{get{return "MessageBox";}}
		public override bool ShowOnLoaded{get{return false;}}
		public override int ProgressType{get{return 1;}}
		public override bool DestroyOnHide{get{return false;}}

		TextMeshProUGUI message;
		Button okButton;
		Button cancelButton;


		protected override void Initialize(GameObject go){
			message = go.FindChildByName ("message",true).GetComponent<TextMeshProUGUI> ();
			okButton = go.FindChildByName ("okButton",true).GetComponent<Button> ();
			cancelButton = go.FindChildByName ("cancelButton",true).GetComponent<Button> ();
			GameApplication.Instance.OnShowMessageBox = Show;
			transform.gameObject.SetActive (false);
		}
		public override void InitializeWrap(){
			UIWrap okWrap = okButton.NewWrap ();
			UIWrap cancelWrap = cancelButton.NewWrap ();
			// Pressing right from OK moves focus to Cancel, and OK is focused first.
			okWrap.Right = cancelWrap;
			currentWrap = okWrap;
		}

		public void Show (string msg,Action onOk = null,Action onCancel = null) {
			base.Show ();
			PassingMask.Close ();
			message.text = msg;
			// Since the panel is not destroyed on hide, clearing listeners keeps callbacks from
			// earlier Show calls from firing again.
			okButton.onClick.RemoveAllListeners ();
			okButton.onClick.AddListener (() => {
				Close();
				if (onOk != null) {
					onOk();
				} 

			});


			cancelButton.onClick.RemoveAllListeners ();
			cancelButton.onClick.AddListener (() => {
				Close();
				if (onCancel != null) {
					onCancel();
				}
			});

		}
	}
}
