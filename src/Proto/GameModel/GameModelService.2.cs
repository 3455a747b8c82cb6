
/*
 * Enums for equipment parts, color groups, styles, avatar groups, stat additions, elements, mail
 * status and item subtypes. Most members have explicit values, so reordering the members keeps
 * their numbers.
 */
namespace Proto.GameModel
{
    /// <summary>
    /// 角色组成部分
    /// </summary>
    public enum EquipPart
    {
        套装 = 0,
        头发 = 1,
        上装 = 2,
        下装 = 3,
        鞋子 = 4,
        手套 = 5,
        翅膀 = 6,
        嘴饰 = 7,
        头脸 = 8,
        眼镜 = 9,
        袜子 = 10,
        表情 = 11,
    }

    public enum ColorGroup
    {
        /// <summary>
        /// Starts at 1, so default(ColorGroup) is 0, which has no name; EquipStyle works the same
        /// way.
        /// </summary>
        红色系 = 1,   
        绿色系 = 2,
        蓝色系 = 3,
    }

    /// <summary>
    /// 风格
    /// </summary>
    public enum EquipStyle
    {
        学院风格 = 1,
        商务风格 = 2,
    }

    public enum AvatarGroup
    {
        整体 = 0,
        换装 = 1,
    }

    public enum AdditionType
    {
        /// <summary>
        /// The values are explicit, so Hp is 9 even though it is listed first, while Attack through
        /// CritDamage are 1 to 8.
        /// </summary>
        Hp = 9,
        Attack = 1,
        Defence = 2,
        /// <summary>
        /// 速度都是正的
        /// </summary>
        Speed = 3,
        /// <summary>
        /// 连击
        /// </summary>
        Combo = 4,
        /// <summary>
        /// 格挡
        /// </summary>
        Block = 5,
        /// <summary>
        /// 反击
        /// </summary>
        Counter = 6,
        CritRate=7,
        CritDamage=8,
    }

    public enum Element
    {
        无 = 0,
        火 = 1,
        水 = 2,
    }

    /// <summary>
    /// 邮件状态
    /// </summary>
    public enum MailStatus
    {
        NEW = 0,
        /// <summary>
        /// READ and ARCHIVED follow NEW implicitly, as 1 and 2.
        /// </summary>
        READ,
        ARCHIVED,
    }

    /// <summary>
    /// 道具子类型
    /// </summary>
    public enum ItemSubType
    {
        杂物 = 1,
        材料,
        消耗品,
        图纸,
        任务,
    }

}
