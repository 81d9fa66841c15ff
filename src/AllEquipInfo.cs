/// <summary>
/// 所有装备。Role里实现了打狗棒、真武剑、武穆遗书的效果
/// </summary>
public static class AllEquipInfo
{
    /// <summary>
    /// GameManger.Achievement picks from this array at random by index; the two numbers repeat the
    /// attack and attack-speed bonuses in each text.
    /// </summary>
    public static BoxInfo[] allBoxInfo = new BoxInfo[]
    {
        new BoxInfo("打狗棒", "打狗棒：攻击+30，攻速+0.1。\n攻击时20%概率打晕敌人0.5秒。", 30, 0.1f),
        new BoxInfo("真武剑", "真武剑：攻击+50。\n攻击时15%概率造成敌人最大生命5%的伤害。", 50, 0f),
        new BoxInfo("武穆遗书", "武穆遗书：攻速+0.2。\n在场所有人物提升15%攻击力。", 0, 0.2f)
    };
}
