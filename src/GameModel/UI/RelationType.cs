/*
 * Five relation categories with fixed integer values 0 to 4, so numeric casts of them stay stable.
 */
using UnityEngine;
using UnityEngine.UI;
using Proto.GameModel;
using GameModel.Control;
using GameModel.Data;
using Logger;
using Proto;
using GameModel.UI;

namespace GameModel.UI
{
    public enum RelationType
    {
        关注 = 0,
        好友 = 1,
        粉丝 = 2,
        留言 = 3,
        黑名单 = 4
    }



}
