/*
 * Fills two lists at start: one entry for each role in AllRoleInfo and one for each box in
 * AllEquipInfo. Each entry is a prefab instance with an icon loaded by the entry's Name and text
 * taken from its Info.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowData : MonoBehaviour
{
    public Transform _Content,_Content2;
    Texture2D t2d;
    Sprite sp;
    Texture2D t2d2;
    Sprite sp2;
    RoleInfo RI;
    BoxInfo BI;
    // Start is called before the first frame update
    void Start()
    {
        ShowRoleInfo();
        ShowEquipInfo();
    }

    void ShowRoleInfo()
    {
        for (int i = 0; i < AllRoleInfo.allRoleInfo.Length; i++)
        {
            RI = AllRoleInfo.allRoleInfo[i];
            GameObject prefabInfo = Instantiate(Resources.Load<GameObject>("Info"), _Content);
            t2d = Resources.Load<Texture2D>("Icon/" + RI.Name);
            // The sprite spans the whole texture with a centred pivot. Resources.Load returns null
            // for a missing icon, so t2d.width then throws and no later entries are built.
            sp = Sprite.Create(t2d, new Rect(0, 0, t2d.width, t2d.height), new Vector2(0.5f, 0.5f));
            prefabInfo.GetComponentInChildren<Image>().sprite = sp;
            prefabInfo.GetComponentInChildren<Text>().text = RI.Info;
        }
    }

    void ShowEquipInfo()
    {
        for (int i = 0; i < AllEquipInfo.allBoxInfo.Length; i++)
        {
            BI = AllEquipInfo.allBoxInfo[i];
            GameObject prefabInfo = Instantiate(Resources.Load<GameObject>("EquipInfo"), _Content2);
            t2d2 = Resources.Load<Texture2D>("Icon/Equip/" + BI.Name);
            sp2 = Sprite.Create(t2d2, new Rect(0, 0, t2d2.width, t2d2.height), new Vector2(0.5f, 0.5f));
            prefabInfo.GetComponentInChildren<Image>().sprite = sp2;
            prefabInfo.GetComponentInChildren<Text>().text = BI.Info;
        }
    }
}
