/// <summary>
/// 抽卡的档次
/// </summary>
public enum CardLevel
{
    普通,
    稀有,
    史诗
}
