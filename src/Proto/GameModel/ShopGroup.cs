/*
 * Shop category codes with gaps between 2, 10 and 20; no member equals 0.
 */
namespace Proto.GameModel
{
    /// <summary>
    /// 商店分组
    /// </summary>
    public enum ShopGroup
    {
        Common = 1,
        Equip = 2,
        Money =10,
        Personal = 20,
        Month = 21,
    }
}
