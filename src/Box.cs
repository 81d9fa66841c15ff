using UnityEngine;

public class Box : MonoBehaviour
{
    private GridBackPack GB;

    BoxInfo boxinfo;

    private void Start()
    {
        GB = GridBackPack.Instance;

    }

    /// <summary>
    /// 设置 BoxInfo
    /// </summary>
    /// <param name="binfo"></param>
    public void SetBoxInfo(BoxInfo binfo)
    {
        // This must be set before the chest is clicked. Challenge sets it right after
        // instantiating.
        boxinfo = binfo;
    }
    /// <summary>
    /// 按下
    /// </summary>
    void OnMouseDown()
    {
        // The icon is loaded on press, so that ShowEquip, called on release, can build its sprite
        // from t2d.
        GB.t2d = Resources.Load<Texture2D>("Icon/Equip/" + boxinfo.Name);
    }
    /// <summary>
    /// 松开
    /// </summary>
    void OnMouseUp()
    {
        // The chest stays when ShowEquip refused it because the backpack was full.
        if (GB.ShowEquip(boxinfo))
        {
            gameObject.SetActive(false);
        }
    }
}
public struct BoxInfo
{
    //定义攻击力、攻速等参数
    public string Name;
    public string Info;
    public int ATK;
    public float ATKspeed;
    //构造函数
    public BoxInfo(string name, string info, int atk,float atkspeed)
    {
        Name = name;
        Info = info;
        ATK = atk;
        ATKspeed = atkspeed;
    }
}
