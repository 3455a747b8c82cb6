/// <summary>
/// 一次抽卡的结果
/// </summary>
public class LotteryResult
{
}
