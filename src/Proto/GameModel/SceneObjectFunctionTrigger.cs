namespace Proto.GameModel
{
    /// <summary>
    /// What triggers a scene object's function: a button press (0, the default), entering a grid
    /// cell, or system control.
    /// </summary>
    public enum SceneObjectFunctionTrigger
    {
        // 点击按钮
        点击按钮 = 0,

        进入网格 = 1,

        系统控制 = 2,
    }
}
