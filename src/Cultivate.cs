/*
 * Runs a slide-out upgrade panel where each button buys one more level of a permanent bonus, with
 * a price that rises per level. Levels are capped by MaxPopulaceNumber, which depends on
 * GameData.GameLevel. A purchase goes through only when ChangeMoney accepts the price, and the
 * bonus is then written into GameManger.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Cultivate : MonoBehaviour
{
    public Button _JianTou;
    public Button _Gold;
    public Button _Masonry;
    public Button _Populace;
    private int GoldLevel;
    private int PopulaceLevel;
    private int MasonryLevel;
    private GameManger GM;

    private float startPos;
    void Start()
    {
        GM = GameManger.Instance;
        startPos = transform.localPosition.x;
        _JianTou.onClick.AddListener(
             delegate
             {
                 if (transform.localPosition.x == startPos)
                 {
                     transform.DOLocalMoveX(startPos + 250, 0.5f);
                 }
                 else
                 {
                     transform.DOLocalMoveX(startPos, 0.5f);
                 }
             }
            );

        _Gold.onClick.AddListener(
            delegate
            {
                // The gold upgrade may go twice as high as the others; at game level 3 the cap is
                // 16.
                if (GoldLevel < MaxPopulaceNumber() * 2)
                {
                    // Price rises 50 per level: 200, 250, 300 and so on.
                    if (GM.ChangeMoney(200 + 50 * GoldLevel))
                    {
                        GoldLevel++;
                        // The bonus is set, not added: level 3 sets it to 15.
                        GM.KillMonsterAddMoney = GoldLevel * 5;
                    }
                }
                else
                {
                    GM.ShowTipsInfo("购买杀怪金币提升已到本难度上限");
                }
            }
            );
        _Masonry.onClick.AddListener(
            delegate
            {
               if(MasonryLevel < MaxPopulaceNumber())
                {
                    if (GM.ChangeMoney(500 + 100 * MasonryLevel))
                    {
                        MasonryLevel++;
                        // AddMasonry is overwritten with the current level, so it equals the
                        // number of masonry upgrades bought.
                        GM.AddMasonry = MasonryLevel;
                    }
                }
                else
                {
                    GM.ShowTipsInfo("购买砖石增加已到本难度上限");
                }
            }
            );
        _Populace.onClick.AddListener(
            delegate
            {
                if (PopulaceLevel < MaxPopulaceNumber())
                {
                    if (GM.ChangeMoney(800 + PopulaceLevel * 500))
                    {
                        // Each purchase grants 2 population; the price goes 800, 1300, 1800 and so
                        // on.
                        GM.AddPopulace(2);
                        PopulaceLevel++;
                    }
                }
                else
                {
                    GM.ShowTipsInfo("购买人口已到本难度上限");
                }
            }
            );
    }
    /// <summary>
    /// Game levels 1 to 5 map to caps 6 to 10, and any other value falls back to 6.
    /// </summary>
    private int MaxPopulaceNumber()
    {
        switch (GameData.GameLevel)
        {
            case 1:
                return 6;
            case 2:
                return 7;
            case 3:
                return 8;
            case 4:
                return 9;
            case 5:
                return 10; 
            default:
                return 6;
        }
    }
}
