/*
 * Shows a progress bar and percentage text while ResourceLoader loads asset bundles. RegisterEvent
 * hands this panel's methods to the loader's callbacks, so it must run before loading for any
 * updates to appear. OnBeginLoadAssetBundle resets the bar and may show the panel, ShowProgress
 * updates it, and OnEndLoadAssetBundle hides it and, once the queue it is given is empty,
 * refocuses the first stacked panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using GameModel.Control;

namespace GameModel.UI
{
    public class LoadingPanel : PanelBase
    {
        private Slider progress;
        private TextMeshProUGUI message;
        public override string BundleName
        {
            get
            {
                return "ui/loadingpanel";
            }
        }

        public override string AssetName
        {
            get
            {
                return "LoadingPanel";
            }
        }

        public override bool IsRecordToStack
        {
            get
            {
                return false;
            }
        }

        public override bool DestroyOnHide
        {
            get
            {
                return false;
            }
        }

        protected override void Initialize(GameObject go)
        {
            GameApplication.Instance.HideLoadingMask();
            progress = this.transform.gameObject.FindChildByName("progress").GetComponent<Slider>();
            message = this.transform.gameObject.FindChildByName("message").GetComponent<TextMeshProUGUI>();
            message.font = PanelManager.Font;
        }

        public override bool ShowOnLoaded
        {
            get
            {
                return true;
            }
        }

        public void ShowProgress(string msg, float value)
        {
            if (progress != null)
            {
                progress.value = value;
            }
            if (message != null)
            {
                message.text = msg;
            }
        }
        public void RegisterEvent()
        {
            // Each assignment replaces any earlier handler rather than adding to it, so only the
            // panel that registered last receives loader callbacks.
            ResourceLoader.Instance.OnLoading = ShowProgress;
            ResourceLoader.Instance.OnBeginLoadAssetBundle = OnBeginLoadAssetBundle;
            ResourceLoader.Instance.OnEndLoadAssetBundle = OnEndLoadAssetBundle;
        }
        public void OnBeginLoadAssetBundle(AssetBundleLoader absl)
        {
            // Only a progressType of 1 makes the panel visible; other types still reset the bar
            // and text without showing anything.
            if (absl.progressType == 1)
            {
                this.Show();
            }
            if (progress != null)
            {
                progress.value = 0f;
            }
            if (message != null)
            {
                message.text = "0%";
            }
        }
        public void OnEndLoadAssetBundle(Queue<AssetBundleLoader> absls)
        {
            if (progress != null)
            {
                progress.value = 0f;
            }
            if (message != null)
            {
                message.text = "100%";
            }
            this.Hide();
            if (absls.Count <= 0)
            {
                PanelManager.FocusStackFirst();
            }
        }
    }
}
