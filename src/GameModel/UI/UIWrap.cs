/*
 * Wraps a RectTransform as a node in a four-way focus graph for keyboard navigation, together with
 * helpers that build such nodes. Each neighbour setter also writes the reverse link on the other
 * node, so links stay paired. Click runs OnClick or sends a pointer-click event, and Select and
 * UnSelect fire callbacks. CheckPosition, which PanelWrap calls every idle frame, scrolls an
 * enclosing ScrollRect to keep the focused item visible and tints the highlight frame by whether
 * it lies within the panel area. WrapExtention builds wraps from common UI components and can link
 * the buttons of a GridLayoutGroup into a grid.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GameModel.UI
{
    /// <inheritdoc />
    /// <summary>
    /// UI方向键导航控件
    /// </summary>
    public class UIWrap
    {
        /// <summary>
        /// 组编号
        /// 导航进入到另外一组的时候，会触发OnLostGroup
        /// </summary>
        /// <value>The group.</value>
        public int Group { get; set; }

        /// <summary>
        /// Defaults to true; when set, leaving this item makes the target's opposite link point
        /// back here, through PanelWrap's Move.
        /// </summary>
        private bool _autoRedirect = true;
        public bool AutoRedirect
        {
            get { return _autoRedirect; }
            set { _autoRedirect = value; }
        }
        /// <summary>
        /// 当导航定位到该组件的时候，是否跳转到该组件位置
        /// </summary>
        public bool isChangePositionWhenFocus = true;

        private RectTransform transform;

        private ScrollRect scrollRect;

        private RectTransform scrollTransform;
        private RectTransform contentTransform;

        public RectTransform Transform
        {
            get { return transform; }

            set
            {
                transform = value;
                if (transform != null)
                {
                    // GetComponentInParent checks the object itself and then its ancestors, so the
                    // nearest ScrollRect wins; with none, the scroll fields stay null and
                    // CheckPosition skips scrolling.
                    scrollRect = transform.GetComponentInParent<ScrollRect>();
                    if (scrollRect != null)
                    {
                        scrollTransform = scrollRect.GetComponent<RectTransform>();
                        contentTransform = scrollRect.content;
                    }
                }
            }
        }

        private UIWrap _up;
        /// <summary>
        /// 上
        /// </summary>
        public UIWrap Up
        {
            set
            {
                _up = value;
                // The setter writes the reverse field directly, e.g. A.Up = B sets B._down to A;
                // assigning null clears only this side.
                if (_up != null)
                {
                    _up._down = this;
                }
            }
            get { return _up; }
        }

        private UIWrap _down;
        /// <summary>
        /// 下
        /// </summary>
        public UIWrap Down
        {
            set
            {
                _down = value;
                if (_down != null)
                {
                    _down._up = this;
                }
            }
            get { return _down; }
        }

        private UIWrap _left;
        /// <summary>
        /// 左
        /// </summary>
        public UIWrap Left
        {
            set
            {
                _left = value;
                if (_left != null)
                {
                    _left._right = this;
                }
            }
            get { return _left; }
        }

        private UIWrap _right;
        /// <summary>
        /// 右
        /// </summary>
        public UIWrap Right
        {
            set
            {
                _right = value;
                if (_right != null)
                {
                    // This goes through the Left property rather than the field; that setter
                    // writes this._right back to the same node, so the pair ends up as it does
                    // with the other setters.
                    _right.Left = this;
                }
            }
            get { return _right; }
        }

        /// <summary>
        /// Returns the neighbour for an arrow direction; None gives null.
        /// </summary>
        public UIWrap GetDirectionMask(MoveDirection d)
        {
            if (d == MoveDirection.Left)
            {
                return Left;
            }
            if (d == MoveDirection.Right)
            {
                return Right;
            }
            if (d == MoveDirection.Up)
            {
                return Up;
            }
            if (d == MoveDirection.Down)
            {
                return Down;
            }
            return null;
        }

        /// <summary>
        /// Uses the property setters, so the reverse link on mask is written too; None is ignored.
        /// </summary>
        public void SetDirectionMask(MoveDirection d, UIWrap mask)
        {
            if (d == MoveDirection.Left)
            {
                Left = mask;
            }
            else if (d == MoveDirection.Right)
            {
                Right = mask;
            }
            else if (d == MoveDirection.Up)
            {
                Up = mask;
            }
            else if (d == MoveDirection.Down)
            {
                Down = mask;
            }
        }

        /// <summary>
        /// 点击事件
        /// </summary>
        public Action OnClick { private get; set; }

        /// <summary>
        /// 如果当前的组件可以被点击
        /// 这个方法将会被调用
        /// </summary>
        private float lastClickTime = 0f;

        public void Click()
        {
            Debug.LogWarning(transform.name + " realtimeSinceStartup " + Time.realtimeSinceStartup + " " + lastClickTime);
            // Clicks on the same wrap less than one real-time second apart are dropped.
            // realtimeSinceStartup ignores timeScale, and because lastClickTime starts at 0,
            // clicks within the first second after startup are dropped too.
            if (Time.realtimeSinceStartup - lastClickTime < 1f) {
                Debug.LogWarning("click cooldown" +(Time.realtimeSinceStartup - lastClickTime));
                return;
            }
            lastClickTime = Time.realtimeSinceStartup;
            // When OnClick is assigned, it replaces the default; otherwise a pointer-click event
            // is sent to the item's GameObject so that a pointer-click handler such as a Button
            // reacts.
            if (OnClick != null)
            {
                OnClick();
            }
            else
            {
                ExecuteEvents.Execute(Transform.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            }
        }

        /// <summary>
        /// 清空所有导航和回调
        /// </summary>
        public void Reset()
        {
            // Null assignments clear only this node's own fields; neighbours keep their links to
            // it.
            UnSelect();
            Left = null;
            Right = null;
            Up = null;
            Down = null;
        }

        /// <summary>
        /// Set by Select and cleared by UnSelect; CheckPosition scrolls and snaps the frame only
        /// while it is true.
        /// </summary>
        protected bool isSelected = false;
        public virtual void UnSelect()
        {
            isSelected = false;
            if (OnUnSelect != null)
            {
                OnUnSelect();
            }
        }

        public Action OnUnSelect;

        public System.Action OnSelect;
        private float selectedPosition;
        private float minPosition;
        private float maxPosition;
        private float contentLength;
        private float scrollLength;
        /// <summary>
        /// True while a scroll tween runs, so that CheckPosition does not start another tween on
        /// top of it.
        /// </summary>
        private bool isScrollMoveing = false;
        public virtual void Select()
        {
            isSelected = true;
            if (scrollRect != null)
            {
            }
            if (OnSelect != null)
            {
                OnSelect();
            }
        }

        public virtual void CheckPosition(Image maskImage)
        {
            if (isSelected) {
                if (scrollRect != null) {
                    if (!isScrollMoveing) {
                        if (scrollRect.horizontal) {
                            CheckHorizontal();
                        }
                        if (scrollRect.vertical) {
                            CheckVertical();
                        }
                    }
                    // Keeps the frame on the item's position while the content scrolls under it.
                    if (Transform.position != maskImage.transform.position) {
                        maskImage.transform.position = Transform.position;
                    }
                }
            }
            if (IsInScreen(maskImage)) {
                maskImage.color = Color.white;
            }
            else {
                maskImage.color = Color.red;
            }
        }

        /// <summary>
        /// Scrolls only when the content is wider than the viewport. The allowed range is symmetric
        /// about zero: half the viewport width minus half the item width, less a 15-unit margin.
        /// E.g. viewport 400 and item 100 give -135 to 135, so an item at 200 moves the content
        /// left by 65 over 0.3 s.
        /// </summary>
        private void CheckHorizontal() {
            contentLength = contentTransform.rect.width;
            scrollLength = scrollTransform.rect.width;
            if (contentLength > scrollLength) {
                selectedPosition = (GetLocalPosition() + contentTransform.localPosition).x;
                minPosition = -scrollTransform.rect.width / 2f + transform.rect.width / 2f + 15;
                maxPosition = scrollTransform.rect.width / 2f - transform.rect.width / 2f - 15;
                if (selectedPosition < minPosition) {
                    var d = minPosition - selectedPosition;
                    var targetPositoin = contentTransform.localPosition + new Vector3(d, 0f, 0f);
                    isScrollMoveing = true;
                    contentTransform.DOLocalMove(targetPositoin, 0.3f).OnComplete(() => {
                        isScrollMoveing = false;
                    });
                } else if (selectedPosition > maxPosition) {
                    var d = selectedPosition - maxPosition;
                    var targetPositoin = contentTransform.localPosition - new Vector3(d, 0, 0);
                    isScrollMoveing = true;
                    contentTransform.DOLocalMove(targetPositoin, 0.3f).OnComplete(() => {
                        isScrollMoveing = false;
                    });
                }
            }
        }
        /// <summary>
        /// Works like CheckHorizontal on the y axis but without the 15-unit margin; e.g. viewport
        /// height 300 and item height 60 give -120 to 120.
        /// </summary>
        private void CheckVertical() {
            contentLength = contentTransform.rect.height;
            scrollLength = scrollTransform.rect.height;
            if (contentLength > scrollLength) {
                selectedPosition = (GetLocalPosition() + contentTransform.localPosition).y;
                minPosition = -scrollTransform.rect.height / 2f + transform.rect.height / 2f;
                maxPosition = scrollTransform.rect.height / 2f - transform.rect.height / 2f;
                if (selectedPosition < minPosition) {
                    var d = minPosition - selectedPosition;
                    var targetPositoin = contentTransform.localPosition + new Vector3(0, d, 0);
                    isScrollMoveing = true;
                    contentTransform.DOLocalMove(targetPositoin, 0.3f).OnComplete(()=> {
                        isScrollMoveing = false;
                    });
                }else if(selectedPosition > maxPosition) {
                    var d = selectedPosition - maxPosition;
                    var targetPositoin = contentTransform.localPosition - new Vector3(0, d, 0);
                    isScrollMoveing = true;
                    contentTransform.DOLocalMove(targetPositoin, 0.3f).OnComplete(() => {
                        isScrollMoveing = false;
                    });
                }
            }
        }
        /// <summary>
        /// Adds up localPosition from the item through each ancestor below the content, giving its
        /// offset in content space without applying those ancestors' rotation or scale.
        /// contentTransform must be an ancestor of the item.
        /// </summary>
        private Vector3 GetLocalPosition() {
            Transform t = transform;
            var p = t.localPosition;
            while (t != null) {
                t = t.parent;
                if (t == contentTransform) {
                    break;
                }
                p += t.localPosition;
            }
            return p;
        }

        /// <summary>
        /// 绘制GUI
        /// </summary>
        public virtual void DrawGUI()
        {

        }

        /// <summary>
        /// Adds the rect's min and max to anchoredPosition to get the frame's two corners; both
        /// corners must lie inside the rect of PanelManager's transform.
        /// </summary>
        public bool IsInScreen(Image maskImage)
        {
            var screen = PanelManager.transform.rect;
            var rectTransform = maskImage.rectTransform;
            var min = rectTransform.anchoredPosition + rectTransform.rect.min;
            var max = rectTransform.anchoredPosition + rectTransform.rect.max;
            return screen.Contains(min) && screen.Contains(max);
        }

        /// <summary>
        /// PanelWrap invokes this when focus moves from this item to one with a different Group.
        /// </summary>
        public System.Action OnLostGroup;

        public System.Action OnEnterGroup;

        public void LostGroup()
        {
            if (OnLostGroup != null)
            {
                OnLostGroup();
            }
        }
        public void EnterGroup() {
            if (OnEnterGroup != null) {
                OnEnterGroup();
            }
        }
    }
    public static class WrapExtention
    {
        /// <summary>
        /// Input fields and buttons get specialised wraps, while toggles, images and bare
        /// RectTransforms get a plain UIWrap that clicks via the pointer-click event. Assigning
        /// Transform also runs the ScrollRect lookup.
        /// </summary>
        public static UIWrap NewWrap(this InputField input)
        {
            var wrap = new InputFieldWrap(input);
            wrap.Transform = (RectTransform)input.transform;
            return wrap;
        }

        public static UIWrap NewWrap(this Button button)
        {
            var wrap = new ButtonWrap(button);
            wrap.Transform = (RectTransform)button.transform;
            return wrap;
        }

        public static UIWrap NewWrap(this Toggle toggle)
        {
            var wrap = new UIWrap();
            wrap.Transform = (RectTransform)toggle.transform;
            return wrap;
        }

        public static UIWrap NewWrap(this Image image)
        {
            var wrap = new UIWrap();
            wrap.Transform = image.rectTransform;
            return wrap;
        }

        public static UIWrap NewWrap(this RectTransform rectTranform)
        {
            var wrap = new UIWrap();
            wrap.Transform = rectTranform;
            return wrap;
        }

        /// <summary>
        /// Creates a child named "x" with an Image at local position (x, y), sized w by h, 100 by
        /// 100 by default.
        /// </summary>
        public static Image AddImage(this Transform transform, float x, float y,float w = 100,float h = 100) {
            var go = new GameObject("x");
            go.transform.SetParent(transform, false);
            var image = go.AddComponent<Image>();
            image.rectTransform.localPosition = new Vector3(x, y);
            image.rectTransform.sizeDelta = new Vector2(w, h);
            return image;
        }


        /// <summary>
        /// 网格只要排布完，这边方法会自动添加上下左右的引用例如
        /// Grid有两行3排，那么左右上下的引用是按照索引来进行排布的
        /// var resultMask = new [may[0,1,2],
        ///                       mask[3,4,5]];
        /// 那么resultMask[0].right=resultMask[1];
        /// resultMask[2].up=resultMask[5];
        /// </summary>
        /// <param name="glg">GridLayoutGroup</param>
        public static UIWrap AddButtonWrapGroup(GridLayoutGroup glg)
        {
            var child = glg.transform.childCount;
            if (child == 0)
            {
                return null;
            }
            int row, cell;
            GetRowCell(glg, out row, out cell);
            Debug.LogWarning(row + "," + cell);
            Array2<UIWrap> array = new Array2<UIWrap>(row, cell);
            for (int i = 0; i < row; i++)
            {
                for (int j = 0; j < cell; j++)
                {
                    // Children fill the grid row by row; e.g. 5 children in 3 columns put 0–2 in
                    // row 0 and 3–4 in row 1, leaving cell [1,2] null.
                    int index = i * cell + j;
                    if (index < child)
                    {
                        var tran = glg.transform.GetChild(index);
                        var wrap = tran.GetComponent<Button>().NewWrap();
                        array[i, j] = wrap;
                    }
                }
            }
            return Navigation(array);
        }

        /// <summary>
        /// FixedColumnCount rounds the rows up, e.g. 7 children in 3 columns give 3 rows, and
        /// FixedRowCount does the reverse; Flexible is treated as a single row holding all
        /// children.
        /// </summary>
        private static void GetRowCell(GridLayoutGroup glg, out int row, out int cell)
        {
            int child = glg.transform.childCount;
            if (glg.constraint == GridLayoutGroup.Constraint.FixedColumnCount)
            {
                cell = glg.constraintCount;
                row = Mathf.CeilToInt((float)child / cell);
            }
            else if (glg.constraint == GridLayoutGroup.Constraint.FixedRowCount)
            {
                row = glg.constraintCount;
                cell = Mathf.CeilToInt((float)child / row);
            }
            else
            {
                row = 1;
                cell = child;
            }
        }

        /// <summary>
        /// Links each non-null cell to its in-grid neighbours, assigning a null neighbour as null.
        /// Because the setters pair links, each pair is written twice with the same values. Returns
        /// cell [0,0], which is filled whenever there is at least one child.
        /// </summary>
        private static UIWrap Navigation(Array2<UIWrap> masks)
        {
            var row = masks.GetLength();
            var cell = masks.GetWidth();
            for (int i = 0; i < row; i++)
            {
                for (int j = 0; j < cell; j++)
                {
                    var mask = masks[i, j];
                    if (mask != null)
                    {
                        if (j > 0)
                        {
                            var left = masks[i, j - 1];
                            mask.Left = left;
                        }
                        if (j < cell - 1)
                        {
                            var right = masks[i, j + 1];
                            mask.Right = right;
                        }
                        if (i > 0)
                        {
                            var up = masks[i - 1, j];
                            mask.Up = up;
                        }
                        if (i < row - 1)
                        {
                            var down = masks[i + 1, j];
                            mask.Down = down;
                        }
                    }
                }
            }
            return masks[0, 0];
        }
    }
}
