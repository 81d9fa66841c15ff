/*
 * A drawn card that works in two clicks. The first click unlights every card in
 * GridBackPack.RoleICon and lights this one. It then shows the matching AllRoleInfo text in
 * GameManger's panel, makes this card the current selection and hides the equipment slot. A second
 * click, while the card is lit, passes it to GridBackPack.ShowCard.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 抽到的卡片。第一次点击点亮卡片并显示人物信息，再次点击购买到背包
/// </summary>
public class CardInfo : MonoBehaviour
{
    public string rolename;
    public int price;
    public int level;
    //卡片的高亮
    public GameObject Light;
    private GameManger GM;

    void Start()
    {
        GM = GameManger.Instance;
        GetComponent<Button>().onClick.AddListener(ClickCard);
    }

    public void ClickCard()
    {
        //已经点亮的卡片再次点击就购买
        if (Light.activeSelf)
        {
            GridBackPack.Instance.ShowCard(this);
            return;
        }
        // Every RoleICon entry must carry a CardInfo, or the lookup gives null and the loop
        // throws.
        for (int i = 0; i < GridBackPack.Instance.RoleICon.Length; i++)
        {
            GridBackPack.Instance.RoleICon[i].GetComponent<CardInfo>().DisableLight();
        }
        Light.SetActive(true);
        // If no entry's Name equals rolename, the panel keeps whatever text it had.
        for (int i = 0; i < AllRoleInfo.allRoleInfo.Length; i++)
        {
            if (AllRoleInfo.allRoleInfo[i].Name == rolename)
            {
                GM._RoleInfo.text = AllRoleInfo.allRoleInfo[i].Info;
            }
        }
        GM.SetCurrentRole(transform);
        GM.SetableRoleInfo(false);
    }

    public void DisableLight()
    {
        Light.SetActive(false);
    }
}
