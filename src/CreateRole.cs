/*
 * Drives one backpack card that holds either a role to place or an equipment box to hand out.
 * ClickCreateRole highlights the card, switches off the other cards' lights and makes the card
 * GameManger's current selection. An empty boxInfo.Name enters placing mode; otherwise the card
 * enters equipping mode. Update handles the next left click: it merges into a matching placed
 * role, drops a preview on an earth tile whose buttons call SurePos or CancelPos, or gives the box
 * to an unequipped role. Every path that uses up the card lowers GP.number and deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreateRole : MonoBehaviour
{
    public GameObject[] Lights;
    Ray ray;
    RaycastHit hit;
    /// <summary>
    /// Preview made by clicking the earth. It is null until the first such click and again after it
    /// is confirmed, cancelled or sold.
    /// </summary>
    GameObject roleGo;
    GameManger GM;
    GridBackPack GP;
    string rolename;
    int level;
    BoxInfo boxInfo;
    /// <summary>
    /// At most one of these flags is true at a time: ClickCreateRole sets one and clears the other.
    /// </summary>
    bool isCreate=false;
    bool isEquip=false;

    // Start is called before the first frame update
    void Start()
    {
        GM = GameManger.Instance;
        GP = GridBackPack.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (isCreate)
            {
                ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit))
                {
                    // Only a placed role from the same prefab counts. Instantiate names it
                    // rolename plus "(Clone)", and only SurePos turns on child 0, so an
                    // unconfirmed preview is skipped.
                    if (hit.collider.gameObject.tag == "role" && rolename + "(Clone)" == hit.collider.gameObject.name && hit.transform.GetChild(0).gameObject.activeInHierarchy)
                    {
                        Role role = hit.collider.gameObject.GetComponent<Role>();
                        // Every role except the one name singled out here merges only below level
                        // 5; at level 5 the click does nothing. That one role calls SetLevelGoOn
                        // with no cap.
                        if (rolename != "天山童姥")
                        {
                            if (role.Level < 5)
                            {
                                role.SetLevel();
                                DisableLight();
                                if (roleGo != null)
                                {
                                    Destroy(roleGo);
                                    roleGo = null;
                                }
                                isCreate = false;
                                GP.number--;
                                role = null;
                                gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            role.SetLevelGoOn();
                            DisableLight();
                            if (roleGo != null)
                            {
                                Destroy(roleGo);
                                roleGo = null;
                            }
                            isCreate = false;
                            GP.number--;
                            role = null;
                            gameObject.SetActive(false);
                        }
                    }
                    // Only the card GameManger holds as current may place. A second earth click
                    // moves the existing preview instead of making another.
                    if (hit.collider.gameObject.tag == "earth" && GM.CurrentRole == transform)
                    {
                        if (roleGo == null)
                        {
                            GameObject go = Resources.Load<GameObject>("Role/" + rolename);
                            roleGo = Instantiate(go, hit.transform.position, Quaternion.identity);
                            // Button 0 of the preview confirms and button 1 cancels. Both call
                            // back into the card that made the preview.
                            roleGo.GetComponentsInChildren<Button>()[0].onClick.AddListener(SurePos);
                            roleGo.GetComponentsInChildren<Button>()[1].onClick.AddListener(CancelPos);
                        }
                        else
                        {
                            roleGo.transform.position = hit.transform.position;
                        }
                    }
                }
            }
            else if (isEquip)
            {
                ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.collider.gameObject.tag == "role")
                    {
                        Role role = hit.collider.gameObject.GetComponent<Role>();
                        // An empty Name means the role has no equipment yet. An equipped role
                        // ignores the click, and the card stays in equipping mode.
                        if (role.Equip.Name=="")
                        {
                            GM.SetCurrentRole(role.transform);

                            role.GetEquipment(boxInfo);
                            GM.SetableRoleInfo(true);
                            DisableLight();
                            GP.number--;
                            boxInfo.Name = "";
                            isEquip = false;
                            gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            // On release the highlight goes off unless this card is still the selection, so
            // selecting anything else on the press switches this card off.
            if (GM.CurrentRole != transform)
            {
                DisableLight();
            }
        }
    }

    public void ClickCreateRole()
    {
        Color color = Color.cyan;

        // Level 2 gives magenta lights, and a level outside 1-3 keeps the cyan default. Equipment
        // cards always use cyan.
        if (boxInfo.Name == "")
        {
            switch (level)
            {
                case 1:
                    color = Color.cyan;
                    break;
                case 2:
                    color = new Color(1, 0, 1, 1);
                    break;
                case 3:
                    color = Color.yellow;
                    break;
            }
            for (int i = 0; i < 4; i++)
            {
                Lights[i].GetComponent<Image>().color = color;
                Lights[i].SetActive(true);
            }
            for (int i = 0; i < GP.Grids.Length; i++)
            {
                if (GP.Grids[i].activeInHierarchy && GP.Grids[i] != gameObject)
                {
                    GP.Grids[i].GetComponent<CreateRole>().DisableLight();
                }
            }

            GM.SetableRoleInfo(false);
            GM._SellBtn.gameObject.SetActive(true);
            isCreate = true;
            isEquip = false;
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                Lights[i].GetComponent<Image>().color = color;
                Lights[i].SetActive(true);
            }
            for (int i = 0; i < GP.Grids.Length; i++)
            {
                if (GP.Grids[i].activeInHierarchy && GP.Grids[i] != gameObject)
                {
                    GP.Grids[i].GetComponent<CreateRole>().DisableLight();
                }
            }

            GM.SetableRoleInfo(false);
            GM._RoleInfo.text = boxInfo.Info;
            GM._RoleInfo.GetComponent<RectTransform>().sizeDelta=new Vector2(400+45,200);
            isCreate = false;
            isEquip = true;
        }
        // Being the current selection is what later lets Update place on the earth and keeps the
        // lights on after mouse-up.
        GM.SetCurrentRole(transform);
    }

    public void SellCard()
    {
        // The amount grows by 300 per level: level 1 passes -200, level 2 passes -500 and level 3
        // passes -800. MasterHealth passes its kill reward to ChangeMoney as a negative number
        // too.
        GM.ChangeMoney(-(200 + 300 * (level-1)));
        isCreate = false;
        // Any preview on the ground goes with the card.
        Destroy(roleGo);
        roleGo = null;
        DisableLight();
        GP.number--;
        GM._SellBtn.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    public void DisableLight()
    {
        for (int i = 0; i < 4; i++)
        {
            Lights[i].SetActive(false);
        }
    }

    public void SurePos()
    {
        // ChangePopulace, given the card's level, decides whether placing is allowed. If it
        // refuses, CancelPos drops the preview and the card stays usable.
        if (GM.ChangePopulace(level))
        {
            // Turning child 0 on marks the role as placed, which the merge check in Update looks
            // for.
            roleGo.transform.GetChild(0).gameObject.SetActive(true);
            roleGo.transform.GetChild(1).gameObject.SetActive(false);
            roleGo.GetComponentsInChildren<Button>()[0].gameObject.SetActive(false);
            roleGo.GetComponentsInChildren<Button>()[0].gameObject.SetActive(false);
            roleGo.GetComponent<Role>().isAttack = true;
            GM.Role.Add(roleGo);
            GM.SetCurrentRole(roleGo.transform);
            GM.SetableRoleInfo(true);
            isCreate = false;
            roleGo = null;
            DisableLight();
            GP.number--;
            // Help is shown only on the first successful placement, after which the flag is saved
            // as "true".
            if (GameData.Dic["FirstGame"] == "false")
            {
                FIrstHelp.Instance.ShowHelpInfo();
                GameData.SetGameData("FirstGame", "true");
            }
                gameObject.SetActive(false);
        }
        else
        {
            CancelPos();
            return;
        }
    }

    /// <summary>
    /// Unlike the other paths, this keeps GP.number and the card itself, so the card can be placed
    /// again.
    /// </summary>
    public void CancelPos()
    {
        Destroy(roleGo);
        DisableLight();
        isCreate = false;
        roleGo = null;
    }

    /// <summary>
    /// Clearing boxInfo.Name makes ClickCreateRole treat the card as a role. A later SetEquip
    /// replaces the whole box and turns it into an equipment card.
    /// </summary>
    public void SetRole(CardInfo cardinfo)
    {
        rolename = cardinfo.rolename;
        level = cardinfo.level;
        boxInfo.Name = "";
    }

    public void SetEquip(BoxInfo boxinfo)
    {
        boxInfo = boxinfo;
    }
}
