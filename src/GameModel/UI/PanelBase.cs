/*
 * Base for UI panels that load their layout from an asset bundle. The constructor builds a
 * full-screen root under PanelManager and starts an asynchronous clone. The load callback parents
 * the clone, wires an optional close button, runs the subclass Initialize and InitializeOver,
 * marks the panel loaded, and then shows or hides it. Show and Hide keep PanelManager's stack and
 * focus, the scene camera and the server open and close notices in step. With DestroyOnHide, Hide
 * releases the clone and its bundle, and the next Show reloads them; the loaded and disposed flags
 * carry this lifecycle between calls.
 */
using Proto.GameModel;
using UnityEngine;
using UnityEngine.UI;

namespace GameModel.UI
{
    /// <summary>
    /// UI面板基类
    /// </summary>
    public abstract class PanelBase : DisposeObject
    {
        /// <summary>
        /// 父节点
        /// </summary>
        public RectTransform transform;

        protected Button closeButton;

        private GameObject gameobject;

        public UIWrap currentWrap;

        /// <summary>
        /// 面板资源所在AB包
        /// </summary>
        public abstract string BundleName { get; }

        /// <summary>
        /// 面板资源AB包中资源名称
        /// </summary>
        public abstract string AssetName { get; }

        /// <summary>
        /// 初始化面板
        /// </summary>
        /// <param name="go">克隆创建出的对象</param>
        protected abstract void Initialize(GameObject go);

        /// <summary>
        /// 加载完成时是否能够显示
        /// </summary>
        public virtual bool ShowOnLoaded { get { return true; } }

        /// <summary>
        /// 隐藏时是否直接销毁
        /// </summary>
        public virtual bool DestroyOnHide { get { return true; } }

        /// <summary>
        /// 能否取得焦点
        /// </summary>
        public virtual bool Focusable { get { return true; } }
        
        /// <summary>
        /// Set only by the load callback and cleared when Hide destroys the clone. Show does
        /// nothing until it is true.
        /// </summary>
        protected bool loaded = false;

        /// <summary>
        /// True after Hide has destroyed the clone, so Show reloads the panel instead of activating
        /// it.
        /// </summary>
        private bool disposed = false;

        public PanelBase()
        {
            // AssetName is read here, in the base constructor, before any subclass constructor
            // body has run, so overrides must not rely on subclass fields; BagPanel returns a
            // constant. Anchors from 0 to 1 with a zero sizeDelta stretch the root over its
            // parent.
            var go = new GameObject(this.AssetName + "Root");
            go.transform.SetParent(PanelManager.transform, false);
            transform = go.AddComponent<RectTransform>();
            transform.anchorMin = new Vector2(0, 0);
            transform.anchorMax = new Vector2(1, 1);
            transform.sizeDelta = Vector2.zero;

            this.Load();
        }

        #region 属性
        /// <summary>
        /// 面板代码
        /// </summary>
        public virtual PanelCode PanelCode { get { return PanelCode.None; } }

        /// <summary>
        /// 激活
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 根节点
        /// 最底层的那个面板
        /// </summary>
        public virtual bool IsRoot { get { return false; } }

        /// <summary>
        /// 记录到面板栈
        /// </summary>
        public virtual bool IsRecordToStack { get { return true; } }

        /// <summary>
        /// 隐藏场景摄像机
        /// 通常是个全屏面板
        /// </summary>
        public virtual bool HideSceneCamera { get { return false; } }

        /// <summary>
        /// 遮罩场景摄像机
        /// 被其他面板遮挡
        /// </summary>
        public virtual bool MaskScene { get { return true; } }

        /// <summary>
        /// 进度条
        /// </summary>
        public virtual int ProgressType { get { return 0; } }

        /// <summary>
        /// Appends ResourceLoader.bundleExtension unless the name already ends with it, so
        /// "ui/bagpanel" becomes "ui/bagpanel" plus the extension. Hide unloads the bundle under
        /// this name.
        /// </summary>
        public string FinalBundleName
        {
            get
            {
                if (BundleName.EndsWith(ResourceLoader.bundleExtension))
                    return BundleName;
                else
                    return BundleName + ResourceLoader.bundleExtension;

            }
        }

        #endregion

        private void Load()
        {
            GameApplication.Instance.ResourceLoader.LoadCloneAsyn
            (
                BundleName, AssetName, 
                (go) =>
                {
                    this.disposed = false;
                    this.gameobject = go;
                    go.transform.SetParent(transform, false);

                    // The order matters. loaded becomes true only after Initialize and
                    // InitializeOver, so a Show called from inside them returns false, and the
                    // final Show or Hide runs once loaded is true.
                    TryInitializeBaseUI();

                    Initialize(go);

                    InitializeOver();

                    loaded = true;

                    if (ShowOnLoaded)
                    {
                        Show();
                    }
                    else
                    {
                        Hide();
                    }
                }, 
                ProgressType, UnloadLevel.UnusedAssets, 
                false);
        }

