/*
 * Runs a level-gift popup and sets the shared isPause flag while it is shown. The open button
 * stores a completion callback in BaseConfigs.videoCallback and asks the SDK to play a video. When
 * that callback runs, the draw panel replaces the gift button and its background among this
 * panel's siblings. The exit button shrinks the popup and lifts the pause, and after the animation
 * it may show the success screen on the sibling EndPanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenLevelGiftPanelCtrl : UIManage {

    private GameObject bg;
    private Button btn_open;
    private Button btn_exit;
    
    private void Awake()
    {
        bg = transform.Find("BG").gameObject;
        btn_open = bg.transform.Find("Btn_get").GetComponent<Button>();
        btn_exit = bg.transform.Find("Btn_exit").GetComponent<Button>();
        btn_open.onClick.AddListener(Btn_openClick);
        btn_exit.onClick.AddListener(Btn_exitClick);
    }

    private void OnEnable()
    {
        UIScaleToAnimation(bg, new Vector3(0.01f, 0.01f, 0.01f), Vector3.one, 0.3f, string.Empty, null);
        //停止游戏
        Singleton<BaseConfigs>.GetInstance().isPause = true;
    }

    /// <summary>
    /// 打开礼物按钮回调
    /// </summary>
    private void Btn_openClick()
    {
        //音效
        MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN, string.Empty);
        //观看视频完成后回调
        Singleton<BaseConfigs>.GetInstance().videoCallback = delegate {
            // Invoke finds the method by name, so renaming CreateDrawPanel breaks this without a
            // compile error.
            Invoke("CreateDrawPanel", 0.05f);
        };
        SdksManager.instance.ShowVideo();

        // The loading overlay only appears when one is registered; while it shows, logic stays
        // paused and isCanReturnExit is cleared.
        if (Singleton<BaseConfigs>.GetInstance().adsLoadPanel != null)
        {
            Singleton<BaseConfigs>.GetInstance().adsLoadPanel.SetActive(true);
            Singleton<BaseConfigs>.GetInstance().isPause = true;
            Singleton<BaseConfigs>.GetInstance().isCanReturnExit = false;
        }
    }

    /// <summary>
    /// 抽奖面板开启
    /// </summary>
    private void CreateDrawPanel()
    {
        SdksManager.instance.UpdateUMengEvent(BaseConfigs.YM_LevelGift_Open);
        Singleton<BaseConfigs>.GetInstance().isPause = false;
        // Each sibling lookup fails with a null reference if the parent lacks that child.
        transform.parent.Find("BG_giftDown").gameObject.SetActive(false);
        transform.parent.Find("Btn_gift").gameObject.SetActive(false);
        //抽奖开启
        transform.parent.Find("LuckDrawPanel").gameObject.SetActive(true);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 关闭按钮回调
    /// </summary>
    private void Btn_exitClick()
    {
        MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN, string.Empty);
        // The pause is lifted at once, before the 0.3 s shrink ends and ExitCallBack runs on this
        // object.
        UIScaleToAnimation(bg, Vector3.one, new Vector3(0.01f, 0.01f, 0.01f), 0.3f, "ExitCallBack", gameObject);
        Singleton<BaseConfigs>.GetInstance().isPause = false;
    }

    /// <summary>
    /// 关闭回调
    /// </summary>
    private void ExitCallBack()
    {
        if (Singleton<BaseConfigs>.GetInstance().isShowSuccess)
        {
            transform.parent.Find(BaseConfigs.UI_PANELNAME_ENDPANEL).GetComponent<EndPanelCtrl>().InitShowSuccess();
        }
        gameObject.SetActive(false);
    }

}
