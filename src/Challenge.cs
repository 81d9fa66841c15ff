/*
 * Runs a slide-out challenge panel with three paid buttons that each spawn a stronger monster
 * through GameManger.CreateMaster and then lock themselves behind a cooldown bar. Each button
 * shares one pattern: it acts only when its Image's fillAmount is 0 and ChangeMoney accepts the
 * cost, then raises its level, spawns the monster, and tweens the bar from 1 back to 0. The
 * equipment challenge passes CreateEquip as the callback, which drops a chest carrying a random
 * BoxInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class Challenge : MonoBehaviour
{
    public Button _JianTou;

    public Button _Gold;
    public Button _Masonry;
    public Button _Equip;
    public Button _AtkBuff;
    public Button _AtkSpeedBuff;

    public Image GoldImage;
    public Image EquipImage;
    public Image MasonryImage;

    private int GoldLevel;
    private int EquipLevel;
    private int MasonryLevel;
    private GameManger GM;

    /// <summary>
    /// Resting x of the panel, recorded in Start; the arrow toggle compares against it exactly.
    /// </summary>
    private float startPos;

    /// <summary>
    /// Holds only the most recently spawned chest; each new drop overwrites it.
    /// </summary>
    private Box box;
    void Start()
    {
        GM = GameManger.Instance;
        startPos = transform.localPosition.x;

        _JianTou.onClick.AddListener(
             delegate
             {
                 // Only an exact match counts as closed, so a click while a slide is still running
                 // sends the panel back to startPos.
                 if (transform.localPosition.x == startPos)
                 {
                     transform.DOLocalMoveX(startPos+250, 0.5f);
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
                // fillAmount is the cooldown: it reaches exactly 0 only when the DOFillAmount
                // tween below has finished.
                if(GoldImage.fillAmount == 0)
                {
                    if (GM.ChangeMoney(200))
                    {
                        GoldLevel++;
                        // The values grow with the level; at level 1 the second argument is 3000
                        // and the third 20, and at level 2 they are 7000 and 30, with the fourth
                        // going from 500 to 800.
                        GM.CreateMaster("GoldMonster", 3000 + 2000 * (GoldLevel - 1) * GoldLevel, 10 + 10 * GoldLevel, 200 + 300*GoldLevel,5, null);
                        GoldImage.fillAmount = 1;
                        // Fill is set to 1 first so the 60-second tween has something to drain;
                        // the button unlocks when it hits 0.
                        GoldImage.DOFillAmount(0, 60);
                    }
                }
                else
                {
                    GM.ShowTipsInfo("冷却还没好！");
                }
            }
            );
        _Masonry.onClick.AddListener(
            delegate
            {
                if (MasonryImage.fillAmount == 0)
                {
                    if (GM.ChangeMoney(300))
                    {
                        MasonryLevel++;
                        // The callback reads the MasonryLevel field when it runs, not when it is
                        // created, so a later purchase changes the amount; at level 1 it passes
                        // -45.
                        GM.CreateMaster("MasonryMonster", 4000 + 3000 * (MasonryLevel - 1) * MasonryLevel, 20 + 10 * MasonryLevel, 0, 0, delegate { GM.ChangeMasonry(-(40 + 5 * MasonryLevel)); });
                        MasonryImage.fillAmount = 1;
                        MasonryImage.DOFillAmount(0, 80);
                    }
                }
                else
                {
                    GM.ShowTipsInfo("冷却还没好！");
                }
            }
            );
        _Equip.onClick.AddListener(
            delegate
            {
                if (EquipImage.fillAmount == 0)
                {
                    if (GM.ChangeMoney(1000))
                    {
                        EquipLevel++;
                        // Unlike the other two, this uses (EquipLevel - 1) squared: 5000 at level
                        // 1, 9000 at level 2, 21000 at level 3.
                        GM.CreateMaster("EquipMonster", 5000 + 4000 * (EquipLevel - 1) * (EquipLevel - 1), 30 + 10 * EquipLevel, 0, 5, CreateEquip);
                        EquipImage.fillAmount = 1;
                        EquipImage.DOFillAmount(0, 100);
                    }
                }
                else
                {
                    GM.ShowTipsInfo("冷却还没好！");
                }
            }
            );
    }

    /// <summary>
    /// 掉落装备
    /// </summary>
    private void CreateEquip()
    {
        print("掉落宝箱");
        // The integer Random.Range excludes its upper bound, so every index of allBoxInfo is
        // possible.
        int ran = UnityEngine.Random.Range(0, AllEquipInfo.allBoxInfo.Length);
        BoxInfo info = AllEquipInfo.allBoxInfo[ran];

        GameObject obj = Resources.Load<GameObject>("宝箱");
        // The chest lands at _EquipPos shifted by up to 0.3 on x and z, so repeated drops do not
        // stack exactly.
        box = Instantiate(obj, GM._EquipPos.position + new Vector3(UnityEngine.Random.Range(-0.3f, 0.3f), 0, UnityEngine.Random.Range(-0.3f, 0.3f)), Quaternion.identity).GetComponent<Box>();
        box.SetBoxInfo(info);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            // The E key drops a chest with the last entry of allBoxInfo, without cost or cooldown.
            BoxInfo info = AllEquipInfo.allBoxInfo[AllEquipInfo.allBoxInfo.Length-1];
            GameObject obj = Resources.Load<GameObject>("宝箱");
            box = Instantiate(obj, GM._EquipPos.position + new Vector3(UnityEngine.Random.Range(-0.3f, 0.3f), 0, UnityEngine.Random.Range(-0.3f, 0.3f)), Quaternion.identity).GetComponent<Box>();
            box.SetBoxInfo(info);
        }
    }
}
