/*
 * Offers one of two input forms in a scene-masking panel that is recorded on the panel stack: a
 * signature editor or a quick scene-chat box. Initialize looks up the controls, wires their
 * buttons and picks the form from PanelManager.PanelInputType. Each submit path sends its text
 * through CommandHandle and then closes the panel via OnCloseButtonClick.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Proto.GameModel;
namespace GameModel.UI
{
  public  class SimpleInputPanel : PanelBase
    {


        public TMP_InputField InputForSign;
        public TMP_InputField InputForIphone;
        public GameObject SignRoot;
        public GameObject IphoneRoot;

        public Button signOKBT;

        public Button signCancelBT;

        public Button closeIphoneInput;
        public Button SendButton;

      
        
        public override string BundleName
        {
            get
            {
                return "ui/simpleinputpanel";
            }
        }
        public override string AssetName
        {
            get
            {
                return "SimpleInputPanel";
            }
        }
         public override bool IsRecordToStack    
        {
            get
            {
                return true;
            }
        }
        public override bool MaskScene
        {
            get
            {
                return true;
            }
        }
        protected override void Initialize(GameObject go)
        {
            SignRoot = Extentions.FindChildByName(go, "SignRoot");
            InputForSign = Extentions.FindChildByName(SignRoot, "InputForSign").GetComponent<TMP_InputField>();
            signOKBT= Extentions.FindChildByName(SignRoot, "signOKBT").GetComponent<Button>();
            signOKBT.onClick.AddListener(SetSign);
            signCancelBT = Extentions.FindChildByName(SignRoot, "signCancelBT").GetComponent<Button>();
            signCancelBT.onClick.AddListener(CancelSign);
            IphoneRoot = Extentions.FindChildByName(go, "IphoneRoot");
            InputForIphone = Extentions.FindChildByName(IphoneRoot, "InputForIphone").GetComponent<TMP_InputField>();
            closeIphoneInput = Extentions.FindChildByName(IphoneRoot, "closeIphoneInput").GetComponent<Button>();
            // The chat close button calls the panel's Close override directly, which only forwards
            // to base.Close, unlike the submit paths that use OnCloseButtonClick.
            closeIphoneInput.onClick.AddListener(Close);
            SendButton = Extentions.FindChildByName(IphoneRoot, "SendButton").GetComponent<Button>();
            SendButton.onClick.AddListener(IphoneSendMessage);
            Debug.Log(PanelManager.PanelInputType);
            // PanelType.快聊 shows the chat form and focuses its input, and PanelType.签名 shows the
            // signature form. Any other value leaves both roots as the prefab set them.
            if (PanelManager.PanelInputType== PanelManager.PanelType.快聊)
            {
                SignRoot.SetActive(false);
                IphoneRoot.SetActive(true);
                InputForIphone.Select();
            }
            if (PanelManager.PanelInputType == PanelManager.PanelType.签名)
            {
                SignRoot.SetActive(true);
                IphoneRoot.SetActive(false);
            }
            

            

        }
      private  void CancelSign()
        {
            // The chained assignment clears the field and the local together, so cancelling sends
            // ChangeSign with an empty message rather than just closing.
            string sigin = InputForSign.text = "";

            StringMessage data = new StringMessage();
            data.Msg = sigin;
            CommandHandle.Send(ServiceMethod.ChangeSign, data);
            OnCloseButtonClick();
        }
       private void SetSign()
        {
            // The text is sent as typed, including an empty string, and no length or blank check
            // is made here.
            string sigin = InputForSign.text;

            StringMessage data = new StringMessage();
            data.Msg = sigin;
            CommandHandle.Send(ServiceMethod.ChangeSign, data);
            OnCloseButtonClick();
        }
        public override void Close()
        {
            base.Close();
        }
        public void IphoneSendMessage()
        {
            string sigin =    InputForIphone.text;

            SpeakRequest data = new SpeakRequest();
            data.Type = SpeakType.场景;
            data.Message = sigin;
            // Empty text skips the Speak request, but the panel still closes.
            if (!string.IsNullOrEmpty(data.Message))
            {
                CommandHandle.SendToSceneService(SceneServiceMethod.Speak, data);
            }
            OnCloseButtonClick();
        }
    }
  
}
