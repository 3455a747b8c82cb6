/*
 * Adapts a Unity Button to UIWrap selection. Select highlights it through Unity's selection, and
 * UnSelect clears whatever object the EventSystem currently has selected.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using CLRSharp;
using UnityEngine.EventSystems;

namespace GameModel.UI
{
    public class ButtonWrap:UIWrap
    {
        private Button button;

        public ButtonWrap(Button _button)
        {
            button = _button;
        
        }

        public override void Select()
        {
            base.Select();
            button.Select();
        }

        public override void UnSelect()
        {
            base.UnSelect();
            EventSystem.current.SetSelectedGameObject(null);
        }

     


    }
}
