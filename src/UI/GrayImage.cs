/*
 * Tints the sibling Image between gray and white by fill and overwrites its colour; for example,
 * 0.5 gives a 0.75 gray.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.Net
{
    /// <summary>
    /// 置灰同物体上的Image: fill为0时全灰, 为1时原色
    /// </summary>
    public class GrayImage : MonoBehaviour
    {
        private float _fill = 1;

        public float fill
        {
            get { return _fill; }
            set
            {
                _fill = value;
                // Lerp clamps, so values outside 0..1 tint as 0 or 1.
                GetComponent<Image>().color = Color.Lerp(Color.gray, Color.white, value);
            }
        }
    }
}
