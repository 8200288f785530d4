/*
 * Controls the gift box popup, which offers one way to open a gift, chosen by priority. The gift
 * opens free when TimeManage allows it, otherwise after a rewarded video while adsGiftTimes
 * remains, otherwise for 200 of item 2003 while coinsGiftTimes remains; failing all of these the
 * button shows a greyed Wait state. UpdateOpenBtn draws the button for that way, and Btn_openClick
 * tests the same conditions in the same order, so the label and the action stay in step.
 * LateUpdate shows the gift countdown and redraws the button once when it reaches zero. Every
 * successful path resets the gift timer and opens the main UI's LuckDrawPanel through
 * MainUICtrl.GetPanel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 礼包界面控制脚本
/// </summary>
public class OpenBoxPanelCtrl : UIManage 
{

    private GameObject bg;

    /// <summary>
    /// 倒计时文本
    /// </summary>
    private Text t_countDown;

    /// <summary>
    /// 打开按钮
    /// </summary>
    private Button btn_open;

    /// <summary>
    /// 退出按钮
    /// </summary>
    private Button btn_exit;

    /// <summary>
    /// 时间参数
    /// </summary>
    private int hour;
    private int min;
    private int sec;

    /// <summary>
    /// One-shot latch that lets ShowCountDown call UpdateOpenBtn only once after the countdown
    /// reaches zero, instead of every frame. OnEnable rearms it.
    /// </summary>
    private bool isCanUpdateBtn = true;

    void Awake()
    {
        bg = transform.Find("BG").gameObject;
        t_countDown = bg.transform.Find("Text_countDown").GetComponent<Text>();
        btn_open = bg.transform.Find("Btn_open").GetComponent<Button>();
        btn_open.onClick.AddListener(Btn_openClick);
        btn_exit = bg.transform.Find("Btn_exit").GetComponent<Button>();
        btn_exit.onClick.AddListener(Btn_exitClick);
    }

    /// <summary>
    /// Each time the popup opens, it rearms the latch, scales BG up from 0.01 to full size over 0.3
    /// seconds and redraws the button from the current state.
    /// </summary>
    void OnEnable()
    {
        isCanUpdateBtn = true;
        UIScaleToAnimation(bg, new Vector3(0.01f, 0.01f, 0.01f), Vector3.one, 0.3f);
        UpdateOpenBtn();
    }

    /// <summary>
    /// 更新按钮
    /// </summary>
    void UpdateOpenBtn()
    {
        if (MonoSingleton<TimeManage>.GetInstance().isCanOpenGift)
        {
            EnableOpenBtn(false, "", "", true, "Open", true, "Image/UI/btn_all_green_medium");
        }
        else if (Singleton<LoadSaveXML>.GetInstance().playerConfigsData.adsGiftTimes > 0)
        {
            EnableOpenBtn(true, "Image/UI/ads_green", "Open", false, "", true, "Image/UI/btn_all_green_medium");
        }
        else if (Singleton<LoadSaveXML>.GetInstance().playerConfigsData.coinsGiftTimes > 0)
        {
            // The 200 in this label must match the price checked and deducted in Btn_openClick.
            EnableOpenBtn(true, "Image/UI/jinBi", "200 Open", false, "", true, "Image/UI/btn_all_green_medium");
        }
        else
        {
            // No way to open is left, so the button gets a grey sprite and is made
            // non-interactable.
            EnableOpenBtn(false, "", "", true, "Wait", false, "Image/UI/btn_all_hui_medium");
        }
    }

    /// <summary>
    /// 打开按钮显示状态
    /// </summary>
    /// <param name="_showIcon">为true显示或false不显示</param>
    /// <param name="_iconPath">图标路径</param>
    /// <param name="_priceStr">价格文本</param>
    /// <param name="_showDisplay">为true显示或false不显示</param>
    /// <param name="_displayStr">展示文本</param>
    /// <param name="_isCanClick">是否可以点击</param>
    /// <param name="_btnSpritePath">按钮图片路径</param>
    void EnableOpenBtn(bool _showIcon, string _iconPath, string _priceStr, bool _showDisplay, string _displayStr, bool _isCanClick, string _btnSpritePath)
    {
        // The icon and the price text share _showIcon, so they are shown or hidden together. The
        // display text is controlled separately by _showDisplay.
        btn_open.transform.Find("Ima_icon").gameObject.SetActive(_showIcon);
        btn_open.transform.Find("Tex_price").gameObject.SetActive(_showIcon);
        if (_showIcon)
        {
            btn_open.transform.Find("Ima_icon").GetComponent<Image>().sprite = Singleton<BaseConfigs>.GetInstance().ResLoadSprite(_iconPath);
            // The layout is chosen by the loaded sprite's name. The ads_green icon keeps its
            // native size with 90-point price text, and any other icon is forced to 100x100 with
            // 50-point text.
            if (btn_open.transform.Find("Ima_icon").GetComponent<Image>().sprite.name == "ads_green")
            {
                btn_open.transform.Find("Ima_icon").GetComponent<Image>().SetNativeSize();
                btn_open.transform.Find("Tex_price").GetComponent<Text>().fontSize = 90;
            }
            else
            {
                btn_open.transform.Find("Ima_icon").GetComponent<RectTransform>().sizeDelta = new Vector2(100,100);
                btn_open.transform.Find("Tex_price").GetComponent<Text>().fontSize = 50;
            }
            
            btn_open.transform.Find("Tex_price").GetComponent<Text>().text = _priceStr;
        }
        btn_open.transform.Find("Tex_display").gameObject.SetActive(_showDisplay);
        if (_showDisplay)
        {
            btn_open.transform.Find("Tex_display").GetComponent<Text>().text = _displayStr;
        }
        btn_open.GetComponent<Image>().sprite = Singleton<BaseConfigs>.GetInstance().ResLoadSprite(_btnSpritePath);
        btn_open.interactable = _isCanClick;
    }

    void ShowCountDown()
    {
        // Example: adsGiftSecond 3725 gives hour 1, min (3725 - 3600) / 60 = 2 and sec 5, shown as
        // "1:2:5" with no zero padding.
        hour = MonoSingleton<TimeManage>.GetInstance().adsGiftSecond / 3600;
        min = (MonoSingleton<TimeManage>.GetInstance().adsGiftSecond - hour * 3600) / 60;
        sec = MonoSingleton<TimeManage>.GetInstance().adsGiftSecond - hour * 3600 - min * 60;
        // At zero or below, the text is pinned to 0:0:0. Through the latch the button is then
        // redrawn once, which picks up isCanOpenGift if TimeManage has set it.
        if (MonoSingleton<TimeManage>.GetInstance().adsGiftSecond > 0)
        {
            t_countDown.text = hour + ":" + min + ":" + sec;
        }
        else
        {
            t_countDown.text = 0 + ":" + 0 + ":" + 0;
            if (isCanUpdateBtn)
            {
                isCanUpdateBtn = false;
                UpdateOpenBtn();
            }
        }
    }

    void LateUpdate()
    {
        ShowCountDown();
    }

    /// <summary>
    /// 打开按钮点击
    /// </summary>
    void Btn_openClick()
    {
        MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN);
        // On a free open, the flag is cleared and the timer reset before the draw panel opens,
        // then this popup hides itself.
        if (MonoSingleton<TimeManage>.GetInstance().isCanOpenGift)
        {
            MonoSingleton<TimeManage>.GetInstance().isCanOpenGift = false;
            MonoSingleton<TimeManage>.GetInstance().ResetGiftTime();
            Singleton<BaseConfigs>.GetInstance().mainUI_gameObject.GetComponent<MainUICtrl>().GetPanel("LuckDrawPanel").SetActive(true);
            gameObject.SetActive(false);
        }
        else if (Singleton<LoadSaveXML>.GetInstance().playerConfigsData.adsGiftTimes > 0)
        {
            //看完视频后扣除次数并打开抽奖面板
            Singleton<BaseConfigs>.GetInstance().videoCallback = () =>
            {
                // These steps run only when the video callback fires. One ad chance is spent, the
                // timer is reset and the data saved before the draw panel opens 0.05 s later. If
                // the popup is disabled first, CancelInvoke in OnDisable drops that call.
                Singleton<LoadSaveXML>.GetInstance().playerConfigsData.adsGiftTimes -= 1;
                MonoSingleton<TimeManage>.GetInstance().ResetGiftTime();
                Singleton<LoadSaveXML>.GetInstance().PlayerConfigsXml(LoadSaveXML.OperationXMLType.SAVE);
                Invoke("CreateDrawPanel", 0.05f);
            };
            SdksManager.instance.ShowVideo();
            if(Singleton<BaseConfigs>.GetInstance().adsLoadPanel != null)
            {
                // While the ad loading panel is shown, isCanReturnExit is false, which blocks
                // MainUICtrl's Escape exit. This step is skipped when no loading panel was
                // recorded.
                Singleton<BaseConfigs>.GetInstance().adsLoadPanel.SetActive(true);
                Singleton<BaseConfigs>.GetInstance().isCanReturnExit = false;
            }
        }
        else if (Singleton<LoadSaveXML>.GetInstance().playerConfigsData.coinsGiftTimes > 0)
        {
            // The check is at least 200, so exactly 200 is enough and leaves 0.
            if (Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(BaseConfigs.PROP_COINS).number >= 200)
            {
                //减金币数、资料等等操作
                Singleton<LoadSaveXML>.GetInstance().playerConfigsData.coinsGiftTimes -= 1;
                Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(BaseConfigs.PROP_COINS).number -= 200;
                MonoSingleton<TimeManage>.GetInstance().ResetGiftTime();
                Singleton<LoadSaveXML>.GetInstance().PlayerConfigsXml(LoadSaveXML.OperationXMLType.SAVE);
                // Both the player config and the item data changed, so both are saved. The main
                // coin readout is then refreshed.
                Singleton<LoadSaveXML>.GetInstance().ItemsPropDataXml(LoadSaveXML.OperationXMLType.SAVE);
                Singleton<BaseConfigs>.GetInstance().mainUI_gameObject.GetComponent<MainUICtrl>().ChangeMoneyDis();
                //打开抽奖面板
                Singleton<BaseConfigs>.GetInstance().mainUI_gameObject.GetComponent<MainUICtrl>().GetPanel("LuckDrawPanel").SetActive(true);
                gameObject.SetActive(false);
            }
            else
            {
                // With too few coins the popup stays open, and TipPanel is shown with 2003, the
                // item whose count fell short.
                Singleton<BaseConfigs>.GetInstance().mainUI_gameObject.GetComponent<MainUICtrl>().GetPanel(BaseConfigs.UI_PANELNAME_TIP).gameObject.SetActive(true);
                Singleton<BaseConfigs>.GetInstance().mainUI_gameObject.GetComponent<MainUICtrl>().GetPanel(BaseConfigs.UI_PANELNAME_TIP).GetComponent<TipPanelCtrl>().InitState(BaseConfigs.PROP_COINS);
            }
        }
    }

    void CreateDrawPanel()
    {
        // Only the video path reaches here, and it reports event "1006" through SdksManager before
        // opening the draw panel.
        SdksManager.instance.UpdateUMengEvent(BaseConfigs.YM_Main_OpenGift);
        Singleton<BaseConfigs>.GetInstance().mainUI_gameObject.GetComponent<MainUICtrl>().GetPanel("LuckDrawPanel").SetActive(true);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 退出按钮点击事件
    /// </summary>
    void Btn_exitClick()
    {
        MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN);
        // Shrinks BG to 0.01 over 0.3 s and passes the name ExitCallBack together with this
        // gameObject, so that method name and this string must change together.
        UIScaleToAnimation(bg, Vector3.one, new Vector3(0.01f, 0.01f, 0.01f), 0.3f, "ExitCallBack", gameObject);
    }

    void ExitCallBack()
    {
        gameObject.SetActive(false);
    }    

    void OnDisable()
    {
        // Cancels a pending CreateDrawPanel when the popup is hidden, and OnDestroy does the same
        // on destruction.
        CancelInvoke();
    }

    void OnDestroy()
    {
        CancelInvoke();
    }
}
