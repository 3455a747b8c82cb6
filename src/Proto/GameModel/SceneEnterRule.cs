/*
 * Rule for entering a scene: none (0, the default), a password requirement, or a lock.
 */
namespace Proto.GameModel
{
    public enum SceneEnterRule
    {
        None = 0,
        Password = 1,
        Lock = 2,
    }
}
