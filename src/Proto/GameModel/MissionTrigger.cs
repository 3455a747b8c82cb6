namespace Proto.GameModel
{
    /// <summary>
    /// The numbers in the comments are not the member values; the stored codes are the assigned
    /// values, so 1 is level.
    /// </summary>
    public enum MissionTrigger
    {
        // 1、自动
        自动 = 0,

        // 2、等级
        等级 = 1,

        // 3、元宝数量
        元宝数量 = 2,

        // 4、消费银币
        消费银币 = 3,

        // 5、消费金币
        消费金币 = 4,

        // 6、消费钻石
        消费钻石 = 5,

        // 11、获得角色
        获得角色 = 11,

        // 12、完成任务
        完成任务 = 12,

        // 20、开服天数
        开服天数 = 20,
        
        // 21、每分钟更新
        每分钟更新 = 21, 
    }
}
