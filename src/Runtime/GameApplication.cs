using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The host component of the start scene. Start reads the settings, makes the gesture
/// recognisers and the ResourceLoader and calls GameMain.Start. It owns the main and the scene
/// socket and runs, every frame, what they received, the timers and the behaviours.
/// </summary>
public class GameApplication : MonoBehaviour
{
    public static GameApplication Instance;

    public bool isTest = true;
    public bool VRModel = false;
    /// <summary>
    /// The host both sockets dial, whatever address the code names.
    /// </summary>
    public string serverHost = "127.0.0.1";

    public GameObject gestures;
    public ResourceLoader ResourceLoader { get; private set; }
    public SocketClient MainSocketClient { get; set; }
    public SocketClient SceneSocketClient { get; set; }

    public Action OnMainSocketConnected;
    public Action OnMainSocketDisconnected;
    public Action OnSceneSocketConnected;
    public Action OnSceneSocketDisconnected;
    public Action<string, Action, Action> OnShowMessageBox;
    /// <summary>
    /// Text from the device's speech input; there is none here.
    /// </summary>
    public event Action<string> GetSpeak;

    public string DeviceInfo
    {
        get { return SystemInfo.deviceUniqueIdentifier; }
    }

    /// <summary>
    /// Version of the cached type data, kept by DataManager in PlayerPrefs "typeVersion".
    /// </summary>
    public string TypeVersion
    {
        get { return PlayerPrefs.GetString("typeVersion"); }
        set { PlayerPrefs.SetString("typeVersion", value); }
    }

    void Awake()
    {
        Instance = this;
        UnityEngine.Object.DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        ReadSettings();
        gestures = new GameObject("gestures");
        gestures.transform.SetParent(transform, false);
        gestures.AddComponent<TapRecognizer>();
        gestures.AddComponent<DragRecognizer>();
        gestures.AddComponent<LongPressRecognizer>();
        gestures.AddComponent<PinchRecognizer>();
        gestures.AddComponent<ScreenRaycaster>();
        ResourceLoader = gameObject.AddComponent<ResourceLoader>();
        GameModel.GameMain.Start();
    }

    /// <summary>
    /// settings.txt beside the StreamingAssets folder: key=value lines.
    /// </summary>
    void ReadSettings()
    {
        string path = Path.Combine(Path.GetDirectoryName(Application.streamingAssetsPath), "settings.txt");
        if (!File.Exists(path))
            return;
        foreach (string line in File.ReadAllLines(path))
        {
            int i = line.IndexOf('=');
            if (i < 0)
                continue;
            string key = line.Substring(0, i).Trim();
            string value = line.Substring(i + 1).Trim();
            if (key == "isTest")
                isTest = bool.Parse(value);
            else if (key == "VRModel")
                VRModel = bool.Parse(value);
            else if (key == "serverHost")
                serverHost = value;
        }
    }

    void Update()
    {
        SocketClient main = MainSocketClient;
        if (main != null)
            main.Update();
        SocketClient scene = SceneSocketClient;
        if (scene != null)
            scene.Update();
        TimerBehaviour.UpdateAll(Time.deltaTime);
        BehaviourManager.Update();
    }

    void LateUpdate()
    {
        BehaviourManager.LateUpdate();
    }

    public void TryConnect(string ip, int port)
    {
        if (MainSocketClient != null)
            MainSocketClient.Close("");
        Debug.Log("connect " + serverHost + ":" + port + " for " + ip);
        MainSocketClient = new SocketClient(serverHost, port);
        MainSocketClient.OnConnected = () => Raise(OnMainSocketConnected);
        MainSocketClient.OnDisconnected = () => Raise(OnMainSocketDisconnected);
    }

    public void ConnectSceneService(string ip, int port)
    {
        if (SceneSocketClient != null)
            SceneSocketClient.Close("");
        Debug.Log("connect " + serverHost + ":" + port + " for " + ip);
        SceneSocketClient = new SocketClient(serverHost, port);
        SceneSocketClient.OnConnected = () => Raise(OnSceneSocketConnected);
        SceneSocketClient.OnDisconnected = () => Raise(OnSceneSocketDisconnected);
    }

    static void Raise(Action a)
    {
        if (a != null)
            a();
    }

    public void ShowMessageBox(string msg, Action onOk = null, Action onCancel = null)
    {
        if (OnShowMessageBox != null)
            OnShowMessageBox(msg, onOk, onCancel);
        else
            Debug.Log(msg);
    }

    /// <summary>
    /// The start scene has no splash screen to hide.
    /// </summary>
    public void HideLoadingMask()
    {
    }

    public void UnloadUnusedAssets()
    {
        Resources.UnloadUnusedAssets();
    }
}
