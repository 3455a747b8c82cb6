/*
 * Sets up the settings panel's sliders once its object is loaded. Initialize looks up each slider
 * by child name, forwards four of them to public callbacks, and makes the two detail-camera
 * sliders refresh a nearby label. The detail-camera values are not sent through callbacks; they
 * are read straight from their sliders when asked for.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace GameModel.UI
{
    public class SettingPanel : PanelBase
    {
        private Slider cameraSpeedX;
        private Slider dragDistanceX;
        private Slider setLongPassTime;
        private Slider avatarRotateSpeed;
        private Slider detialCameraX;
        private Slider detialCameraY;
        /// <summary>
        /// Whatever delegate these fields hold when Initialize runs is what gets registered.
        /// Delegates are immutable, so assigning or combining them later does not reach the
        /// sliders.
        /// </summary>
        public UnityAction<float> OnCameraSpeedXChanged;
        public UnityAction<float> OnDragDistanceXChanged;
        public UnityAction<float> OnAvatarRotateSpeedChanged;
        public UnityAction<float> OnSetLongPassTimeChanged;
        private TextMeshProUGUI detialCameraXText;
        public override string BundleName { get { return "ui/commonpanel"; } }
        public override string AssetName { get { return "SettingPanel"; } }
        /// <summary>
        /// Reads the slider's current value on each access, so no stored copy can go stale.
        /// </summary>
        public float DetialCameraXSpeed { get { return detialCameraX.value; }}
        public float DetialCameraYSpeed { get { return detialCameraY.value; }}
        public override bool ShowOnLoaded { get { return false; } }
        protected override void Initialize(GameObject go)
        {
            cameraSpeedX = go.FindChildByName("cameraSpeedX", true).GetComponent<Slider>();
            dragDistanceX = go.FindChildByName("dragDistanceX", true).GetComponent<Slider>();
            setLongPassTime = go.FindChildByName("setLongPassTime", true).GetComponent<Slider>();
            avatarRotateSpeed = go.FindChildByName("avatarRotateSpeed", true).GetComponent<Slider>();
            detialCameraX = go.FindChildByName("detialCameraX", true).GetComponent<Slider>();
            detialCameraXText = go.FindChildByName("detialCameraXText", true).GetComponent<TextMeshProUGUI>();
            // The lambda ignores the new value and lets changeText read it again from the slider.
            detialCameraX.onValueChanged.AddListener((float f) => { changeText(detialCameraX.gameObject); });
            detialCameraY = go.FindChildByName("detialCameraY", true).GetComponent<Slider>();
            detialCameraY.onValueChanged.AddListener((float f) => { changeText(detialCameraY.gameObject); });
            cameraSpeedX.onValueChanged.AddListener(OnCameraSpeedXChanged);
            dragDistanceX.onValueChanged.AddListener(OnDragDistanceXChanged);
            setLongPassTime.onValueChanged.AddListener(OnSetLongPassTimeChanged);
            avatarRotateSpeed.onValueChanged.AddListener(OnAvatarRotateSpeedChanged);
        }
        /// <summary>
        /// The label is the first TextMeshProUGUI that GetComponentInChildren finds on the slider's
        /// parent or its children. ToString follows the current culture, so a value of 0.5 can show
        /// as "0,5" under a comma-decimal locale.
        /// </summary>
        public void changeText(GameObject slider)
        {
            GameObject partentObj = slider.transform.parent.gameObject;
            TextMeshProUGUI target = partentObj.GetComponentInChildren<TextMeshProUGUI>();
            target.text = slider.GetComponent<Slider>().value.ToString();
        }
    }
}