        /// <summary>
        /// 显示面板
        /// </summary>
        public virtual bool Show()
        {
            // A destroyed panel starts a reload and returns false. The load callback shows it
            // later if ShowOnLoaded is true.
            if (this.disposed)
            {
                this.Load();
                return false;
            }
            if (loaded)
            {
                // Showing the panel that is already current does nothing.
                if (PanelManager.CurrentPanel == this)
                    return false;


                if (PanelManager.HaveCurrent)
                {
                    // A root panel first closes every open panel. Otherwise a focusable panel
                    // takes focus from the current one, which stays open underneath.
                    if (this.IsRoot)
                        PanelManager.CloseAll();
                    else if (this.Focusable)
                        PanelManager.CurrentPanel.LostFocus();
                }

                if (this.IsRecordToStack)
                    PanelManager.AddToStack(this);

                transform.gameObject.SetActive(true);
                // The last sibling draws above the other panels under PanelManager.
                transform.SetAsLastSibling();

                Focus();

                if (HideSceneCamera)
                    SceneManager.SwitchCamera(false);

                return true;
            }
            return false;
        }

        /// <summary>
        /// 隐藏面板
        /// </summary>
        public virtual void Hide()
        {
            transform.gameObject.SetActive(false);
            LostFocus();

            if (HideSceneCamera)
                SceneManager.SwitchCamera(true);

            // Without DestroyOnHide the clone only goes inactive, and the next Show reactivates
            // it. With it, the clone and its bundle are released, and disposed forces a reload.
            if (this.DestroyOnHide && this.gameobject != null)
            {
                GameObject.Destroy(this.gameobject);
                ResourceLoader.Unload(this.FinalBundleName, true);
                this.loaded = false;
                this.disposed = true;
            }
        }

        /// <summary>
        /// 关闭当前面板
        /// </summary>
        public virtual void Close()
        {
            // Hide is virtual, so subclass cleanup such as BagPanel's unsubscribing runs before
            // PanelManager.CloseCurrent.
            Hide();
            PanelManager.CloseCurrent();
        }

        /// <summary>
        /// 取得焦点
        /// </summary>
        public virtual void Focus()
        {
            IsActive = true;

            // Panels without a PanelCode send no open notice. LostFocus mirrors this with
            // ClosePanel.
            if(PanelCode != PanelCode.None)
                CommandHandle.Send(ServiceMethod.OpenPanel, new OpenPanelData { Panel = PanelCode });
        }

        /// <summary>
        /// 失去焦点
        /// </summary>
        public virtual void LostFocus()
        {
            IsActive = false;

            if (PanelCode != PanelCode.None)
                CommandHandle.Send(ServiceMethod.ClosePanel, new ClosePanelData() { Panel = PanelCode});
        }

        /// <summary>
        /// 尝试初始化基本UI元素
        /// </summary>
        protected void TryInitializeBaseUI()
        {
            // The close button is optional; a panel without a child of that name gets no
            // closeButton.
            var go = transform.gameObject.FindChildByName("closeButton", false);
            if (go != null)
            {
                closeButton = go.GetComponent<Button>();
                closeButton.onClick.AddListener(OnCloseButtonClick);
            }
        }

        /// <summary>
        /// 关闭按钮点击
        /// </summary>
        public virtual void OnCloseButtonClick()
        {
            // Root panels ignore the close button.
            if (IsRoot == false)
                Close();
        }

        /// <summary>
        /// 初始化完成
        /// </summary>
        protected virtual void InitializeOver()
        {
            InitializeWrap();

        }

        public override void Dispose()
        {
        }

		// 设置遮罩相关
        #region

		/// <summary>
		/// 初始化遮罩信息
		/// </summary>
		public virtual void InitializeWrap()
		{

		}

		/// <summary>
		/// 设置遮罩
		/// </summary>
		/// <param name="mask">当前面板类型.</param>
		public void ShowWrap(UIWrap mask)
		{
            // Passing null keeps the previous currentWrap. The panel registers with PanelWrap only
            // if some wrap has been set; otherwise none is current after the reset.
            PanelWrap.Instance.Reset();

            if (mask != null)
            {
                currentWrap = mask;
            }

			if (currentWrap != null)
			{
                PanelWrap.Instance.SetCurrent(this);
			}

		}
        #endregion
    }

}
