/*
 * Runs the per-level gift popup that GameUICtrl opens. Each time the popup is enabled it pauses
 * the game, looks up the m_levelGive entry for the current level's mapped key, and fills the
 * title, icon, description and button labels from its reward_type and consume_type. Clicking get
 * either applies a free driver trial at once or puts the reward into BaseConfigs.videoCallback and
 * requests a rewarded video. Coin and shield rewards also raise the saved claim count that
 * GameUICtrl compares with gain_number. Rewards apply after short Invoke delays; then the
 * background shrinks and ExitCallBack unpauses the game and deactivates the panel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡赠送控制器
/// </summary>
public class LevelGivePanelCtrl : UIManage {
    GameObject player;
    GameObject bg;
    Text tex_title;
    Text tex_display;
    Text tex_times;
    Image ima_icon;
    Image ima_skill;
    Image ima_tuoWei;
    Button btn_get;
    Button btn_exit;

    /// <summary>
    /// Cached in OnEnable and reused by every handler, so they all read the same gift entry.
    /// </summary>
    int m_levelGive_key;

    private void Awake() {
        // Found once by tag; ChangePlayer and the shield reward call PlayerCtrl on it.
        player = GameObject.FindGameObjectWithTag("Player");
        bg=transform.Find("BG").gameObject;
        tex_title=bg.transform.Find("Tex_title").GetComponent<Text>();
        tex_display = bg.transform.Find("Tex_display").GetComponent<Text>();
        tex_times = bg.transform.Find("Tex_times").GetComponent<Text>();
        ima_icon = bg.transform.Find("Ima_icon").GetComponent<Image>();
        ima_skill = bg.transform.Find("Ima_skill").GetComponent<Image>();
        ima_tuoWei = bg.transform.Find("Ima_tuoWei").GetComponent<Image>();
        btn_get = bg.transform.Find("Btn_get").GetComponent<Button>();
        btn_exit = bg.transform.Find("Btn_exit").GetComponent<Button>();
        btn_get.onClick.AddListener(Btn_getClick);
        btn_exit.onClick.AddListener(Btn_exitClick);
    }

    private void OnEnable() {
        // Stops the shield countdown and other isPause-gated logic until ExitCallBack, the video
        // callback or the free path of Btn_getClick clears it.
        BaseConfigs.GetInstance().isPause = true;

        // The background grows from 0.01 to full size over 0.3 s.
        UIScaleToAnimation(bg, new Vector3(0.01f, 0.01f, 0.01f), Vector3.one, 0.3f, string.Empty, null);

        // m_levelGive is indexed here without a key check, so the panel depends on GameUICtrl
        // having found an entry before opening it.
        m_levelGive_key = BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel];

        // reward_type 1 is a driver trial whose data comes from m_roleShop by role_id, 2 shows
        // coins and 3 shields; any other value leaves the title and icon unchanged.
        switch (ReadXml.GetInstance().m_levelGive[m_levelGive_key].reward_type) {
            // Only one skill badge is shown: free shield is checked before magnet, so a role with
            // both shows the shield badge.
            case 1:
                //Karts 判断是否有技能
                if (ReadXml.GetInstance().m_roleShop[ReadXml.GetInstance().m_levelGive[m_levelGive_key].role_id].skill_freeShield == 1) {
                    ima_skill.gameObject.SetActive(true);
                    ima_skill.sprite = BaseConfigs.GetInstance().ResLoadSprite("Image/UI/Shield");
                } else if (ReadXml.GetInstance().m_roleShop[ReadXml.GetInstance().m_levelGive[m_levelGive_key].role_id].skill_magnet == 1) {
                    ima_skill.gameObject.SetActive(true);
                    ima_skill.sprite = BaseConfigs.GetInstance().ResLoadSprite("Image/UI/magnet");
                }
                //Driver 判断是否有脱威等级
                if (ReadXml.GetInstance().m_roleShop[ReadXml.GetInstance().m_levelGive[m_levelGive_key].role_id].tuoWei_spriteName != "-1") {
                    // A tuoWei_spriteName of "-1" means no badge; otherwise the sprite path is the
                    // name with 1 appended.
                    ima_tuoWei.gameObject.SetActive(true);
                    ima_tuoWei.sprite = BaseConfigs.GetInstance().ResLoadSprite("Image/TuoWei/" + ReadXml.GetInstance().m_roleShop[ReadXml.GetInstance().m_levelGive[m_levelGive_key].role_id].tuoWei_spriteName + "1");
                }

                // The role_id itself is the sprite name in the icon path.
                ima_icon.sprite = BaseConfigs.GetInstance().ResLoadSprite("Image/UI/ShopKarts/" + ReadXml.GetInstance().m_levelGive[m_levelGive_key].role_id);
                tex_title.text = "Driver Trial\n" + ReadXml.GetInstance().m_roleShop[ReadXml.GetInstance().m_levelGive[m_levelGive_key].role_id].name;
                break;
            case 2:
                tex_title.text = "Player Gifts";
                ima_icon.sprite = BaseConfigs.GetInstance().ResLoadSprite("Image/UI/1000coin");
                break;
            case 3:
                tex_title.text = "Player Gifts";
                ima_icon.sprite = BaseConfigs.GetInstance().ResLoadSprite("Image/UI/Shield");
                break;
        }

        tex_display.text = ReadXml.GetInstance().m_levelGive[m_levelGive_key].display;

        //判断是否免费
        if (ReadXml.GetInstance().m_levelGive[m_levelGive_key].consume_type == 1) {
            // consume_type 1 is the free case with the Tex_use label. Any other value needs an ad:
            // driver trials show a Use label with the ads-use icon, while coins and shields show
            // the plain ad icon.
            btn_get.transform.Find("Tex_use").gameObject.SetActive(true);
        } else {
            //客户端Karts赠送只能广告
            if (ReadXml.GetInstance().m_levelGive[m_levelGive_key].reward_type == 1) {
                btn_get.transform.Find("Tex_receive").GetComponent<Text>().text= "Use";
                btn_get.transform.Find("Ima_adsUse").gameObject.SetActive(true);
            } else {
                btn_get.transform.Find("Ima_ads").gameObject.SetActive(true);
            }
            btn_get.transform.Find("Tex_receive").gameObject.SetActive(true);
        }

        //次数显示
        if (ReadXml.GetInstance().m_levelGive[m_levelGive_key].gain_number == 1) {
            // The times label appears only when gain_number is exactly 1.
            tex_times.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 获取按钮点击事件
    /// </summary>
    private void Btn_getClick() {
        AudioManage.GetInstance().PlaySound( AudioManage.SOUND_CLICKBTN, string.Empty);

        // Only the free driver trial applies at once. Every other path stores its reward in
        // videoCallback and requests a video, so that reward is granted only if the callback is
        // invoked.
        switch (ReadXml.GetInstance().m_levelGive[m_levelGive_key].reward_type) {
            case 1:
                //Karts
                if (ReadXml.GetInstance().m_levelGive[m_levelGive_key].consume_type == 1) {
                    //免费
                    BaseConfigs.GetInstance().awakeRoleid = ReadXml.GetInstance().m_levelGive[m_levelGive_key].role_id;
                    LoadSaveXML.GetInstance().PlayerConfigsXml(LoadSaveXML.OperationXMLType.SAVE);

                    // After 0.05 s, ChangePlayer reinitialises the player; the background shrink
                    // starts at once and ends in ExitCallBack. Driver trials never raise the saved
                    // claim count. Only this free path unpauses at once; the ad paths stay paused
                    // until the video callback or ExitCallBack.
                    Invoke("ChangePlayer", 0.05f);

                    UIScaleToAnimation(bg, Vector3.one, new Vector3(0.01f, 0.01f, 0.01f), 0.3f, "ExitCallBack", gameObject);
                    BaseConfigs.GetInstance().isPause = false;
                } else {
                    //广告
                    BaseConfigs.GetInstance().videoCallback = () => {
                        BaseConfigs.GetInstance().awakeRoleid = ReadXml.GetInstance().m_levelGive[m_levelGive_key].role_id;
                        LoadSaveXML.GetInstance().PlayerConfigsXml(LoadSaveXML.OperationXMLType.SAVE);

                        Invoke("ChangePlayer", 0.05f);

                        UIScaleToAnimation(bg, Vector3.one, new Vector3(0.01f, 0.01f, 0.01f), 0.3f, "ExitCallBack", gameObject);
                    };
                    SdksManager.instance.ShowVideo(string.Empty);

                    if (BaseConfigs.GetInstance().adsLoadPanel != null) {
                        BaseConfigs.GetInstance().adsLoadPanel.SetActive(true);
                        BaseConfigs.GetInstance().isPause = true;
                        BaseConfigs.GetInstance().isCanReturnExit = false;
                    }
                }
                break;
            case 2:
                //金币
                BaseConfigs.GetInstance().videoCallback = () => {
                    // Adds the entry's coins_number to item 2003's count, then raises the claim
                    // count times by one, saving each at once; InvokeShowGet then shows the reward
                    // and closes the panel.
                    LoadSaveXML.GetInstance().GetItemsPropData(BaseConfigs.PROP_COINS).number += ReadXml.GetInstance().m_levelGive[m_levelGive_key].coins_number;
                    LoadSaveXML.GetInstance().ItemsPropDataXml(LoadSaveXML.OperationXMLType.SAVE);

                    LoadSaveXML.GetInstance().GetLevelGiveData(m_levelGive_key).times++;
                    LoadSaveXML.GetInstance().LevelGiveDataXml(LoadSaveXML.OperationXMLType.SAVE);

                    Invoke("InvokeShowGet", 0.05f);
                };
                SdksManager.instance.ShowVideo(string.Empty);

                if (BaseConfigs.GetInstance().adsLoadPanel != null) {
                    BaseConfigs.GetInstance().adsLoadPanel.SetActive(true);
                    BaseConfigs.GetInstance().isPause = true;
                    BaseConfigs.GetInstance().isCanReturnExit = false;
                }

                break;
            case 3:
                //护盾
                BaseConfigs.GetInstance().videoCallback = () => {
                    // Adds shield_number to item 2002, the count UseHuDun spends, then records the
                    // claim as in the coin case.
                    LoadSaveXML.GetInstance().GetItemsPropData(BaseConfigs.PROP_SHIELD).number += ReadXml.GetInstance().m_levelGive[m_levelGive_key].shield_number;
                    LoadSaveXML.GetInstance().ItemsPropDataXml(LoadSaveXML.OperationXMLType.SAVE);

                    LoadSaveXML.GetInstance().GetLevelGiveData(m_levelGive_key).times++;
                    LoadSaveXML.GetInstance().LevelGiveDataXml(LoadSaveXML.OperationXMLType.SAVE);

                    Invoke("InvokeShowGet", 0.05f);
                };
                SdksManager.instance.ShowVideo(string.Empty);

                if (BaseConfigs.GetInstance().adsLoadPanel != null) {
                    BaseConfigs.GetInstance().adsLoadPanel.SetActive(true);
                    BaseConfigs.GetInstance().isPause = true;
                    BaseConfigs.GetInstance().isCanReturnExit = false;
                }

                break;
        }
    }

    /// <summary>
    /// 显示获得面板
    /// </summary>
    private void InvokeShowGet() {
        // GetPanel is a sibling under the same parent.
        transform.parent.Find(BaseConfigs.UI_PANELNAME_GET).gameObject.SetActive(true);
        switch (ReadXml.GetInstance().m_levelGive[m_levelGive_key].reward_type) {

            case 2:
                // The amount shown is fixed text, 1000 for entry id 5 and 2000 for any other coin
                // entry, not coins_number.
                if (ReadXml.GetInstance().m_levelGive[m_levelGive_key].id == 5) {
                    transform.parent.Find(BaseConfigs.UI_PANELNAME_GET).GetComponent<GetPanelCtrl>().InitState("Image/UI/1000coin", "1000", string.Empty);
                } else {
                    transform.parent.Find(BaseConfigs.UI_PANELNAME_GET).GetComponent<GetPanelCtrl>().InitState("Image/UI/1000coin", "2000", string.Empty);
                }
                break;
            case 3:
                transform.parent.Find(BaseConfigs.UI_PANELNAME_GET).GetComponent<GetPanelCtrl>().InitState("Image/UI/Shield", "3", string.Empty);
                // The shield reward also calls UseHuDun on the player's PlayerCtrl.
                player.GetComponent<PlayerCtrl>().UseHuDun();
                break;
        }

        //特殊处理 Karts or Driver 客户脱离游戏不算免费
        //1010-->Driver:4M Karts:2M 免费
        //1015-->Driver:8M Karts:5M 免费
        //1016-->Driver:Vegas Karts:Pokemon 免费
        //1017-->Driver:Mean Duck Karts:Milk man 免费
        //1013-->Driver:Foodie Karts:Board member 免费
        switch (ReadXml.GetInstance().m_levelGive[m_levelGive_key].id) {
            // Only the listed entry ids send an analytics event after a reward; other ids send
            // none.
            case 15:
                SdksManager.instance.UpdateUMengEvent(BaseConfigs.YM_LevelGive_Coins_5);
                break;
            case 18:
                SdksManager.instance.UpdateUMengEvent(BaseConfigs.YM_LevelGive_Shiled_12);
                break;
            case 33:
                SdksManager.instance.UpdateUMengEvent(BaseConfigs.YM_LevelGive_Shiled_16);
                break;
            case 30:
                SdksManager.instance.UpdateUMengEvent(BaseConfigs.YM_LevelGive_Coins_18);
                break;
            case 23:
                SdksManager.instance.UpdateUMengEvent(BaseConfigs.YM_LevelGive_Shiled_10);
                break;
        }

        // The shrink ends in ExitCallBack, which unpauses the game and hides the panel.
        UIScaleToAnimation(bg, Vector3.one, new Vector3(0.01f, 0.01f, 0.01f), 0.3f, "ExitCallBack", gameObject);
    }

    /// <summary>
    /// 改变角色
    /// </summary>
    private void ChangePlayer() {
        //特殊处理 Karts or Driver 免费的统计
        //1008-->Driver:1M Karts:1M 免费
        //1009-->Driver:cruiser Karts:driven 免费
        //1011-->Driver:2M Karts:3M 免费
        //1012-->Driver:6M Karts:6M 免费
        //1014-->Driver:7M Karts:7M 免费
        //1019-->Driver:PvP-wiefly Karts:PvP-GoGo 免费
        switch (ReadXml.GetInstance().m_levelGive[m_levelGive_key].id) {
            // Only the listed entry ids send an event; the player is reinitialised for every
            // entry.
            case 7://Driver:cruiser:client
                SdksManager.instance.UpdateUMengEvent(BaseConfigs.YM_LevelGive_Role_4);
                break;
            case 2://Karts:1M:client
                SdksManager.instance.UpdateUMengEvent(BaseConfigs.YM_LevelGive_Role_2);
                break;
            case 12://Karts:7M:client
                SdksManager.instance.UpdateUMengEvent(BaseConfigs.YM_LevelGive_Role_11);
                break;
            case 10://Driver:2M:client
                SdksManager.instance.UpdateUMengEvent(BaseConfigs.YM_LevelGive_Role_6);
                break;
            case 20://Driver:Karts:6M:client
                SdksManager.instance.UpdateUMengEvent(BaseConfigs.YM_LevelGive_Role_8);
                break;
            case 26://PvP-wiefly:client  PvP-Gogo:client
                SdksManager.instance.UpdateUMengEvent(BaseConfigs.YM_LevelGive_Role_20);
                break;
        }

        // Runs only after Btn_getClick has assigned awakeRoleid, because of the Invoke delay.
        player.GetComponent<PlayerCtrl>().InitSomeConfig();
    }

    /// <summary>
    /// 退出按钮点击事件
    /// </summary>
    private void Btn_exitClick() {
        AudioManage.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN, string.Empty);

        // Closing grants nothing and leaves the claim count as it was, so the gift can show again
        // on the next load of this level.
        UIScaleToAnimation(bg, Vector3.one, new Vector3(0.01f, 0.01f, 0.01f), 0.3f, "ExitCallBack", gameObject);
    }

    /// <summary>
    /// 退出回调
    /// </summary>
    private void ExitCallBack() {
        // Clears the pause that OnEnable set before the panel disappears.
        BaseConfigs.GetInstance().isPause = false;
        gameObject.SetActive(false);
    }
}
