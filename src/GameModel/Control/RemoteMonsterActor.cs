/*
 * Base class for server-driven monsters. It puts the object on SceneManager.PlayerLayer, uses a
 * MonsterAvatar and shows the HUD name in red.
 */
using UnityEngine;
using Proto;
using Proto.GameModel;

namespace GameModel.Control
{
    /// <summary>
    /// 怪需要实现的方法
    /// </summary>
    public abstract class RemoteMonsterActor : RemoteActor
    {
        public RemoteMonsterActor(GameObject go, SceneActorData sd, SceneBase _scene)
			:base(go,sd,_scene)
        {
			// Only the root object's layer is set, not its children's.
			go.layer = SceneManager.PlayerLayer;
        }

		public override void CreateAvatar(GameObject g){
            avatar = new MonsterAvatar(g);
        }
		//怪物的名字颜色设置为红色
		public override Color HUDNameColor{ get{return Color.red;} }
    }
}
