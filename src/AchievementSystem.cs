/*
 * Lights up the achievements the save data has earned and shows each one's reward text in a tip
 * panel. Start reads GameData.Dic once and turns the icon and label of every met achievement
 * white. Buttons not met keep the colours set on them. OnClick and CloseTip scale the shared _Tip
 * between 0 and 1 over half a second with DOTween, so the tip is only opened and closed, never
 * rebuilt.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AchievementSystem : MonoBehaviour
{
    /// <summary>
    /// Twelve buttons in the order of the checks in Achievement: 0-3 are Level1..Level4 at 1 or
    /// more, 4-7 are the LevelNFull flags, and 8-11 are Level1..Level4 at 10 or more.
    /// </summary>
    public Button[] _AchievementBtn;
    /// <summary>
    /// Reward texts indexed like _AchievementBtn. OnClick reads this array with the button's index,
    /// so both arrays must keep the same length and order.
    /// </summary>
    string[] _Infos = new string[] {"初始金币+100","初始金币+100","初始砖石+5", "初始砖石+5", "杀怪金币+2", "每5秒砖石+1", "杀怪金币+2", "每5秒砖石+1", "最大人口+1","初始砖石+10","开局获得一个装备宝箱","最大人口+1" };
    public Transform _Tip;

    // Start is called before the first frame update
    void Start()
    {
        Achievement();
    }

    void Achievement()
    {
        // The level entries are parsed as integers, so a non-numeric value throws here and stops
        // the remaining checks. GetComponentInChildren also searches the button itself, so the
        // button's own Image is the one tinted if it has one.
        if (int.Parse(GameData.Dic["Level1"]) >= 1)
        {
            _AchievementBtn[0].GetComponentInChildren<Image>().color = Color.white;
            _AchievementBtn[0].GetComponentInChildren<Text>().color = Color.white;
        }

        if (int.Parse(GameData.Dic["Level2"]) >= 1)
        {
            _AchievementBtn[1].GetComponentInChildren<Image>().color = Color.white;
            _AchievementBtn[1].GetComponentInChildren<Text>().color = Color.white;
        }

        if (int.Parse(GameData.Dic["Level3"]) >= 1)
        {
            _AchievementBtn[2].GetComponentInChildren<Image>().color = Color.white;
            _AchievementBtn[2].GetComponentInChildren<Text>().color = Color.white;
        }

        if (int.Parse(GameData.Dic["Level4"]) >= 1)
        {
            _AchievementBtn[3].GetComponentInChildren<Image>().color = Color.white;
            _AchievementBtn[3].GetComponentInChildren<Text>().color = Color.white;
        }

        // Completion flags are compared with the exact string "true"; any other value leaves the
        // button locked.
        if (GameData.Dic["Level1Full"] == "true")
        {
            _AchievementBtn[4].GetComponentInChildren<Image>().color = Color.white;
            _AchievementBtn[4].GetComponentInChildren<Text>().color = Color.white;
        }

        if (GameData.Dic["Level2Full"] == "true")
        {
            _AchievementBtn[5].GetComponentInChildren<Image>().color = Color.white;
            _AchievementBtn[5].GetComponentInChildren<Text>().color = Color.white;
        }

        if (GameData.Dic["Level3Full"] == "true")
        {
            _AchievementBtn[6].GetComponentInChildren<Image>().color = Color.white;
            _AchievementBtn[6].GetComponentInChildren<Text>().color = Color.white;
        }

        if (GameData.Dic["Level4Full"] == "true")
        {
            _AchievementBtn[7].GetComponentInChildren<Image>().color = Color.white;
            _AchievementBtn[7].GetComponentInChildren<Text>().color = Color.white;
        }

        // These are the same counters as the first four checks with a threshold of 10; Level1 = 3
        // unlocks button 0 but not button 8.
        if (int.Parse(GameData.Dic["Level1"]) >= 10)
        {
            _AchievementBtn[8].GetComponentInChildren<Image>().color = Color.white;
            _AchievementBtn[8].GetComponentInChildren<Text>().color = Color.white;
        }

        if (int.Parse(GameData.Dic["Level2"]) >= 10)
        {
            _AchievementBtn[9].GetComponentInChildren<Image>().color = Color.white;
            _AchievementBtn[9].GetComponentInChildren<Text>().color = Color.white;
        }

        if (int.Parse(GameData.Dic["Level3"]) >= 10)
        {
            _AchievementBtn[10].GetComponentInChildren<Image>().color = Color.white;
            _AchievementBtn[10].GetComponentInChildren<Text>().color = Color.white;
        }

        if (int.Parse(GameData.Dic["Level4"]) >= 10)
        {
            _AchievementBtn[11].GetComponentInChildren<Image>().color = Color.white;
            _AchievementBtn[11].GetComponentInChildren<Text>().color = Color.white;
        }
    }

    /// <summary>
    /// index comes from the button's click event and must be 0-11. The text is replaced on each
    /// call, so an open tip just switches to the new reward.
    /// </summary>
    public void OnClick(int index)
    {
        _Tip.DOScale(1, 0.5f);
        _Tip.GetComponentInChildren<Text>().text =_Infos[index];
    }

    public void CloseTip()
    {
        _Tip.DOScale(0, 0.5f);
    }
}
