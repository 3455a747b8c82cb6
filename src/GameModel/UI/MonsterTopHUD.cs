/*
 * Abstract monster layer over ActorTopHUD that adds no behaviour of its own.
 */
using GameModel.Control;
using Proto.GameModel;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GameModel.UI
{
    public abstract class MonsterTopHUD : ActorTopHUD
    {
        public MonsterTopHUD()
        {
        }
    }
}
