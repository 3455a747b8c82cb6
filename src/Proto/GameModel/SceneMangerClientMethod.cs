/*
 * Method codes for messages sent from the scene manager to clients, grouped by hundreds per
 * feature. The enum is backed by short, so every code must stay within -32768 to 32767.
 */
namespace Proto.GameModel
{
    public enum SceneMangerClientMethod : short
    {
        // 进入主服务器
        EnterMainService = 1001,
        TypeDatas = 1002,

        // 玩家离开场景
        ActorLeaveScene = 1003,
        /// <summary>
        /// Sits in the 1000s connection block beside ActorLeaveScene, ahead of the scene-object
        /// codes that start at 1005.
        /// </summary>
        RemoveSceneActor = 1004,

        // 放置物件
        PlaceSceneObject = 1005,

        // 旋转物体
        RotateSceneObject = 1006,

        // 移动物体
        MoveSceneObject = 1007,
        // 移除物体
        RemoveSceneObject = 1008,

        // 击杀怪物获得道具
        AddKillMonsterAwardObjects = 1050,

        // 购买复活
        BuyRevive = 1051,

        // 玩家说话
        Speak = 1100,
        WorldSpeak = 1101,

        // 换形体
        ChangeAvatar = 1200,

        ChangeInteractionAvatar = 1201,
        ChangeCharacterActor = 1202,

        // 换签名
        ChangeSign = 1203,

        // 改变场景物件状态
        ChangeSceneObjectStatus = 1204,

        // 改场景角色动作状态
        ChangeSceneActorActionStatus=1205,
        
        // 改场景组件状态
        ChangeSceneComponent = 1206,
        
        // 场景编辑成功
        EditorSceneStructureSuccess = 1207,
        
        /// <summary>
        /// Pairs with 1207: that code covers scene structure edits, this one covers scene setting
        /// edits.
        /// </summary>
        EditorSceneSettingSuccess = 1208,
        
        // 设置场景是否可说话
        SetSceneSpeakable = 1209,
        DeleteScene = 1210,

        // 重置物件功能
        ResetSceneObjectFunction = 1300,
    }
}
