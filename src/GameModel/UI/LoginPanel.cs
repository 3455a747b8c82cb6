/*
 * Drives the login screen: it finds its widgets by name, restores the saved account, password,
 * server and login mode from PlayerPrefs, and then logs in by one of two paths. With the platform
 * toggle off, TryLogin connects the main socket and OnConnected sends the typed credentials. With
 * it on, TryPlatformLogin first checks the credentials over HTTP and keeps the JSON reply and
 * timestamp in fields, and PlatformLoginConnected signs them once the socket connects. thisIP,
 * thisPort and serverText are shared state: defaults and server list clicks write them, and both
 * connect paths read them. The server picker, built from ServiceData, opens only in test builds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Json;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Proto.GameModel;
using TMPro;
using GameModel.Json;


namespace GameModel.UI{
	/// <summary>
	/// Root panel loaded from its asset bundle; Initialize must run before any handler, because
	/// every widget field is assigned there.
	/// </summary>
	public class LoginPanel:PanelBase {

		public override string BundleName{get{return "ui/loginpanel";}}
		public override int ProgressType{get{return 1;}}
		public override string AssetName{get{return "LoginPanel";}}
		public override bool IsRoot{get{return true;}}
		public override bool HideSceneCamera{get{return true;}}
		InputField accountInput;
		InputField passwordInput;
		/// <summary>
		/// Current connection target; InitializeDefaultAccount overwrites it and server list
		/// entries replace it on click, so this initial value only lasts until Initialize runs.
		/// </summary>
		string thisIP="203.0.113.10";
        int thisPort=2222;
		TextMeshProUGUI serverText;
		Button serverSelectButton;
		/// <summary>
		/// Built as a field initializer, so GameApplication.Instance and its isTest flag must be
		/// ready before the panel is constructed.
		/// </summary>
		public ServiceData serviceData=new ServiceData();
		GameObject serverListRoot;
		GameObject serverItemPrefab;		
		Button loginButton;
		GameObject loginRoot;
        Button closeServerList;
		GameObject serviceInfoList;
		GameObject serviceDataList;
		GameObject serviceDataPrefab;
		Toggle myserverToggle;
		Toggle recommendedserverToggle;
		TextMeshProUGUI serverListText;
		GameObject lastlogin;
		/// <summary>
		/// Set by TryPlatformLogin; the HTTP token and the later login signature must both use this
		/// same value.
		/// </summary>
		long timestamp=0;
		/// <summary>
		/// Saved server matched by name at startup; it stays null when no saved name matches, which
		/// keeps the last-login entry hidden.
		/// </summary>
		ServiceData.ServiceInfo SI;
		Toggle platformlogin;
		GameObject NoticeBoard;
		Button gameNotice;
		Button CloseNotice;
		/// <summary>
		/// Reply from the platform check, read again by PlatformLoginConnected after the socket
		/// connects.
		/// </summary>
		JsonObject platformReturnData;
		UIWrap loginButtonMask;
		UIWrap accountWrap;

		/// <summary>
		/// Holds only a label; ShowServerList builds one group entry per instance.
		/// </summary>
		public class Content2{
			public string Name{ get; set;}
		}

		/// <summary>
		/// Static server catalogue; the shown lookups iterate the values and match on Name,
		/// IsSuggest, Gender or Group, so the dictionary key matters only for Add, which throws on
		/// a repeated key.
		/// </summary>
		public class ServiceData{
			//key-serverID value-serverInfo
			public Dictionary<Int64,ServiceInfo> serviceListdata=new Dictionary<Int64, ServiceInfo>();
		    public class ServiceInfo{

				public Int64 ID{ get; set;}
				public String IP{ get; set;}
				public int Port{ get; set;}
				public string Group{ get; set;}
				public string Name{ get; set;}
				/// <summary>
				/// Zero shows neither gender icon, one shows the woman icon and any other value the
				/// man icon; entries left at the default 0 never appear in the my-servers list.
				/// </summary>
				public int Gender{ get; set;}
				public bool IsNew{ get; set;}
				public bool IsSuggest{ get; set;}
		     }
			 public class MyService {
				public Int64 ID{ get; set;}
				public int Gender{ get; set;}
			}

			public class Notice{
				
			}
			//服务器列表data
			public List<MyService> myServiceList=new List<MyService>();
			//公告data
		 	public List<Notice> noticeList=new List<Notice>();

            public ServiceData()
			{
				// Test builds get five entries and release builds one suggested entry, chosen once
				// when the panel is constructed.
				serviceListdata.Clear();
				if (GameApplication.Instance.isTest) {
					serviceListdata.Add(100, new ServiceData.ServiceInfo (){ ID = 100, Name = "内测区", IP = "203.0.113.12", Port = 2222, Group = "测试服务器",IsSuggest=true });
					serviceListdata.Add (101, new ServiceData.ServiceInfo (){ ID = 101, Name = "封测区", IP = "203.0.113.13", Port = 2222, Group = "测试服务器"});
					serviceListdata.Add (202, new ServiceData.ServiceInfo (){ ID = 202, Name = "Dev1Office", IP = "203.0.113.10", Port = 2222, Group = "测试服务器"});
					serviceListdata.Add (203, new ServiceData.ServiceInfo (){ ID = 203, Name = "Dev2Office", IP = "203.0.113.11", Port = 2222, Group = "测试服务器"});
					serviceListdata.Add (301, new ServiceData.ServiceInfo (){ ID = 201, Name = "Dev1Home", IP = "192.168.0.102", Port = 2222, Group = "测试服务器"});

				}else{
					serviceListdata.Add (101, new ServiceData.ServiceInfo (){ ID = 104, Name = "封测区", IP = "203.0.113.13", Port = 2222, Group = "测试服务器",IsSuggest=true });
				}
            }

		}

		protected override void Initialize(GameObject go){
			loginButton=transform.gameObject.FindChildByName ("LoginButton",true).GetComponent<Button> ();	
			loginButton.gameObject.SetActive(true);
			accountInput = transform.gameObject.FindChildByName ("account",true).GetComponent<InputField> ();
			passwordInput = transform.gameObject.FindChildByName ("password",true).GetComponent<InputField> ();
			serverText = transform.gameObject.FindChildByName ("server",true).GetComponent<TextMeshProUGUI> ();
			serverListRoot = transform.gameObject.FindChildByName ("serverList",true);
			serverListRoot.SetActive (false);
			serviceInfoList = transform.gameObject.FindChildByName ("serviceInfoList",true);
			serviceDataList = transform.gameObject.FindChildByName ("serviceDataList",true);
			serviceDataPrefab = transform.gameObject.FindChildByName ("serviceDataPrefab",true);
			myserverToggle=transform.gameObject.FindChildByName("myserverToggle",true).GetComponent<Toggle>();
			recommendedserverToggle=transform.gameObject.FindChildByName("recommendedserverToggle",true).GetComponent<Toggle>();
			// Both tabs route to ChooseServerList, which ignores the off transition, so switching
			// tabs rebuilds the list once.
			myserverToggle.onValueChanged.AddListener (value => ChooseServerList (myserverToggle.gameObject));
			recommendedserverToggle.onValueChanged.AddListener (value => ChooseServerList (recommendedserverToggle.gameObject));
            serverListText= transform.gameObject.FindChildByName("serverListText",true).GetComponent<TextMeshProUGUI>();
		    lastlogin = transform.gameObject.FindChildByName("lastlogin", true);
			lastlogin.SetActive(false);


			serverSelectButton = transform.gameObject.FindChildByName ("serverSelectButton",true).GetComponent<Button> ();
			serverSelectButton.onClick.AddListener (ShowServerList);
		    loginRoot=transform.gameObject.FindChildByName("loginRoot",true);
		    loginRoot.SetActive(true);
			serverItemPrefab=transform.gameObject.FindChildByName("serverItemPrefab",true);

           
			closeServerList = transform.gameObject.FindChildByName("close",true).GetComponent<Button>();	
			closeServerList.onClick.AddListener(CloseServerListRoot);
			loginButton.onClick.AddListener (TryLogin);
			
			NoticeBoard=go.FindChildByName ("NoticeBoard", true);
			if (GameApplication.Instance.isTest) {
				NoticeBoard.SetActive(false);
			}
			gameNotice=go.FindChildByName("gameNotice",true).GetComponent<Button> ();
			gameNotice.onClick.AddListener(ShowNoticeBoard);
			CloseNotice=go.FindChildByName ("CloseNotice",true).GetComponent<Button> ();
			CloseNotice.onClick.AddListener(CloseNoticeBoard);
			platformlogin = go.FindChildByName ("loginRoot",true).FindChildByName ("tabRoot",true).FindChildByName ("platformLogin",true).GetComponent<Toggle> ();
			// GetInt returns 0 when the key was never saved, so 1 and -1 restore the user's last
			// choice and 0 falls back to the build type; for example, a fresh install of a release
			// build starts with platform login on.
			int platformPrefValue =PlayerPrefs.GetInt("platformlogin");
			if (platformPrefValue == 1) {
				platformlogin.isOn = true;
			} else if(platformPrefValue == -1) {
				platformlogin.isOn = false;
			} else {
				if (GameApplication.Instance.isTest) {
					platformlogin.isOn = false;
				} else {
					platformlogin.isOn = true;
				}
			}
			// Defaults are filled before the VR auto-login so that TryLogin sees the restored
			// account and server.
			InitializeDefaultAccount ();
			if (GameApplication.Instance.VRModel) {
				TryLogin ();
			}
			// Startup report sent without waiting; its response is never examined.
			GameApplication.Instance.StartCoroutine(TryPlatformReady());
		}

		IEnumerator TryPlatformReady(){
			string  webBase = "http://analysis.example/ADA_Trigger/PHP"; //服务器地址
			string tag = "ready";
			string aid = "YOUR_APP_ID";
			string sss = PlayerPrefs.GetString ("uid");
			string uid;
			// An empty saved uid is sent as 0.
			if (sss == string.Empty)
				uid = "0";
			else
				uid = sss;
			string uuid = SystemInfo.deviceUniqueIdentifier;
			string sid = "100";
			string url = string.Format("{0}/pkt3d.push.php?tag={1}&aid={2}&uid={3}&uuid={4}&sid={5}",webBase,tag,aid,uid,uuid,sid);
			Debug.Log (url);
			HTTP.Request r = new HTTP.Request ("GET",  url);
			yield return r.Send();
		}

		void InitializeDefaultAccount(){
			//如果是测试版则填写默认账户和密码
			if (GameApplication.Instance.isTest) {
				string tempaccount = PlayerPrefs.GetString ("account");
				if (!string.IsNullOrEmpty(tempaccount)) {
					accountInput.text = tempaccount;
				} else {
					// A generated test account is t followed by a random number drawn with bounds
					// 100000 and 999999, such as t482913; it is not numeric, so TryLogin rejects
					// it when platform login is on.
					accountInput.text = "t"+RandomEvent.Random(100000,999999);
				}
				string temppassword = PlayerPrefs.GetString ("password");
				if (!string.IsNullOrEmpty(temppassword)) {
					passwordInput.text = temppassword;
				} else {
					passwordInput.text = "123456";
				}
				string tempserverName = PlayerPrefs.GetString ("serverName");
				if (!string.IsNullOrEmpty (tempserverName)) {
					serverText.text = tempserverName;
				} else {
					serverText.text = "内测区";
				}
				string tempserverIP = PlayerPrefs.GetString ("serverIP");
				if (!string.IsNullOrEmpty (tempserverIP)) {
					thisIP = tempserverIP;
				} else {
					thisIP = "203.0.113.12";
				}
				// GetInt gives 0 for a missing port, which leaves thisPort at its field value.
				int tempserverPort = PlayerPrefs.GetInt ("serverPort");
				if (tempserverPort != 0) {
					thisPort = tempserverPort;
				}
				// Keeps the last service whose Name equals the saved server name; with no saved
				// name nothing matches and SI stays null.
				foreach (var service in serviceData.serviceListdata.Values) {
					if (service.Name == tempserverName) {
						SI = service;
					}
				}
			} else {
				// Release builds restore only the account and password; the server is reset to the
				// fixed target whatever was saved.
				string tempaccount = PlayerPrefs.GetString ("account");
				if (!string.IsNullOrEmpty (tempaccount)) {
					accountInput.text = tempaccount;
				} else {
					accountInput.text = "";
				}
				string temppassword = PlayerPrefs.GetString ("password");
				if (!string.IsNullOrEmpty (temppassword)) {
					passwordInput.text = temppassword;
				} else {
					passwordInput.text ="";
				}
				serverText.text = "封测区";
				thisIP = "203.0.113.13";
				thisPort = 2222;
			}
		}
        void ShowNoticeBoard () {
		}
		void CloseNoticeBoard () {
			NoticeBoard.SetActive(false);
		}
		void TryLogin () {

			// An empty account or password stops here, before anything is saved or connected.
			if (string.IsNullOrEmpty (accountInput.text) || string.IsNullOrEmpty (passwordInput.text)) {
				GameApplication.Instance.ShowMessageBox ("账号或者密码为空!", null, null);
			} else {
				if(platformlogin.isOn){
					long accountNumber = 0;
					//改成数字ID
					if(!long.TryParse(accountInput.text, out accountNumber)){
						GameApplication.Instance.ShowMessageBox ("请输入合法的平台数字ID账号", null, null);
						return;
					} else{
						GameApplication.Instance.StartCoroutine (TryPlatformLogin ());
					}
				}
				else{
					//暂时禁用登录按钮,防止频繁点击
					loginButton.enabled=false;
					TimerBehaviour.AddBehaviour (f => {
					}, 1, 5, () => {
						// The null check covers the panel being destroyed before the timer
						// completes.
						if (loginButton != null)
							loginButton.enabled = true;
					});

					// The callbacks are replaced before TryConnect so that the connect event
					// reaches this path's handler rather than the platform one.
					GameApplication.Instance.OnMainSocketConnected = OnConnected ;
					GameApplication.Instance.OnMainSocketDisconnected = OnDisconnected ;
					PassingMask.Open ("连接中……");
					GameApplication.Instance.TryConnect (thisIP, thisPort);
				}

				// Saving happens as soon as the attempt starts, not after success, so a failed
				// login still keeps the typed values and the login mode.
				PlayerPrefs.SetString ("account", accountInput.text);
				PlayerPrefs.SetString ("password", passwordInput.text);
				PlayerPrefs.SetString ("serverName", serverText.text);
				PlayerPrefs.SetString ("serverIP", thisIP);
				PlayerPrefs.SetInt ("serverPort", thisPort);
				if(platformlogin.isOn){
				PlayerPrefs.SetInt ("platformlogin", 1);
				}else{
				PlayerPrefs.SetInt ("platformlogin", -1);
				}
			}
		}

		IEnumerator TryPlatformLogin () {
			PassingMask.Open ("验证中……");

			string  key = "YOUR_PLATFORM_KEY";
			string  fkey = "YOUR_PLATFORM_FKEY";
//			带入登录方法的时间戳
 			timestamp= MethodExtension.ConvertToTimestamp (DateTime.Now);
			// The token hashes the plain timestamp concatenated with account, password and both
			// keys, while the URL sends time as timestamp times 1000, e.g. 5 becomes 5000.
			string token = CryptoHelp.MD5(timestamp+accountInput.text+passwordInput.text+key+fkey,"");
			string webBase = "http://platform.example:3000"; //服务器地址
			string url = string.Format("{0}/snapp/tryLogin/{1}/{2}/{3}?time={4}&token={5}",webBase,Uri.EscapeDataString(accountInput.text),Uri.EscapeDataString(passwordInput.text),key,timestamp*1000,token);
			// The logged form leaves out the password, key and token.
			Debug.Log (string.Format("{0}/snapp/tryLogin/{1}/***",webBase,accountInput.text));
			HTTP.Request r = new HTTP.Request ("GET",  url);
			yield return r.Send();
			if (r.exception == null) {
				Debug.Log (r.response.status + " " +  r.response.Text);
				// json '{ "status":1, "data": { "author":"xxx", "account":"123456", "note":"yyyyy", "timestamp":"zzzz", "ip":"203.0.113.1" } }'
				platformReturnData=(JsonObject)JsonSerializer.Deserialize(r.response.Text);
				if (platformReturnData != null) {
                    // Status 1 means accepted, and the socket then connects to the same thisIP and
                    // thisPort as a direct login.
                    int status= ((JsonPrimitive)platformReturnData["status"]).ToInt32(null);
                    if  (status == 1) {
						PassingMask.Open("连接服务器……");
                        GameApplication.Instance.OnMainSocketConnected =PlatformLoginConnected;
                        GameApplication.Instance.OnMainSocketDisconnected = OnDisconnected ;
						GameApplication.Instance.TryConnect (thisIP, thisPort);
					} else {
					    // On rejection, data is cast to a primitive and its text becomes the
					    // message.
					    JsonValue data=platformReturnData["data"];
                        GameApplication.Instance.ShowMessageBox (((JsonPrimitive)data).ToString((IFormatProvider)null), null, null);
						
					}
				} else {
					PassingMask.Close();
					GameApplication.Instance.ShowMessageBox (LocalityString.loginError, null, null);
				}

			}else {
				PassingMask.Close();
				GameApplication.Instance.ShowMessageBox (r.exception.Message, null, null);
			}
		}

        void PlatformLoginConnected(){
		   
		   // Relies on platformReturnData and timestamp from TryPlatformLogin; the signature
		   // hashes the returned account, that timestamp and a sign key, and is sent in place of a
		   // password.
		   JsonValue data=platformReturnData["data"];
		   String account= ((JsonPrimitive)data["account"]).ToString((IFormatProvider)null);
		   string platformSign=CryptoHelp.MD5 (account+timestamp.ToString()+
				"YOUR_SERVER_SIGN_KEY","");
		   PlatformLogin (account,platformSign,timestamp);

	   }

		void PlatformLogin(string account,string password,long timestamp) {
			Debug.Log ("try PlatformLogin");
			PassingMask.Open ("登陆中……");

			AccountData data = new AccountData ();
			data.Name = account;
			data.Password = password;
			// LoginType 1 marks the signed platform login, while OnConnected sends 0 with the raw
			// password.
			data.LoginType = 1;
			data.Device = GameApplication.Instance.DeviceInfo;
			//带入登录方法的时间戳
			data.Timestamp=timestamp;
			data.Platform = "nbj";
			if (!string.IsNullOrEmpty (GameApplication.Instance.TypeVersion)) {
				data.TypeVersion = GameApplication.Instance.TypeVersion;
			}
			CommandHandle.Send (ServiceMethod.Login, data);
		}


		void OnConnected () {
			PassingMask.Open ("登陆中……");
			Debug.Log ("连上主服务器,准备登陆");
			AccountData data = new AccountData ();
			data.Name = accountInput.text;
			data.Password = passwordInput.text;
			data.LoginType = 0;
			data.Device = GameApplication.Instance.DeviceInfo;
			// A direct login takes a fresh timestamp at send time instead of the platform one.
			data.Timestamp = DateTime.Now.ConvertToTimestamp ();
			if (!string.IsNullOrEmpty (GameApplication.Instance.TypeVersion)) {
				data.TypeVersion = GameApplication.Instance.TypeVersion;
			}
			CommandHandle.Send (ServiceMethod.Login, data);
		}

		void OnDisconnected () {
			Debug.Log ("主服务器连接断开");
			// Both login paths share this handler.
			CommandHandle.ShowDisconnect (new StringMessage (){ Msg = "主服务器连接已经断开"});
		}
	
		public void ShowServerList () {
			// Outside test builds the server button does nothing.
			if (!GameApplication.Instance.isTest) {
				return;
			}
			if (SI != null) {
				lastloginTest(SI);
			}
			//显示服务器列表，隐藏LoginRoot
			serverListRoot.gameObject.SetActive (true);
			 loginRoot.gameObject.SetActive(false);
			 
			// The my-servers tab fires onValueChanged only if it was off; if it was already on,
			// the previous list stays as it was.
			myserverToggle.isOn=true;
			// Group entries are created on the first open only, so later opens reuse them; the
			// single label built here matches the Group of every test entry.
			if (serviceDataList.transform.childCount == 0) {
				List<Content2> cts = new List<Content2>();
				Content2 ct = new Content2();
				ct.Name="测试服务器";
				cts.Add (ct);
				for (int i = 0; i < cts.Count; i++) {
				
					GameObject go = UnityEngine.Object.Instantiate (serviceDataPrefab);
					go.SetActive (true);
					go.transform.SetParent (serviceDataList.transform, false);
					go.name = cts [i].Name;
					go.FindChildByName ("Text",true).GetComponent<TextMeshProUGUI> ().text = cts [i].Name;
					var toggle = go.GetComponent<Toggle> ();
					toggle.onValueChanged.AddListener (value => ChooseServerList (go));
				}
				

			}
		}

		public void CloseServerListRoot () {
			
			serverListRoot.gameObject.SetActive (false);
			loginRoot.gameObject.SetActive (true);
		}	
		/// <summary>
		/// Links wraps upward from the login button to password, account and server select, so
		/// focus moves up through the form and starts on the login button.
		/// </summary>
		public override void InitializeWrap(){

			//我加的wrap
			UIWrap serverSelectWrap = serverSelectButton.NewWrap ();
			UIWrap passwordWrap = passwordInput.NewWrap ();
			accountWrap = accountInput.NewWrap ();
			loginButtonMask = loginButton.NewWrap ();
			loginButtonMask.Up = passwordWrap;
			passwordWrap.Up = accountWrap;
			accountWrap.Up = serverSelectWrap;
		
			currentWrap = loginButtonMask;
		}
		//pc按esc关闭面板,需要重写
		public override void OnCloseButtonClick(){
			//serverselectlist打开的时候按esc关闭
			if (serverListRoot.gameObject.activeSelf) {
				CloseServerListRoot ();
                currentWrap = loginButtonMask;
			}
		}
		/// <summary>
		/// Fills the last-login entry from si; clicking it applies that server and closes the list,
		/// just like a list item, and each call adds another click listener.
		/// </summary>
		public  void lastloginTest(ServiceData.ServiceInfo si){
			lastlogin.SetActive (true);
			GameObject ns = lastlogin.FindChildByName ("image_new service01",true);
			ns.SetActive (si.IsNew);
			if (si.Gender == 0) {
				lastlogin.FindChildByName ("image_woman01",true).SetActive(false);
				lastlogin.FindChildByName ("image_man01",true).SetActive(false);
			} else if (si.Gender == 1) {
				lastlogin.FindChildByName ("image_woman01",true).SetActive(true);
				lastlogin.FindChildByName ("image_man01",true).SetActive(false);
			} else {
				lastlogin.FindChildByName ("image_woman01",true).SetActive(false);
				lastlogin.FindChildByName ("image_man01",true).SetActive(true);
			}
			GameObject st = lastlogin.FindChildByName ("server state_congestion01",true);
			// The congestion indicator is always drawn red here.
			st.GetComponent<Image> ().color = Color.red;
			Button b = lastlogin.GetComponent<Button> ();
			b.onClick.AddListener (() => {
				serverText.text = si.Name;
				thisIP = si.IP;
				thisPort = si.Port;
				CloseServerListRoot ();
			});

			TextMeshProUGUI t = lastlogin.FindChildByName ("Text",true).GetComponent<TextMeshProUGUI> ();
			t.text = si.Name;

		}

		public  void ChooseServerList(GameObject go){
			bool isOn;
			// Reads the toggle's current state because the listener ignores the passed value, so
			// only the on transition rebuilds the list.
			isOn = go.GetComponent<Toggle>().isOn;
			if (isOn == true) {
				ShowServerList1(go);
			}
		}
		
		public void ShowServerList1 (GameObject go1) {
		
			// The tab label picks the filter: the two fixed labels select entries with nonzero
			// Gender or with IsSuggest, and any other label is treated as a Group name.
			serverListText.text = go1.FindChildByName("Text", true).GetComponent<TextMeshProUGUI>().text;
			// Old items are removed first so that switching tabs does not stack entries.
			if(serviceInfoList.transform.childCount!=0){
			serviceInfoList.DeleteAllChildren();
			}
			List< ServiceData.ServiceInfo> st=new List<ServiceData.ServiceInfo>();
			if(serverListText.text=="我的服务器"){
				foreach (var service in serviceData.serviceListdata.Values) {
					if (service.Gender != 0) {
						st.Add (service);
					}
				}
			}else if(serverListText.text=="推荐服务器"){
				foreach (var service in serviceData.serviceListdata.Values) {
					if (service.IsSuggest == true) {
						st.Add (service);
					}
				}
			}else{
				foreach (var service in serviceData.serviceListdata.Values) {
					if (service.Group == serverListText.text) {
						st.Add (service);
					}
				}
			}
				for (int i = 0; i < st.Count; i++) {
				ServiceData.ServiceInfo sd = st[i];
				GameObject go = UnityEngine.Object.Instantiate (serverItemPrefab);
					GameObject ns = go.FindChildByName ("image_newService",true);
				ns.SetActive(sd.IsNew);
				if (sd.Gender == 0) {
					go.FindChildByName ("image_woman01",true).SetActive(false);
					go.FindChildByName ("image_man01",true).SetActive(false);
				} else if (sd.Gender == 1) {
					go.FindChildByName ("image_woman01",true).SetActive(true);
					go.FindChildByName ("image_man01",true).SetActive(false);
				} else {
					go.FindChildByName ("image_woman01",true).SetActive(false);
					go.FindChildByName ("image_man01",true).SetActive(true);
				}
				go.name = sd.Name;
				go.SetActive (true);
				go.transform.SetParent (serviceInfoList.transform, false);
					GameObject st1 = go.FindChildByName ("serverState_congestion",true);
				    st1.GetComponent<Image> ().color = Color.red;
				var button = go.GetComponent<Button> ();
				// Each item captures its own sd, so a click applies that entry's name, IP and port
				// and returns to the login form.
				button.onClick.AddListener (() => {
					serverText.text = sd.Name;
					thisIP = sd.IP;
					thisPort = sd.Port;
					CloseServerListRoot();
				});
					TextMeshProUGUI t = go.GetComponentInChildren<TextMeshProUGUI> ();
					t.text = sd.Name;

			}
			
		}

          

	}
}
