/*
 * Keyboard-driven local movement whose bindings default to WASD for direction and Space for jump.
 */
using UnityEngine;

namespace GameModel.Control
{
    /// <summary>
    /// 键盘输入控制
    /// </summary>
    public abstract class KeyMove : LocalMove
    {
        public KeyCode leftKey = KeyCode.A;
        public KeyCode rightKey = KeyCode.D;
        public KeyCode upKey = KeyCode.W;
        public KeyCode downKey = KeyCode.S;
        public KeyCode jumpKey = KeyCode.Space;
    }
}
