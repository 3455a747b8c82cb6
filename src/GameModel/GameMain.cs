/*
 * Startup sequence that creates three roots kept across scene loads: a screen-overlay canvas
 * holding a full-stretch panel root that PanelManager uses, a world-space canvas shrunk to one
 * hundredth, and an empty scene root raised 1400 units. Once both canvases exist, it initializes
 * the panel and effect managers, loads type data, and shows the login panel. It then creates the
 * common root and starts the asynchronous arrow-mark load. Any exception in Start is logged and
 * swallowed, so the steps after the failing one are skipped.
 */
using UnityEngine;
using System.IO;
using Proto.GameModel;
using GameModel.UI;
using GameModel.Control;
using System;
using GameModel.Data;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace GameModel
{
    /// <summary>
    /// Static entry point that builds the screen-space and world-space interface roots, then opens
    /// the login screen. Start must run before anything reads UI2DRoot, UI3DRoot or AllCommonRoot.
    /// </summary>
    public static class GameMain
    {
        /// <summary>
        /// Screen-space overlay canvas. PanelManager.Initialize parents its pool root and audio
        /// source under it, so this must be assigned before that call.
        /// </summary>
        public static Canvas UI2DRoot;
        public static Canvas UI3DRoot;
        public static GameObject UISceneRoot;
        public static Character Character;

        /// <summary>
        /// Stays null until the asynchronous arrow-mark load in InitializeArrowMark finishes.
        /// </summary>
        public static Animator ArrowMarkAni;
        public static GameObject AllCommonRoot;
        public static void Start()
        {
            try
            {
                Logger.Temp.Write("GameMainStart");
                GameObject go = new GameObject("UI2DRoot");
                // In VR mode the canvas object is still built but left inactive, so PanelManager
                // can parent under it while nothing on it is drawn.
                if (GameApplication.Instance.VRModel)
                {
                    go.SetActive(false);
                }
                UI2DRoot = go.AddComponent<Canvas>();
                UnityEngine.Object.DontDestroyOnLoad(go);
                go.layer = LayerMask.NameToLayer("UI");
                GameObject panelRootGo = new GameObject("PanelRoot");
                panelRootGo.layer = LayerMask.NameToLayer("UI");
                RectTransform panelRootRect = panelRootGo.AddComponent<RectTransform>();
                panelRootRect.SetParent(UI2DRoot.transform, false);
                // A zero sizeDelta with anchors spanning 0 to 1 makes the panel root stretch to
                // fill the canvas exactly.
                panelRootRect.sizeDelta = new Vector2(0, 0);
                panelRootRect.anchorMin = Vector2.zero;
                panelRootRect.anchorMax = new Vector2(1, 1);
                panelRootRect.pivot = new Vector2(0.5f, 0.5f);
                // Panels are placed under this root through PanelManager.transform.
                PanelManager.transform = panelRootRect;
                UI2DRoot.renderMode = RenderMode.ScreenSpaceOverlay;
                UI2DRoot.transform.SetAsFirstSibling();

                GameObject UI3DRoot0 = new GameObject("UI3DRoot");
                UI3DRoot0.layer = LayerMask.NameToLayer("ui3d");
                UI3DRoot = UI3DRoot0.AddComponent<Canvas>();
                UI3DRoot.renderMode = RenderMode.WorldSpace;
                UI3DRoot.sortingOrder = 1;
                // At 0.01 scale, a UI element 100 units wide spans one world unit.
                UI3DRoot.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
                UI3DRoot0.AddComponent<DontDestroyOnLoad>();

                UISceneRoot = new GameObject("UISceneRoot");
                UnityEngine.Object.DontDestroyOnLoad(UISceneRoot);
                UISceneRoot.transform.localPosition = new Vector3(0, 1400, 0);

                // The raycaster lets EventSystem raycasts hit this canvas, which
                // PanelManager.IsPointerOverUI depends on. Graphics facing away are skipped.
                GraphicRaycaster gr = go.AddComponent<GraphicRaycaster>();
                gr.ignoreReversedGraphics = true;
                CanvasScaler cs = go.AddComponent<CanvasScaler>();
                // With match 0 the scale factor follows width alone: a screen 2272 wide gives 2272
                // / 1136 = 2, whatever its height.
                cs.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
                //手游平均分辨率。
                cs.referenceResolution = new Vector2(1136f,640f);
                cs.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight; //以宽或高度匹配.
                cs.matchWidthOrHeight = 0f; //匹配比例 0表示 以宽度匹配  1表示高度。

                // Runs after both canvases exist, because PanelManager.Initialize parents pool
                // roots under UI2DRoot and UI3DRoot.
                InitializeManager();

                DataManager.LoadTypeDataFromFile();

                PanelManager.LoginPanel.Show();

                // AllCommonRoot must be assigned before InitializeArrowMark, because the load callback
                // parents the arrow under it.
                AllCommonRoot = new GameObject("AllCommconRoot");
                AllCommonRoot.AddComponent<DontDestroyOnLoad>();
                InitializeArrowMark();
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.Message);
                Debug.LogError(ex.Message + ex.StackTrace);
                // When an interpreter thread context is active, its Dump output is logged as well.
                if (CLRSharp.ThreadContext.activeContext != null)
                {
                    Debug.Log(CLRSharp.ThreadContext.activeContext.Dump());
                }
            }
        }


        public static void InitializeArrowMark()
        {
            // The callback runs later, once the clone is ready. It names the clone, keeps its
            // Animator, and parents it under AllCommonRoot, which must already be set.
            ResourceLoader.Instance.LoadCloneAsyn("effects/arrowmark", "ArrowMark", (go) =>
            {
                go.name = "ArrowMark";
                ArrowMarkAni = go.GetComponent<Animator>();
                go.transform.SetParent(AllCommonRoot.transform, false);
            });
        }
        static void InitializeManager()
        {
            PanelManager.Initialize();
            EffectManager.Initlaize();
        }

        /// <summary>
        /// Fills po by reading it from a stream over b, and the stream is disposed once ReadFrom
        /// returns. A null b throws from the MemoryStream constructor.
        /// </summary>
        public static void InitializeProtoObject(ProtoObject po, byte[] b)
        {
            using (MemoryStream stream = new MemoryStream(b))
            {
                po.ReadFrom(stream);
            }
        }
    }
}
