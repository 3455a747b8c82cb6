/*
 * Method codes for requests handled by the scene manager service, with scene and scene-object
 * traffic in the 1000s and monster kills at 2000.
 */
namespace Proto.GameModel
{
    public enum SceneManagerServiceMethod
    {
        Login = 1000,

        // 离开场景
        SSLeaveScene = 1001,

        // 进入场景
        SSEnterScene = 1002,

        // 更新场景服务器信息
        UpdateSceneServiceStatus = 1003,

        // 移除场景物件
        RemoveSceneObject = 1010,

        // 重置物件功能
        ResetSceneObjectFunction = 1011,

        // 重置物件状态
        ResetSceneObjectStatus = 1012,

        // 杀怪
        KillMonster = 2000,
    }
}
