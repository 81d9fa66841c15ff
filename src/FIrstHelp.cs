/*
 * Shows a four-step guide in a panel that slides left by 300 when open. In a first game the text
 * appears one step at a time: Start shows the first step, and each call to ShowHelpInfo, also made
 * from DrawCard on every draw, types the next line. Otherwise all lines are filled at once and the
 * panel stays closed until the arrow is clicked. Instance is set in Start, so other scripts can
 * reach it only after that.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FIrstHelp : MonoBehaviour
{
    public static FIrstHelp Instance;
    public Button _JianTou;
    public Text[] _Help;
    private bool ison;

    private float startPos;
    /// <summary>
    /// 第一次引导内容
    /// </summary>
    private string[] _HelpInfo = new string[] 
    { "第一步：点击左下角“普通”按钮，进行普通抽卡。",
      "第二步：单击对应人物图片可在右下角查看属性，再次点击可购买到背包。",
      "第三步：单击背包中人物，再点击场景，会预生成对应人物，确定好位置点击预生成人物头上√按钮确定创建。",
      "提示：背包中的人物和场景中人物相同时，单击背包人物卡再点击对应场景人物可升星，最高五星。"
    };

    private int index = 0;
    void Start()
    {
        Instance = this;
        startPos = transform.localPosition.x;
        _JianTou.onClick.AddListener(
             delegate
             {
                 // At the resting position the click opens the panel; anywhere else, including
                 // mid-slide, it closes it.
                 if (transform.localPosition.x == startPos)
                 {
                     ison = true;
                 }
                 else
                 {
                     ison = false;
                 }
                 TipsMove(ison);
             }
            );
        if(GameData.Dic["FirstGame"] == "false")
        {
            ShowHelpInfo();
        }
        else
        {
            // The loop indexes _HelpInfo by _Help's length, so there can be no more Text slots
            // than the four guide lines.
            for (int i = 0; i < _Help.Length; i++)
            {
                _Help[i].text = _HelpInfo[i];
            }
            // ison is still false here, so this keeps the panel at its resting position.
            TipsMove(ison);
        }       
    }

    /// <summary>
    /// 移动提示面板
    /// </summary>
    /// <param name="ison"></param>
    private void TipsMove(bool ison)
    {
        if (ison)
        {
            transform.DOLocalMoveX(startPos - 300, 0.5f);
        }
        else
        {
            transform.DOLocalMoveX(startPos, 0.5f);
        }
    }
    /// <summary>
    /// 展示引导信息
    /// </summary>
    public void ShowHelpInfo()
    {
        // After every slot has been typed, further calls do nothing and leave the panel where it
        // is.
        if(index >= _Help.Length)
        {
            return;
        }
        ison = true;
        TipsMove(ison);
        // Types the line out over 4 seconds; index then moves on, so each call reveals one more
        // step.
        _Help[index].DOText(_HelpInfo[index],4) ;
        index++;
    }
    void Update()
    {
        
    }
}
