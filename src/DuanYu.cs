/*
 * Extends Role with a skill from level 1. ShowRoleInfo appends the skill text and resizes the
 * panel. ATKOfSkill, after the base attack, spawns Skill/段誉Skill one unit up, turned as child 0,
 * on one attack in five, with 1.5 times AllATK(0) as its attack.
 */
using UnityEngine;

/// <summary>
/// Hero whose attacks can fire a sword qi forward.
/// </summary>
public class DuanYu : Role
{
    protected override void ShowRoleInfo()
    {
        base.ShowRoleInfo();
        if (Level >= 1)
        {
            info.text += "\n<color=blue>六脉神剑：</color>大理段氏的绝学，以无形剑气伤敌。攻击时20%概率向前方射出剑气造成伤害攻击力X1.5。";
        }
        RectTransform rt = info.GetComponent<RectTransform>();
        // Height is 30 per line at 18 characters a line plus four lines: 90 characters give (5 +
        // 4) * 30 = 270.
        rt.sizeDelta = new Vector2(rt.sizeDelta.x, (info.text.Length / 18 + 4) * 30);
    }
    protected override void ATKOfSkill()
    {
        base.ATKOfSkill();
        // Random.Range with ints excludes 5, so only 0 of the values 0 to 4 passes.
        if (Level >= 1 && Random.Range(0, 5) < 1)
        {
            GameObject bullet = Instantiate(Resources.Load<GameObject>("Skill/段誉Skill"), transform.position + new Vector3(0, 1, 0), Quaternion.Euler(transform.GetChild(0).eulerAngles));
            bullet.GetComponent<Skill>().Atk = (int)(AllATK(0) * 1.5f);
            bullet.GetComponent<Skill>().Role = this;
        }
    }

    public override void Test()
    {
    }
}
