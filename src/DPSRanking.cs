/*
 * Ranks the placed roles by DPS in a panel that slides in and out. Once a second, Update sorts
 * GameManger's roles and rewrites one row per role under _Content, filling each bar relative to
 * the top role. The arrow button moves the panel 300 units left of its start position or back
 * again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DPSRanking : MonoBehaviour
{
    public Button _JianTou;
    public Transform _Content;
    bool ison;
    float startPos;
    GameManger GM;
    GameObject DPSGo;
    // Start is called before the first frame update
    void Start()
    {
        GM = GameManger.Instance;
        startPos = transform.localPosition.x;
        // Any position other than the start, including mid-tween, counts as open, so a click
        // during the slide sends the panel back.
        _JianTou.onClick.AddListener(()=> {
            if (transform.localPosition.x == startPos)
            {
                ison = true;
            }
            else
            {
                ison = false;
            }
            TipsMove(ison);
        });
    }

    void TipsMove(bool ison)
    {
        if (ison)
        {
            transform.DOLocalMoveX(startPos-300, 0.5f);
        }
        else
        {
            transform.DOLocalMoveX(startPos, 0.5f);
        }
    }

    void ShowRoleInfo()
    {
        // ToArray makes a copy, so sorting it leaves the order of GM.Role unchanged.
        GameObject[] gos = GM.Role.ToArray();

        // Swaps whenever a later entry has more DPS, which leaves the array in descending order of
        // DPS.
        for (int i = 0; i < GM.Role.Count; i++)
        {
            for (int j = i; j < GM.Role.Count; j++)
            {
                if (gos[i].GetComponent<Role>().DPS < gos[j].GetComponent<Role>().DPS)
                {
                    var temp = gos[i];
                    gos[i]=gos[j];
                    gos[j] = temp;
                }
            }
        }
        for (int i = 0; i < GM.Role.Count; i++)
        {
            // Rows are reused by index, and a new DPSInfo row is made only when there are more
            // roles than rows.
            if (i >= _Content.childCount)
            {
                GameObject DPSP = Resources.Load<GameObject>("DPSInfo");
                DPSGo = Instantiate(DPSP, _Content);
                DPSGo.GetComponentsInChildren<Text>()[0].text = gos[i].name.Replace("(Clone)", "");
                DPSGo.GetComponentsInChildren<Text>()[1].text = gos[i].GetComponent<Role>().DPS.ToString();
                // Bars are scaled to the top role: a top of 200 and a role at 50 gives 0.25. While
                // the top is 0, the fill is left unchanged rather than dividing by zero.
                if (gos[0].GetComponent<Role>().DPS != 0)
                {
                    DPSGo.GetComponentInChildren<Image>().fillAmount = gos[i].GetComponent<Role>().DPS * 1.0f / gos[0].GetComponent<Role>().DPS;
                }
            }
            else
            {
                _Content.GetChild(i).GetComponentsInChildren<Text>()[0].text = gos[i].name.Replace("(Clone)","");
                _Content.GetChild(i).GetComponentsInChildren<Text>()[1].text = gos[i].GetComponent<Role>().DPS.ToString();
                if (gos[0].GetComponent<Role>().DPS != 0)
                {
                    _Content.GetChild(i).GetComponentInChildren<Image>().fillAmount = gos[i].GetComponent<Role>().DPS * 1.0f / gos[0].GetComponent<Role>().DPS;
                }
            }
        } 
    }

    float timer;
    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= 1)
        {
            // Resetting to 0 rather than subtracting 1 drops the overshoot, so refreshes come
            // slightly more than a second apart.
            timer = 0;
            ShowRoleInfo();
        }
    }
}
