/*
 * Base class for server-driven players. It puts the object on SceneManager.PlayerLayer and uses a
 * PlayerAvatar.
 */
using UnityEngine;
using Proto;
using Proto.GameModel;

namespace GameModel.Control
{
    /// <summary>
    /// 远程玩家需要实现的方法
    /// </summary>
    public abstract class RemotePlayerActor : RemoteActor
    {
        public RemotePlayerActor(GameObject go, SceneActorData sd, SceneBase _scene)
            : base(go, sd, _scene)
        {
			// Only the root object's layer is set, not its children's.
			go.layer = SceneManager.PlayerLayer;
        }

        public override void CreateAvatar(GameObject g)
        {
            avatar = new PlayerAvatar(g);
        }
    }
}
