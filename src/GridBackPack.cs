/*
 * Holds the six-slot backpack that receives bought character cards and picked-up equipment chests.
 * Both paths refuse when number reaches 6, put the item into the first inactive grid through its
 * CreateRole component, and set the grid's label and sprite. Cards are paid for with ChangeMoney
 * and take their icon from Resources. Equipment reuses t2d, which Box sets on mouse-down before
 * ShowEquip runs on mouse-up.
 */
using UnityEngine;
using UnityEngine.UI;
public class GridBackPack : MonoBehaviour
{
    public static GridBackPack Instance;
    public GameObject[] Grids;
    public GameObject[] RoleICon;

    /// <summary>
    /// Counts filled slots; it is only increased here, and the limit of 6 is checked against it
    /// rather than against Grids.Length.
    /// </summary>
    [HideInInspector]
    public int number = 0;
    private GameManger GM;
    public Texture2D t2d;
    void Start()
    {
        Instance = this;
        GM = GameManger.Instance;
    }

    public void ShowCard(CardInfo info)
    {
        // Fullness is checked before payment, so a full pack charges nothing.
        if (number >= 6)
        {
            GM.ShowTipsInfo("背包已满！");
            return;
        }
        if (!GM.ChangeMoney(info.price))
            return;

        for (int i = 0; i < Grids.Length; i++)
        {
            // A hidden grid counts as an empty slot.
            if (!Grids[i].activeInHierarchy)
            {
                number++;
                //显示在背包里面一个图片和文字
                Grids[i].GetComponent<CreateRole>().SetRole(info);
                Grids[i].GetComponentInChildren<Text>().text = info.rolename;
                Grids[i].SetActive(true);
                t2d = Resources.Load<Texture2D>("Icon/" + info.rolename);
                Sprite sp = Sprite.Create(t2d, new Rect(0, 0, t2d.width, t2d.height), new Vector2(0.5f, 0.5f));
                Grids[i].GetComponent<Image>().sprite = sp;
                GM.NoShowCardTips();
                break;
            }
        }
        //背包显示完后隐藏卡片图片
        for (int i = 0; i < RoleICon.Length; i++)
        {
            RoleICon[i].SetActive(false);
        }
    }

    public bool ShowEquip(BoxInfo box)
    {
        if (number >= 6)
        {
            GM.ShowTipsInfo("背包已满！");
            return false;
        }
        for (int i = 0; i < Grids.Length; i++)
        {
            if (!Grids[i].activeInHierarchy)
            {
                number++;
                //显示在背包里面一个图片和文字
                Grids[i].GetComponent<CreateRole>().SetEquip(box);
                Grids[i].GetComponentInChildren<Text>().text = box.Name;
                Grids[i].SetActive(true);

                // t2d is the texture Box loaded on mouse-down, so the sprite matches the chest
                // being picked up.
                Sprite sp = Sprite.Create(t2d, new Rect(0, 0, t2d.width, t2d.height), new Vector2(0.5f, 0.5f));
                Grids[i].GetComponent<Image>().sprite = sp;
                break;
            }
        }
        // A true result makes Box deactivate the chest.
        return true;
    }
}
