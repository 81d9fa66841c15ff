/*
 * Tracks an enemy's health and armor, applies hits and pays the kill reward. SetHP subtracts
 * damage and credits it to the hitting Role's DPS. At 0 HP it runs the death callbacks, pays out,
 * leaves GM.Masters and destroys the object. SetArmor lowers AddArmor for a while, and Update
 * gives it back when the timer passes. While the enemy is the current selection, Update also
 * rewrites the shared info text every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MasterHealth : MonoBehaviour
{
    public int MaxHP = 100;
    public int CurrentHP = 100;
    public float armor = 1;
    public float AddArmor = 0;
    public int Money = 20;
    private Slider _sliderHP;
    private Text info;
    /// <summary>
    /// One-shot death callback: SetHP calls it on the killing hit and then clears it.
    /// </summary>
    public Action Action;
    public List<string> States = new List<string>();
    private GameManger GM;

    // Start is called before the first frame update
    void Start()
    {
        _sliderHP = GetComponentInChildren<Slider>();
        GM = GameManger.Instance;
        info = GM._RoleInfo;
        CurrentHP= MaxHP;
    }

    public void SetHP(Role role,int ATK,bool isReal=false, Action KillAction=null)
    {
        // An enemy killed earlier this frame waits for its Destroy; later hits do nothing.
        if (CurrentHP <= 0)
        {
            return;
        }
        int damage;
        if (isReal)
        {
            damage=ATK;
        }
        else
        {
            // Armored damage is ATK × 100 / (100 + total armor), truncated. ATK 100 with armor 1
            // gives 99, and with a total armor of 100 it gives 50. A negative AddArmor from
            // SetArmor raises the damage.
            damage =(int)(ATK * (1 - (armor+AddArmor) / (100 + armor+AddArmor)));
        }
        CurrentHP -= damage;
        // The whole damage is credited, including any part beyond the remaining HP.
        role.DPS+= damage;
        if (CurrentHP <= 0)
        {
            CurrentHP = 0;
            if (Action != null)
            {
                Action();
                Action = null;
            }
            if (KillAction != null)
            {
                KillAction();
            }
            // Random.Range with ints excludes the upper bound, so offset is -5..5.
            int offset = UnityEngine.Random.Range(-5, 6);
            // The reward is passed as a negative amount: Money 20 with an offset of 3 passes -23.
            GM.ChangeMoney((-Money-offset));
            GM.Masters.Remove(gameObject);
            if (GM.CurrentRole == transform)
            {
                info.text = "";
            }
            Destroy(gameObject);
        }
        // A negative ATK raises HP, and this clamp caps it at MaxHP.
        if (CurrentHP >= MaxHP)
        {
            CurrentHP = MaxHP;
        }
        // This also runs on the killing hit, because Destroy only takes effect later in the frame.
        _sliderHP.value = CurrentHP * 1.0f / MaxHP;
        if (_sliderHP.value <= 0.5f)
        {
            _sliderHP.fillRect.transform.GetComponent<Image>().color =Color.red;
        }
    }

    protected void ShowRoleInfo()
    {
        if (AddArmor > 0)
        {
            info.text = "姓名：" + transform.name.Replace("(Clone)","") + "\n血量：" + CurrentHP.ToString() + "/" + MaxHP.ToString()+"\n护甲："+armor.ToString()+"<color=red>"+AddArmor.ToString()+"</color>";
        }
        else if (AddArmor == 0)
        {
            info.text = "姓名：" + transform.name.Replace("(Clone)", "") + "\n血量：" + CurrentHP.ToString() + "/" + MaxHP.ToString() + "\n护甲：" + armor.ToString();
        }
        else if (AddArmor < 0)
        {
            info.text = "姓名：" + transform.name.Replace("(Clone)", "") + "\n血量：" + CurrentHP.ToString() + "/" + MaxHP.ToString() + "\n护甲：" + armor.ToString() + "<color=red>" + AddArmor.ToString() + "</color>";
        }
        // Keeps the width, which CreateRole widens for equipment text, and only resets the height.
        var rect = info.GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, 200);
        GM.SetableRoleInfo(false);
    }

    public bool IsHaveState(string state)
    {
        for (int i = 0; i < States.Count; i++)
        {
            if (state == States[i])
            {
                return true;
            }
        }
        return false;
    }

    public void RemoveState(string state)
    {
        for (int i = 0; i < States.Count; i++)
        {
            if (state == States[i])
            {
                States.Remove(state);
            }
        }
    }

    /// <summary>
    /// tempArmor is the reduction in force now. It is given back once armortimer passes ArmorTime,
    /// and both timers start at 0.
    /// </summary>
    int tempArmor;
    float armortimer;
    float ArmorTime;
    /// <summary>
    /// Lowers AddArmor by Armor for time seconds. A new call before the timer ends gives the running
    /// reduction back first, so only the latest one applies.
    /// </summary>
    public void SetArmor(int Armor,float time)
    {
        if (armortimer <= ArmorTime)
        {
            AddArmor += tempArmor;
        }
        tempArmor = Armor;
        AddArmor -= tempArmor;
        ArmorTime = time;
        armortimer = 0;
    }

    private void OnMouseDown()
    {
        ShowRoleInfo();
        GM.SetCurrentRole(transform);
    }

    // Update is called once per frame
    void Update()
    {
        if (GM.CurrentRole == transform)
        {
            ShowRoleInfo();
        }

        // Gives the reduction back exactly once, on the frame the timer first passes ArmorTime.
        if (armortimer <= ArmorTime)
        {
            armortimer += Time.deltaTime;
            if (armortimer > ArmorTime)
            {
                AddArmor += tempArmor;
            }
        }
    }

  
}
