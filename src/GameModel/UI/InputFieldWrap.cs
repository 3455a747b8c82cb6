/*
 * Wraps a Unity InputField for UIWrap. Select only runs the base behaviour and does not touch the
 * field.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameModel.UI
{
    public class InputFieldWrap:UIWrap
    {
        private InputField inputField;

        public InputFieldWrap(InputField _inputField)
        {
            inputField = _inputField;
        
        }

        public override void Select()
        {
            base.Select();
        }

    }
}
