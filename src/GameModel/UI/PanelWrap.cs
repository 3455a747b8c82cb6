/*
 * Drives keyboard navigation over UIWrap items and draws a highlight frame that follows the
 * focused one. Initialize loads the frame sprite asynchronously and only then adds the single
 * PanelWrap behaviour, whose Awake builds the frame image from that sprite. A panel hands over its
 * focused wrap through SetCurrent. Each frame, Update reads Escape, the arrow keys and the click
 * keys, and Move follows the wrap's neighbour links while ChangeCurrent tweens the frame. The
 * isMoving flag is set when a focus change starts and cleared when its tween completes; it blocks
 * input meanwhile, as does Lock.
 */
using System.Collections.Generic;
using DG.Tweening;
using GameModel.Control;
using GameModel.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GameModel.UI
{
    /// <inheritdoc />
    /// <summary>
    /// 2D非UGUI组件
    /// DrawGUI和左右键支持
    /// </summary>
    public class PanelWrap : BehaviourBase
    {

        public static Sprite sprite;
        /// <summary>
        /// Assigned only in the Initialize load callback, so Instance stays null until the sprite
        /// has loaded.
        /// </summary>
        private static PanelWrap _instance;

        public static PanelWrap Instance
        {
            get
            {
                return _instance;
            }
        }

        public PanelWrap() {
        }
        public static void Initialize()
        {
            // The behaviour is added inside the callback, after sprite is set, because Awake reads
            // sprite.
            GameApplication.Instance.ResourceLoader.LoadAssetAsyn<Sprite>("ui/commonsprite", "InputMask", (go) =>
            {
                sprite = go;
                _instance = BehaviourManager.AddGameCompoent((PanelManager.transform).gameObject, new PanelWrap());
                Logger.Temp.Write("Initialize InputMask");
            });
        }


        public override void Awake()
        {
            base.Awake();
            GameObject go = new GameObject("tr");
            go.transform.SetParent(GameMain.UI2DRoot.transform, false);
            image = go.AddComponent<Image>();
            image.type = Image.Type.Sliced;
            image.color = new Color(1, 1, 1, 0);
            image.sprite = sprite;
            go.AddComponent<IgnoreRaycast>();
            // ignoreLayout stops the layout groups of the items the frame is parented to from
            // moving or resizing it.
            LayoutElement element = go.AddComponent<LayoutElement>();
            element.ignoreLayout = true;
        }


        /// <summary>
        /// Null until SetCurrent; while it is null, Update does no navigation and DrawGUI draws
        /// nothing.
        /// </summary>
        private UIWrap current;
        public Image image;
        private bool isMoving = false;

        /// <summary>
        /// Extra keys that click the focused item; they are checked only when Submit is not
        /// pressed, and the loop sends at most one click per frame.
        /// </summary>
        public List<KeyCode> clickKeys = new List<KeyCode>()
        {
            KeyCode.Return,
            KeyCode.KeypadEnter,
            KeyCode.Keypad0,
            KeyCode.Keypad9
        };

        // Update is called once per frame
        public bool Lock = false;

        private PanelBase thisPanel;

        public override void Update()
        {
            base.Update();
            // Escape closes the current panel even while Lock is set or a move is running.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (PanelManager.CurrentPanel != null)
                {
                    PanelManager.CurrentPanel.OnCloseButtonClick();
                }
            }
            if (current != null)
            {
                if (!isMoving && !Lock)
                {
                    current.CheckPosition(image);
                    // The else-if chain handles one arrow per frame in the order Left, Right, Up,
                    // Down; a click is checked only when no arrow was pressed.
                    if (Input.GetKeyDown(KeyCode.LeftArrow))
                    {
                        Move(MoveDirection.Left);
                    }
                    else if (Input.GetKeyDown(KeyCode.RightArrow))
                    {
                        Move(MoveDirection.Right);
                    }
                    else if (Input.GetKeyDown(KeyCode.UpArrow))
                    {
                        Move(MoveDirection.Up);
                    }
                    else if (Input.GetKeyDown(KeyCode.DownArrow))
                    {
                        Move(MoveDirection.Down);
                    }
                    else
                    {
                        if (Input.GetButtonDown("Submit"))
                        {
                            current.Click();
                        }
                        else
                        {
                            foreach (var code in clickKeys)
                            {
                                if (Input.GetKeyDown(code))
                                {
                                    current.Click();
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        public override void DrawGUI()
        {
            if (current != null)
            {
                current.DrawGUI();
            }
        }

        public void SetCurrent(PanelBase p)
        {
            isMoving = true;
            thisPanel = p;
            current = p.currentWrap;
            current.Select();
            image.transform.SetParent(current.Transform);
            // A zero-length fade defers the sizing to the tween's completion. The frame is made 10
            // units larger in each dimension than the item, e.g. 200×50 gives 210×60, and input is
            // then released.
            image.DOFade(0, 0).OnComplete(() =>
            {
                image.rectTransform.sizeDelta = current.Transform.sizeDelta + new Vector2(10f, 10f);
                image.rectTransform.position = current.Transform.position;
                image.color = new Color(1, 1, 1, 1);
                isMoving = false;
            });
        }
        private void Move(MoveDirection d)
        {
            UIWrap tMask = current.GetDirectionMask(d);
            if (tMask != null)
            {
                // The target's reverse link is pointed back at the item being left, so the
                // opposite key returns there; e.g. moving Right from A to B sets B.Left to A.
                if (current.AutoRedirect)
                {
                    tMask.SetDirectionMask(Opposite(d), current);
                }

                ChangeCurrent(tMask);
            }
        }

        /// <summary>
        /// Any direction other than the four arrows gives None, for which GetDirectionMask returns
        /// null.
        /// </summary>
        private MoveDirection Opposite(MoveDirection d)
        {
            if (d == MoveDirection.Left)
            {
                return MoveDirection.Right;
            }
            if (d == MoveDirection.Right)
            {
                return MoveDirection.Left;
            }
            if (d == MoveDirection.Up)
            {
                return MoveDirection.Down;
            }
            if (d == MoveDirection.Down)
            {
                return MoveDirection.Up;
            }
            return MoveDirection.None;
        }

        protected void ChangeCurrent(UIWrap next)
        {
            // Input is blocked for the 0.2 s move; the 0.3 s resize may still be running when
            // input is released.
            isMoving = true;
            image.transform.SetAsLastSibling();
            image.rectTransform.DOSizeDelta(
                RectTransformUtility.PixelAdjustRect(next.Transform, GameMain.UI2DRoot).size + new Vector2(10, 10),
                0.3f);
            var targetTransform = next.Transform;
            // Group callbacks fire only when there was a previous focus: EnterGroup on every move,
            // LostGroup only when Group differs.
            if (current != null)
            {
                current.UnSelect();
                if (next.Group != current.Group)
                {
                    current.LostGroup();
                }
                next.EnterGroup();
            }
            current = next;
            // Writing back to the panel lets a later SetCurrent on it resume at this item.
            if (thisPanel != null)
            {
                thisPanel.currentWrap = current;
            }
            image.transform.SetParent(current.Transform);
            image.rectTransform.DOMove(next.Transform.position, 0.2f).OnComplete(() =>
            {
                isMoving = false;
                current.Select();
            });
        }

        /// <summary>
        /// Clears the move flag so that input is accepted again.
        /// </summary>
        public void Reset()
        {
            isMoving = false;
        }
    }
}
