/*
 * A modal prompt that pops its background in with UIManage's scale tween and offers a route to the
 * coin shop. Callers set the message through InitState. OK hands control to the main UI's
 * coin-shop handler and hides the panel at once. Exit plays the shrink tween and hides the panel
 * only when the tween completes and calls ExitCallBack.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 弹出框面板
/// </summary>
public class TipPanelCtrl : UIManage
{
    private GameObject bg;                      // 背景框
    private Text tex_display;                   // 展示文字
    private Button btn_exit;                    // 退出按钮
    private Button btn_ok;                      // 确定按钮

    private void Awake()
    {
        bg            = transform.Find("BG").gameObject;
        tex_display   = bg.transform.Find("Tex_display").GetComponent<Text>();
        btn_exit      = bg.transform.Find("Btn_exit").GetComponent<Button>();
        btn_ok        = bg.transform.Find("Btn_ok").GetComponent<Button>();
        btn_ok.onClick.AddListener(Btn_okClick);           btn_exit.onClick.AddListener(Btn_exitClick);
    }

    /// <summary>
    /// 初始化状态
    /// </summary>
    public void InitState(int _type)
    {
        // Only the two listed codes change the text. Any other value leaves the previous message
        // in place.
        switch (_type)
        {
            case BaseConfigs.PROP_ENERGY:
                tex_display.text = "You don't have\nenough Energy!\n\nwould you like more?";
                break;
            case BaseConfigs.PROP_COINS:
                tex_display.text = "You don't have\nenough gold coins!\n\nwould you like more?";
                break;

            default:
                break;
        }
    }

    private void OnEnable()
    {
        // Runs on every activation, so the pop-in always restarts from 1% scale.
        UIScaleToAnimation(bg, new Vector3( 0.01f, 0.01f, 0.01f), Vector3.one, 0.3f);
    }

    /// <summary>
    /// 确定按钮 去金币商店
    /// </summary>
    private void Btn_okClick()
    {
        // Reaches the main UI through the GameObject stored in BaseConfigs. That object must carry
        // a MainUICtrl.
        BaseConfigs.GetInstance().mainUI_gameObject.GetComponent<MainUICtrl>().Btn_showCoinsShopCilck();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 退出按钮
    /// </summary>
    private void Btn_exitClick()
    {
        // When the 0.3 s shrink finishes, iTween calls ExitCallBack by name on this GameObject.
        UIScaleToAnimation(bg, Vector3.one, new Vector3(0.01f, 0.01f, 0.01f), 0.3f, "ExitCallBack", this.gameObject);
    }

    /// <summary>
    /// 关闭回调
    /// </summary>
    private void ExitCallBack()
    {
        // The panel is deactivated here rather than in Btn_exitClick, so the shrink stays visible
        // until it ends.
        gameObject.SetActive(false);
    }
}
