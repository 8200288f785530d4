/*
 * Builds the shop panel's two scrolling lists and keeps their buttons in step with saved progress.
 * Awake fills a kart list from ReadXml.m_roleShop and a power-up list from m_powerUpsShop, using
 * the same item prefab for both. Each item's shop key is stored in a GameObject name, and later
 * code parses it back from there. Each OnEnable picks which list slides in and restyles every
 * button from LoadSaveXML, so Awake's loading must run first. Kart clicks either select an owned
 * kart or unlock one with item 2003's count or per-kart chips. Power-up clicks pay through a video
 * callback, an in-app purchase callback or item 2003's count, then save, refresh the main UI and
 * open GetPanel or TipPanel.
 */
using Facebook.Unity.Example;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
/*
 * 功能：商城界面控制↓
 */
#region
    //--------                                   -------------
    //--------【↓该脚本继承于UI管理的公共脚本↓】-----------
    //--------【    UIManage里有所有的UI管理方法    】-------
    //--------                                   -------------
#endregion
public class ShopPanelCtrl : UIManage
{
    /// <summary>
    /// 界面背景图
    /// </summary>
    private GameObject bg;
    /// <summary>
    /// 赛车滚动
    /// </summary>
    private GameObject roleScroll;
    /// <summary>
    /// 赛车滚动按钮
    /// </summary>
    private Button btn_role;
    /// <summary>
    ///道具滚动
    /// </summary>
    private GameObject powerUpsScroll;
    /// <summary>
    /// 道具滚动按钮
    /// </summary>
    private Button btn_power;
    /// <summary>
    /// 赛车Content
    /// </summary>
    private GameObject rolePool;
    /// <summary>
    /// 商品Content
    /// </summary>
    private GameObject powerUpsPool;
    /// <summary>
    /// 当前赛车使用状态按钮
    /// </summary>
    private Button usingBtn;
    /// <summary>
    /// 赛车购买按钮列表
    /// </summary>
    private List<Button> roleBuyBtnList = new List<Button>();
    /// <summary>
    /// 商品购买按钮列表
    /// </summary>
    private List<GameObject> powerUpsBuyBtnList = new List<GameObject>();
    /// <summary>
    /// 赛车数量长度
    /// </summary>
    private int roleIndex;
    /// <summary>
    /// 商品数量长度
    /// </summary>
    private int powerUpsIndex;
    /// <summary>
    /// 观看视频购买按钮
    /// </summary>
    private Button buyButton;
    /// <summary>
    /// 观看视频购买键值
    /// </summary>
    private int key = -1;
    void Awake()
    {
        // Every lookup below uses a fixed child path under this panel. A renamed child makes Find
        // return null, and the GetComponent or gameObject access on it then throws here.
        bg = transform.Find("BG").gameObject;
        btn_role = bg.transform.Find("Btn_role").GetComponent<Button>();
        btn_power = bg.transform.Find("Btn_power").GetComponent<Button>();
        btn_role.onClick.AddListener(Btn_roleClick);
        btn_power.onClick.AddListener(Btn_powerClick);
        roleScroll = bg.transform.Find("RoleScroll").gameObject;
        rolePool = roleScroll.transform.Find("Viewport/Content").gameObject;
        powerUpsScroll = bg.transform.Find("PowerUpsScroll").gameObject;
        powerUpsPool = powerUpsScroll.transform.Find("Viewport/Content").gameObject;
        // Both lists are built only once per panel instance. The refresh passes in OnEnable read
        // roleBuyBtnList and powerUpsBuyBtnList, which these two calls fill; Unity runs Awake
        // before the first OnEnable.
        LoadRoleShop();
        LoadPowerUpsShop();
    }
    void OnEnable()
    {
        // The shared BaseConfigs flag decides which tab opens each time the panel is shown. The
        // other tab is slid out and deactivated by the click handler's callback.
        if(Singleton<BaseConfigs>.GetInstance().isShowRoleShop)
        {
            Btn_roleClick();
        }
        else
        {
            Btn_powerClick();
        }
        // Opens by growing the background from 1% to full height over 0.2 seconds. The button
        // refreshes then run so every state matches the saved data at the moment of showing.
        UIScaleToAnimation(bg, new Vector3(1f, 0.01f, 1f), new Vector3(1f, 1f, 1f), 0.2f, string.Empty);
        EnableUpdateRoleBtn();
        EnableUpdateUpsPropBtn();
    }
    /// <summary>
    /// 赛车按钮点击
    /// </summary>
    void Btn_roleClick()
    {
        // Shows the kart list and hides the power-up list with two 0.2 second slides.
        // Btn_powerClick is the exact mirror of this method.
        MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN);
        roleScroll.SetActive(true);
        // Both tabs are locked at the start of the slide. Only the power tab is re-enabled, and
        // only in the completion callback below, so the kart tab stays non-interactable while it
        // is the open one and repeated clicks cannot restart the slide.
        btn_role.interactable = false;
        btn_power.interactable = false;
        // The start x puts the list just past the left edge: minus half the screen width minus
        // half the list width. With a 1080 wide screen and an 800 wide list, it moves from -940 to
        // 0.
        UIMoveTo(roleScroll, new Vector3(-(Screen.width * 0.5f + roleScroll.GetComponent<RectTransform>().rect.width * 0.5f), 0, 0), Vector3.zero, 0.2f, null);
        // The power-up list leaves to the right by the same kind of offset. It is deactivated only
        // after the move completes, so it stays visible while sliding.
        UIMoveTo(powerUpsScroll, new Vector3(0, 0, 0), new Vector3(Screen.width * 0.5f + powerUpsScroll.GetComponent<RectTransform>().rect.width * 0.5f, 0, 0), 0.2f, delegate 
        {
            powerUpsScroll.SetActive(false);
            btn_power.interactable = true;
        });
        // The open tab gets the NotClick sprite and the other gets CanClick. SetNativeSize then
        // resizes each tab to its new sprite's pixel size.
        btn_role.GetComponent<Image>().sprite = ChangeBtnSprite("btn_biaoqianNotClick");
        btn_power.GetComponent<Image>().sprite = ChangeBtnSprite("btn_biaoqianCanClick");
        btn_role.GetComponent<Image>().SetNativeSize();
        btn_power.GetComponent<Image>().SetNativeSize();
    }
    /// <summary>
    /// 商品按钮点击
    /// </summary>
    void Btn_powerClick()
    {
        // Same steps as Btn_roleClick with the roles swapped: the power-up list enters from the
        // right, and the kart list leaves to the left before it is deactivated and its tab
        // unlocked.
        MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN);
        powerUpsScroll.SetActive(true);
        btn_role.interactable = false;
        btn_power.interactable = false;
        UIMoveTo(powerUpsScroll, new Vector3(Screen.width * 0.5f + powerUpsScroll.GetComponent<RectTransform>().rect.width * 0.5f, 0, 0), new Vector3(0, 0, 0), 0.2f, null);
        // The expression equals -(Screen.width * 0.5 + width * 0.5), the same off-screen left
        // offset that Btn_roleClick uses as its start.
        UIMoveTo(roleScroll, new Vector3(0, 0, 0), new Vector3(-Screen.width * 0.5f + (-roleScroll.GetComponent<RectTransform>().rect.width) * 0.5f, 0, 0), 0.2f, delegate 
        {
            roleScroll.SetActive(false);
            btn_role.interactable = true;
        });
        btn_role.GetComponent<Image>().sprite = ChangeBtnSprite("btn_biaoqianCanClick");
        btn_power.GetComponent<Image>().sprite = ChangeBtnSprite("btn_biaoqianNotClick");
        btn_role.GetComponent<Image>().SetNativeSize();
        btn_power.GetComponent<Image>().SetNativeSize();
    }
    /// <summary>
    /// 加载赛车数据
    /// </summary>
    void LoadRoleShop()
    {
        // Items follow the key enumeration order of m_roleShop. roleIndex counts items from 1 for
        // ShowDividingLine, so the first kart gets index 1.
        foreach(int roleKey in Singleton<ReadXml>.GetInstance().m_roleShop.Keys)
        {
            roleIndex++;
            // The click lambda below captures this local copy of the loop key.
            int key = roleKey;
            GameObject go = Instantiate(Resources.Load("Prefab/UI/RoleShopItem")) as GameObject;
            // SetParent keeps world position by default, which can change the local scale under
            // the scroll content. The next line resets the scale to one.
            go.transform.SetParent(rolePool.transform);
            go.transform.localScale = Vector3.one;
            go.transform.Find("Text_name").GetComponent<Text>().text = Singleton<ReadXml>.GetInstance().m_roleShop[key].name;
            // skill_display is split on ';' into lines. For example, "Speed+;Boost" shows as
            // "Speed+\nBoost". A single part of "-1" leaves the text blank, and an empty string
            // also leaves it blank.
            string texDiss = Singleton<ReadXml>.GetInstance().m_roleShop[key].skill_display;
            go.transform.Find("Text_display").GetComponent<Text>().text = string.Empty;
            if(texDiss != string.Empty)
            {
                string[] texDissArray = texDiss.Split(';');
                // With two or more parts, every part is appended, including any "-1". The "-1"
                // check only applies when it is the whole text.
                if(texDissArray.Length > 1)
                {
                    for(int i = 0; i < texDissArray.Length; i++)
                    {
                        if(i == 0)
                        {
                            go.transform.Find("Text_display").GetComponent<Text>().text += texDissArray[i].ToString();
                        }
                        else
                        {
                            go.transform.Find("Text_display").GetComponent<Text>().text += "\n" + texDissArray[i].ToString();
                        }
                    }
                }
                else
                {
                    if(texDissArray[0] != "-1")
                    {
                        go.transform.Find("Text_display").GetComponent<Text>().text = texDissArray[0].ToString();
                    }
                }
            }
            // The icon path uses the record's id field rather than the dictionary key.
            go.transform.Find("RoleIcon").GetComponent<Image>().sprite = Resources.Load("Image/UI/ShopKarts/" + Singleton<ReadXml>.GetInstance().m_roleShop[key].id.ToString(), typeof(Sprite)) as Sprite;
            go.transform.Find("RoleIcon").GetComponent<Image>().SetNativeSize();
            // Renaming the buy button to its key is what ties it to its data. EnableUpdateRoleBtn
            // and the click lambda both parse the key back with int.Parse, so the name must stay
            // numeric and must not match another direct child of the item.
            go.transform.Find("Btn_jinBiBuy").name = key.ToString();
            // At click time the lambda finds the button again by its key name and parses that
            // name, so the handler receives the button and the same key.
            go.transform.Find(key.ToString()).GetComponent<Button>().onClick.AddListener(() => Btn_buyClick(go.transform.Find(key.ToString()).GetComponent<Button>(), int.Parse(go.transform.Find(key.ToString()).name)));
            roleBuyBtnList.Add(go.transform.Find(key.ToString()).GetComponent<Button>());
            // Passes the running 1-based count so that every other kart shows its dividing lines.
            ShowDividingLine(roleIndex, go);
        }
    }
    /// <summary>
    /// 更新赛车数据
    /// </summary>
    void EnableUpdateRoleBtn()
    {
        // Recomputes each kart button from the saved state. Unlock type -1 is always usable. Type
        // 1 must be bought with item 2003's count once its unlock level is passed. Type 2 is
        // unlocked by chips. A button with any other unlock_type keeps its previous look.
        for(int i = 0; i < roleBuyBtnList.Count; i++)
        {
            switch(Singleton<ReadXml>.GetInstance().m_roleShop[int.Parse(roleBuyBtnList[i].name)].unlock_type)
            {
                case -1:
                    // The kart saved as playerConfigsData.role gets a blue, non-interactable
                    // "Using" button and becomes usingBtn. Btn_buyClick and BuyChange later
                    // restyle usingBtn back to "Use".
                    if(Singleton<LoadSaveXML>.GetInstance().playerConfigsData.role == int.Parse(roleBuyBtnList[i].name))
                    {
                        RoleBuyBtnShowText_notBuyDis(roleBuyBtnList[i], "Using", false, false, ChangeBtnSprite("btn_all_blue_medium"));
                        usingBtn = roleBuyBtnList[i];
                    }
                    else
                    {
                        RoleBuyBtnShowText_notBuyDis(roleBuyBtnList[i], "Use", false, true, ChangeBtnSprite("btn_all_green_medium"));
                    }
                    break;
                case 1:
                    // Owned type 1 karts follow the same Using/Use rule as type -1. Unowned ones
                    // depend on whether their unlock level has been passed.
                    if(Singleton<LoadSaveXML>.GetInstance().GetRoleIsHaveData(int.Parse(roleBuyBtnList[i].name)).isHave == 1)
                    {
                        if(Singleton<LoadSaveXML>.GetInstance().playerConfigsData.role == int.Parse(roleBuyBtnList[i].name))
                        {
                            RoleBuyBtnShowText_notBuyDis(roleBuyBtnList[i], "Using", false, false, ChangeBtnSprite("btn_all_blue_medium"));
                            usingBtn = roleBuyBtnList[i];
                        }
                        else
                        {
                            RoleBuyBtnShowText_notBuyDis(roleBuyBtnList[i], "Use", false, true, ChangeBtnSprite("btn_all_green_medium"));
                        }
                    }
                    else
                    {
                        // Passed level: a green, clickable button showing unlock_consume as a
                        // number with the Icon visible, for example "500". Otherwise: a grey,
                        // disabled button with unlock_display in grey text.
                        if(Singleton<LoadSaveXML>.GetInstance().GetLevelStarData(Singleton<ReadXml>.GetInstance().m_roleShop[int.Parse(roleBuyBtnList[i].name)].unlock_level).isPass == 1)
                        {
                            RoleBuyBtnShowText_num(roleBuyBtnList[i], Singleton<ReadXml>.GetInstance().m_roleShop[int.Parse(roleBuyBtnList[i].name)].unlock_consume.ToString(), true, ChangeBtnSprite("btn_all_green_medium"));
                        }
                        else
                        {
                            RoleBuyBtnShowText_notBuyDis(roleBuyBtnList[i], Singleton<ReadXml>.GetInstance().m_roleShop[int.Parse(roleBuyBtnList[i].name)].unlock_display, true, false, ChangeBtnSprite("btn_all_hui_medium"));
                        }
                    }
                    break;
                case 2:
                    if(Singleton<LoadSaveXML>.GetInstance().GetRoleIsHaveData(int.Parse(roleBuyBtnList[i].name)).isHave == 1)
                    {
                        if(Singleton<LoadSaveXML>.GetInstance().playerConfigsData.role == int.Parse(roleBuyBtnList[i].name))
                        {
                            RoleBuyBtnShowText_notBuyDis(roleBuyBtnList[i], "Using", false, false, ChangeBtnSprite("btn_all_blue_medium"));
                            usingBtn = roleBuyBtnList[i];
                        }
                        else
                        {
                            RoleBuyBtnShowText_notBuyDis(roleBuyBtnList[i], "Use", false, true, ChangeBtnSprite("btn_all_green_medium"));
                        }
                    }
                    else
                    {
                        // Shows "unlock_display(chips/consume)". For example, 7 chips with a
                        // consume of 10 gives "(7/10)", grey and disabled. At 10 or more chips it
                        // turns green and clickable.
                        if(Singleton<LoadSaveXML>.GetInstance().GetRoleIsHaveData(int.Parse(roleBuyBtnList[i].name)).chips >= Singleton<ReadXml>.GetInstance().m_roleShop[int.Parse(roleBuyBtnList[i].name)].unlock_consume)
                        {
                            RoleBuyBtnShowText_notBuyDis(roleBuyBtnList[i], Singleton<ReadXml>.GetInstance().m_roleShop[int.Parse(roleBuyBtnList[i].name)].unlock_display + "(" + Singleton<LoadSaveXML>.GetInstance().GetRoleIsHaveData(int.Parse(roleBuyBtnList[i].name)).chips + "/" + Singleton<ReadXml>.GetInstance().m_roleShop[int.Parse(roleBuyBtnList[i].name)].unlock_consume + ")", false, true, ChangeBtnSprite("btn_all_green_medium"));
                        }
                        else
                        {
                            RoleBuyBtnShowText_notBuyDis(roleBuyBtnList[i], Singleton<ReadXml>.GetInstance().m_roleShop[int.Parse(roleBuyBtnList[i].name)].unlock_display + "(" + Singleton<LoadSaveXML>.GetInstance().GetRoleIsHaveData(int.Parse(roleBuyBtnList[i].name)).chips + "/" + Singleton<ReadXml>.GetInstance().m_roleShop[int.Parse(roleBuyBtnList[i].name)].unlock_consume + ")", true, false, ChangeBtnSprite("btn_all_hui_medium"));
                        }
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// 赛车按钮显示禁用文本
    /// </summary>
    /// <param name="_rBtn">Button</param>
    /// <param name="_texStr">文本内容</param>
    /// <param name="_isTextColorHui">文本颜色是否为灰</param>
    /// <param name="_isCanClick">是否可以点击</param>
    /// <param name="_rBtnSprite">按钮图片</param>
    void RoleBuyBtnShowText_notBuyDis(Button _rBtn, string _texStr, bool _isTextColorHui, bool _isCanClick, Sprite _rBtnSprite)
    {
        // Text mode: Text_notBuyDis is shown, and Text_num and Icon are hidden. No icon sprite is
        // passed, so the prefab's icon stays.
        RoleBuyBtnChange(_rBtn, true, _texStr, _isTextColorHui, false, string.Empty, false, null, _isCanClick, _rBtnSprite);
    }
    /// <summary>
    /// 赛车按钮显示数量文本
    /// </summary>
    /// <param name="_rBtn">Button</param>
    /// <param name="_texStr">文本内容</param>
    /// <param name="_isCanClick">是否可以点击</param>
    /// <param name="_rBtnSprite">按钮图片</param>
    void RoleBuyBtnShowText_num(Button _rBtn, string _texStr, bool _isCanClick, Sprite _rBtnSprite)
    {
        // Number mode: Text_notBuyDis is hidden, Text_num and Icon are shown, and the text colour
        // flag is forced to white.
        RoleBuyBtnChange(_rBtn, false, string.Empty, false, true, _texStr, true, null, _isCanClick, _rBtnSprite);
    }
    /// <summary>
    /// 赛车按钮状态改变
    /// </summary>
    /// <param name="_rBtn">Button</param>
    /// <param name="_isShowText_notBuyDis">是否显示文本</param>
    /// <param name="_tex_notButDisStr">文本显示内容</param>
    /// <param name="_tex_notButDisColorHui">文本是否为灰色</param>
    /// <param name="_isShowText_num">是否显示数量文本</param>
    /// <param name="_tex_numStr">文本数量</param>
    /// <param name="_isShowIcon">是否显示Icon</param>
    /// <param name="_iconSprite">Icon</param>
    /// <param name="_rBtnInteractable">按钮是否可以点击</param>
    /// <param name="_rBtnSprite">按钮状态</param>
    void RoleBuyBtnChange(Button _rBtn, bool _isShowText_notBuyDis, string _tex_notButDisStr, bool _tex_notButDisColorHui, bool _isShowText_num, string _tex_numStr, bool _isShowIcon, Sprite _iconSprite, bool _rBtnInteractable, Sprite _rBtnSprite = null)
    {
        // Every call sets all parts of the button (interactable, both texts, icon visibility,
        // sprites), so the result does not depend on the button's previous state.
        _rBtn.interactable = _rBtnInteractable;
        _rBtn.transform.Find("Text_notBuyDis").gameObject.SetActive(_isShowText_notBuyDis);
        // Clearing the text first is required because the multi-part branch below appends with +=.
        // Without it, each refresh would add the lines again to the old text.
        _rBtn.transform.Find("Text_notBuyDis").GetComponent<Text>().text = string.Empty;
        // Grey text is dark (0.2) with its Outline off. Otherwise the text is white with the
        // Outline on.
        if(_tex_notButDisColorHui)
        {
            _rBtn.transform.Find("Text_notBuyDis").GetComponent<Text>().color = new Color(0.2f, 0.2f, 0.2f, 1);
            _rBtn.transform.Find("Text_notBuyDis").GetComponent<Outline>().enabled = false;
        }
        else
        {
            _rBtn.transform.Find("Text_notBuyDis").GetComponent<Text>().color = new Color(1f, 1f, 1f, 1);
            _rBtn.transform.Find("Text_notBuyDis").GetComponent<Outline>().enabled = true;
        }
        // An empty string leaves the text cleared, as in number mode. Text split on ';' into
        // several parts becomes one line per part at font size 40. A single part is shown at size
        // 65.
        if(_tex_notButDisStr != string.Empty)
        {
            string [] _tex_notButDisArray = _tex_notButDisStr.Split(';');
            if(_tex_notButDisArray.Length > 1)
            {
                _rBtn.transform.Find("Text_notBuyDis").GetComponent<Text>().fontSize = 40;
                for(int i = 0; i < _tex_notButDisArray.Length; i++)
                {
                    if(i == 0)
                    {
                        _rBtn.transform.Find("Text_notBuyDis").GetComponent<Text>().text += _tex_notButDisArray[i].ToString();
                    }
                    else
                    {
                        _rBtn.transform.Find("Text_notBuyDis").GetComponent<Text>().text += "\n" + _tex_notButDisArray[i].ToString();
                    }
                }
            }
            else
            {
                _rBtn.transform.Find("Text_notBuyDis").GetComponent<Text>().text = _tex_notButDisArray[0].ToString();
                _rBtn.transform.Find("Text_notBuyDis").GetComponent<Text>().fontSize = 65;
            }
        }
        _rBtn.transform.Find("Text_num").gameObject.SetActive(_isShowText_num);
        // Text_num's text and font size are set even when it is hidden.
        _rBtn.transform.Find("Text_num").GetComponent<Text>().text = _tex_numStr;
        _rBtn.transform.Find("Text_num").GetComponent<Text>().fontSize = 65;
        _rBtn.transform.Find("Icon").gameObject.SetActive(_isShowIcon);
        // A null icon keeps the current Icon sprite. Both wrapper methods pass null, so the icon
        // always comes from the prefab.
        if(_iconSprite != null)
        {
            _rBtn.transform.Find("Icon").GetComponent<Image>().sprite = _iconSprite;
        }
        // A null sprite, including a failed load from ChangeBtnSprite, keeps the button's current
        // sprite.
        if(_rBtnSprite != null)
        {
            _rBtn.GetComponent<Image>().sprite = _rBtnSprite;
        }
    }
    /// <summary>
    ///TabButton按钮状态
    /// </summary>
    /// <param name="_path">路径</param>
    /// <returns></returns>
    Sprite ChangeBtnSprite(string _path)
    {
        // Loads from Resources/Image/UI/. Resources.Load returns null when nothing matches, and
        // the cast then yields null.
        return Resources.Load("Image/UI/" + _path, typeof(Sprite)) as Sprite;
    }
    /// <summary>
    /// 赛车商品购买按钮点击
    /// </summary>
    /// <param name="_btnBuy">Button</param>
    /// <param name="_key">Key</param>
    void Btn_buyClick(Button _btnBuy, int _key)
    {
        // Owned karts are only selected. Unowned karts are unlocked according to unlock_type, and
        // any other type does nothing.
        MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN);
        if (Singleton<LoadSaveXML>.GetInstance().GetRoleIsHaveData(_key).isHave == 1)
        {
            // Only PlayerConfigs is saved here, because owning and paying have not changed.
            Singleton<LoadSaveXML>.GetInstance().playerConfigsData.role = _key;
            // The old kart is restyled before the new one. The Using button is non-interactable,
            // so _btnBuy is never usingBtn at this point.
            RoleBuyBtnShowText_notBuyDis(usingBtn, "Use", false, true, ChangeBtnSprite("btn_all_green_medium"));
            RoleBuyBtnShowText_notBuyDis(_btnBuy, "Using", false, false, ChangeBtnSprite("btn_all_blue_medium"));
            usingBtn = _btnBuy;
            Singleton<LoadSaveXML>.GetInstance().PlayerConfigsXml(LoadSaveXML.OperationXMLType.SAVE);
        }
        else
        {
            switch (Singleton<ReadXml>.GetInstance().m_roleShop[_key].unlock_type)
            {
                case 1:
                    // Type 1 pays from item 2003's count, which is the same count ChangeMoneyDis
                    // is refreshed after. For example, a balance of 800 and a consume of 500
                    // leaves 300.
                    if (Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(BaseConfigs.PROP_COINS).number >= Singleton<ReadXml>.GetInstance().m_roleShop[_key].unlock_consume)
                    {
                        Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(BaseConfigs.PROP_COINS).number -= Singleton<ReadXml>.GetInstance().m_roleShop[_key].unlock_consume;
                        BuyChange(_key, _btnBuy);
                        Singleton<BaseConfigs>.GetInstance().mainUI_gameObject.GetComponent<MainUICtrl>().ChangeMoneyDis();

                    }
                    else
                    {
                        // On a shortfall, the shop switches to the power-up tab and opens the main
                        // UI's TipPanel, initialised with 2003.
                        Btn_powerClick();
                        Singleton<BaseConfigs>.GetInstance().mainUI_gameObject.GetComponent<MainUICtrl>().GetPanel(BaseConfigs.UI_PANELNAME_TIP).gameObject.SetActive(true);
                        Singleton<BaseConfigs>.GetInstance().mainUI_gameObject.GetComponent<MainUICtrl>().GetPanel(BaseConfigs.UI_PANELNAME_TIP).GetComponent<TipPanelCtrl>().InitState(BaseConfigs.PROP_COINS);
                    }
                    break;
                case 2:
                    // Type 2 spends the kart's own chips. For example, 12 chips with a consume of
                    // 10 leaves 2. Item 2003's count is untouched, so the money display is not
                    // refreshed.
                    if (Singleton<LoadSaveXML>.GetInstance().GetRoleIsHaveData(_key).chips >= Singleton<ReadXml>.GetInstance().m_roleShop[_key].unlock_consume)
                    {
                        Singleton<LoadSaveXML>.GetInstance().GetRoleIsHaveData(_key).chips -= Singleton<ReadXml>.GetInstance().m_roleShop[_key].unlock_consume;
                        BuyChange(_key, _btnBuy);
                    }
                    else
                    {
                        // A chip shortfall takes the same route as a coin shortfall: power-up tab,
                        // then TipPanel with 2003.
                        Btn_powerClick();
                        Singleton<BaseConfigs>.GetInstance().mainUI_gameObject.GetComponent<MainUICtrl>().GetPanel(BaseConfigs.UI_PANELNAME_TIP).gameObject.SetActive(true);
                        Singleton<BaseConfigs>.GetInstance().mainUI_gameObject.GetComponent<MainUICtrl>().GetPanel(BaseConfigs.UI_PANELNAME_TIP).GetComponent<TipPanelCtrl>().InitState(BaseConfigs.PROP_COINS);
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// 赛车购买后状态
    /// </summary>
    /// <param name="_key">Key</param>
    /// <param name="_btnBuy">Button</param>
    void BuyChange(int _key, Button _btnBuy)
    {
        // Marks the kart as owned and selects it in memory, then restyles the old and new buttons.
        Singleton<LoadSaveXML>.GetInstance().GetRoleIsHaveData(_key).isHave = 1;
        Singleton<LoadSaveXML>.GetInstance().playerConfigsData.role = _key;
        RoleBuyBtnShowText_notBuyDis(usingBtn, "Use", false, true, ChangeBtnSprite("btn_all_green_medium"));
        RoleBuyBtnShowText_notBuyDis(_btnBuy, "Using", false, false, ChangeBtnSprite("btn_all_blue_medium"));
        usingBtn = _btnBuy;
        // All three saves are needed. PlayerConfigs holds the selected kart, RoleIsHaveData holds
        // ownership and chips, and ItemsPropData holds item 2003's count after a type 1 purchase.
        Singleton<LoadSaveXML>.GetInstance().PlayerConfigsXml(LoadSaveXML.OperationXMLType.SAVE);
        Singleton<LoadSaveXML>.GetInstance().RoleIsHaveDataXml(LoadSaveXML.OperationXMLType.SAVE);
        Singleton<LoadSaveXML>.GetInstance().ItemsPropDataXml(LoadSaveXML.OperationXMLType.SAVE);
        // Shows the reward popup with the kart icon loaded by key and the kart's name.
        Singleton<BaseConfigs>.GetInstance().mainUI_gameObject.GetComponent<MainUICtrl>().GetPanel(BaseConfigs.UI_PANELNAME_GET).gameObject.SetActive(true);
        Singleton<BaseConfigs>.GetInstance().mainUI_gameObject.GetComponent<MainUICtrl>().GetPanel(BaseConfigs.UI_PANELNAME_GET).gameObject.GetComponent<GetPanelCtrl>().InitState("Image/UI/ShopKarts/" + _key, Singleton<ReadXml>.GetInstance().m_roleShop[_key].name, string.Empty);
    }
    /// <summary>
    /// 加载商品数据
    /// </summary>
    void LoadPowerUpsShop()
    {
        // Reuses the kart item prefab but hides its description and kart buy button. It shows the
        // BtnView group instead, which holds one button per purchase method.
        foreach(int shopKey in Singleton<ReadXml>.GetInstance().m_powerUpsShop.Keys)
        {
            powerUpsIndex++;
            GameObject go = Instantiate(Resources.Load("Prefab/UI/RoleShopItem")) as GameObject;
            go.transform.SetParent(powerUpsPool.transform);
            go.transform.localScale = Vector3.one;
            go.transform.Find("Text_name").GetComponent<Text>().text = Singleton<ReadXml>.GetInstance().m_powerUpsShop[shopKey].name;
            go.transform.Find("Text_display").gameObject.SetActive(false);
            go.transform.Find("Btn_jinBiBuy").gameObject.SetActive(false);
            go.transform.Find("BtnView").gameObject.SetActive(true);
            go.transform.Find("RoleIcon").GetComponent<Image>().sprite = Resources.Load("Image/UI/" + Singleton<ReadXml>.GetInstance().m_powerUpsShop[shopKey].icon, typeof(Sprite)) as Sprite;
            go.transform.Find("RoleIcon").GetComponent<RectTransform>().sizeDelta = new Vector2(150, 150);
            // The item's own name becomes its key. The click lambdas and EnableUpdateUpsPropBtn
            // (through BtnView's parent) parse it back with int.Parse.
            go.name = shopKey.ToString();
            // buy_type lists the purchase methods separated by ';': "1" is a video ad, "2" is an
            // in-app purchase and "3" is item 2003's count. For example, "1;3" shows the ad and
            // coin buttons. Any other value adds no button.
            string buyType = Singleton<ReadXml>.GetInstance().m_powerUpsShop[shopKey].buy_type;
            if(buyType != string.Empty)
            {
                string [] buyTypeArray = buyType.Split(';');
                for(int i = 0; i < buyTypeArray.Length; i++)
                {
                    switch (buyTypeArray[i])
                    {
                        case "1":
                            go.transform.Find("BtnView/Viewport/Content/Btn_adsBuy").gameObject.SetActive(true);
                            // An ad reward below 10 fits on one line at size 55, for example
                            // "Free+5". Larger values use two lines with the prefab's font size,
                            // for example "Free\n+10".
                            if (Singleton<ReadXml>.GetInstance().m_powerUpsShop[shopKey].ads_number < 10)
                            {
                                go.transform.Find("BtnView/Viewport/Content/Btn_adsBuy").GetComponentInChildren<Text>().text = "Free+" + Singleton<ReadXml>.GetInstance().m_powerUpsShop[shopKey].ads_number;
                                go.transform.Find("BtnView/Viewport/Content/Btn_adsBuy").GetComponentInChildren<Text>().fontSize = 55;
                            }
                            else
                            {
                                go.transform.Find("BtnView/Viewport/Content/Btn_adsBuy").GetComponentInChildren<Text>().text = "Free\n+" + Singleton<ReadXml>.GetInstance().m_powerUpsShop[shopKey].ads_number;
                            }
                            go.transform.Find("BtnView/Viewport/Content/Btn_adsBuy").GetComponent<Button>().onClick.AddListener(() => Btn_adsBuyClick(int.Parse(go.name), go.transform.Find("BtnView/Viewport/Content/Btn_adsBuy").GetComponent<Button>()));
                            break;
                        case "2":
                            go.transform.Find("BtnView/Viewport/Content/Btn_moneyBuy").gameObject.SetActive(true);
                            // When money_number is -2, only "$" and money_price are shown, at size
                            // 65. Otherwise the amount is added on a second line after "+".
                            if (Singleton<ReadXml>.GetInstance().m_powerUpsShop[shopKey].money_number == -2)
                            {
                                go.transform.Find("BtnView/Viewport/Content/Btn_moneyBuy").GetComponentInChildren<Text>().text = "$" + Singleton<ReadXml>.GetInstance().m_powerUpsShop[shopKey].money_price;
                                go.transform.Find("BtnView/Viewport/Content/Btn_moneyBuy").GetComponentInChildren<Text>().fontSize = 65;
                            }
                            else
                            {
                                go.transform.Find("BtnView/Viewport/Content/Btn_moneyBuy").GetComponentInChildren<Text>().text = "$" + Singleton<ReadXml>.GetInstance().m_powerUpsShop[shopKey].money_price + "\n+" + Singleton<ReadXml>.GetInstance().m_powerUpsShop[shopKey].money_number;
                            }
                            go.transform.Find("BtnView/Viewport/Content/Btn_moneyBuy").GetComponent<Button>().onClick.AddListener(() => Btn_moneyBuyClick(int.Parse(go.name), go.transform.Find("BtnView/Viewport/Content/Btn_moneyBuy").GetComponent<Button>()));
                            break;
                        case "3":
                            go.transform.Find("BtnView/Viewport/Content/Btn_jinBiBuy").gameObject.SetActive(true);
                            // When coins_number is -1, "To max" is shown in place of an amount
                            // under coins_price.
                            if (Singleton<ReadXml>.GetInstance().m_powerUpsShop[shopKey].coins_number == -1)
                            {
                                go.transform.Find("BtnView/Viewport/Content/Btn_jinBiBuy").GetComponentInChildren<Text>().text = Singleton<ReadXml>.GetInstance().m_powerUpsShop[shopKey].coins_price + "\nTo max";
                            }
                            else
                            {
                                go.transform.Find("BtnView/Viewport/Content/Btn_jinBiBuy").GetComponentInChildren<Text>().text = Singleton<ReadXml>.GetInstance().m_powerUpsShop[shopKey].coins_price + "\n+" + Singleton<ReadXml>.GetInstance().m_powerUpsShop[shopKey].coins_number;
                            }
                            go.transform.Find("BtnView/Viewport/Content/Btn_jinBiBuy").GetComponent<Button>().onClick.AddListener(() => Btn_coinsBuyClick(int.Parse(go.name), go.transform.Find("BtnView/Viewport/Content/Btn_jinBiBuy").GetComponent<Button>()));
                            break;
                    }
                }
                // A lone purchase button gets 70 extra top padding in the grid, which moves it
                // down inside BtnView.
                if(buyTypeArray.Length == 1)
                {
                    go.transform.Find("BtnView/Viewport/Content").GetComponent<GridLayoutGroup>().padding.top = 70;
                }
            }
            // The list stores the BtnView group, not the buttons. Button states are later found
            // through child paths under it.
            powerUpsBuyBtnList.Add(go.transform.Find("BtnView").gameObject);
            ShowDividingLine(powerUpsIndex, go);
        }
    }
    /// <summary>
    /// 更新商品数据
    /// </summary>
    void EnableUpdateUpsPropBtn()
    {
        // Restyles the purchase buttons of each power-up, using the key parsed from the item name,
        // which is BtnView's parent.
        for(int i = 0; i < powerUpsBuyBtnList.Count; i++)
        {
            int count = int.Parse(powerUpsBuyBtnList[i].transform.parent.name);
            string buyType = Singleton<ReadXml>.GetInstance().m_powerUpsShop[count].buy_type;
            if (buyType != string.Empty)
            {
                string[] buyTypeArray = buyType.Split(';');
                for (int k = 0; k < buyTypeArray.Length; k++)
                {
                    switch (buyTypeArray[k])
                    {
                        case "1":
                            // When the owned count is at or above max_number, the ad button goes
                            // grey and disabled with the grey ad icon and grey text.
                            if (Singleton<ReadXml>.GetInstance().m_powerUpsShop[count].max_number <= Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(count).number)
                            {
                                AllBtnCanClickChange(powerUpsBuyBtnList[i], "Btn_adsBuy", "btn_all_hui_medium", false);
                                AdsCoinsBtnCanClickChange(powerUpsBuyBtnList[i], "Btn_adsBuy", "ads_hui", true);
                            }
                            else
                            {
                                // Keys 2002, 2003 and 2001 each have their own remaining-ads
                                // counter, and the button goes grey when that counter is at 0 or
                                // below. With ads left, these three keys, like every other key,
                                // are set to blue and enabled.
                                switch (count)
                                {
                                    case BaseConfigs.PROP_SHIELD:
                                        if (Singleton<LoadSaveXML>.GetInstance().playerConfigsData.adsShieldTimes <= 0)
                                        {
                                            AllBtnCanClickChange(powerUpsBuyBtnList[i], "Btn_adsBuy", "btn_all_hui_medium", false);
                                            AdsCoinsBtnCanClickChange(powerUpsBuyBtnList[i], "Btn_adsBuy", "ads_hui", true);
                                        }
                                        else goto default;
                                        break;
                                    case BaseConfigs.PROP_COINS:
                                        if (Singleton<LoadSaveXML>.GetInstance().playerConfigsData.adsCoinsTimes <= 0)
                                        {
                                            AllBtnCanClickChange(powerUpsBuyBtnList[i], "Btn_adsBuy", "btn_all_hui_medium", false);
                                            AdsCoinsBtnCanClickChange(powerUpsBuyBtnList[i], "Btn_adsBuy", "ads_hui", true);
                                        }
                                        else goto default;
                                        break;
                                    case BaseConfigs.PROP_ENERGY:
                                        if (Singleton<LoadSaveXML>.GetInstance().playerConfigsData.adsEnergyTimes <= 0)
                                        {
                                            AllBtnCanClickChange(powerUpsBuyBtnList[i], "Btn_adsBuy", "btn_all_hui_medium", false);
                                            AdsCoinsBtnCanClickChange(powerUpsBuyBtnList[i], "Btn_adsBuy", "ads_hui", true);
                                        }
                                        else goto default;
                                        break;
                                    default:
                                        AllBtnCanClickChange(powerUpsBuyBtnList[i], "Btn_adsBuy", "btn_all_blue_medium", true);
                                        AdsCoinsBtnCanClickChange(powerUpsBuyBtnList[i], "Btn_adsBuy", "ads_blue", false);
                                        break;
                                }
                            }
                            break;
                        case "2":
                            // The in-app button only switches between grey and disabled at max,
                            // and green and enabled below max. It has no icon or text change.
                            if (Singleton<ReadXml>.GetInstance().m_powerUpsShop[count].max_number <= Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(count).number)
                            {
                                AllBtnCanClickChange(powerUpsBuyBtnList[i], "Btn_moneyBuy", "btn_all_hui_medium", false);
                            }
                            else
                            {
                                AllBtnCanClickChange(powerUpsBuyBtnList[i], "Btn_moneyBuy", "btn_all_green_medium", true);

                            }
                            break;
                        case "3":
                            // The coin button follows the same max rule. It also sets the jinBi
                            // icon and greys the text when at max.
                            if (Singleton<ReadXml>.GetInstance().m_powerUpsShop[count].max_number <= Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(count).number)
                            {
                                AllBtnCanClickChange(powerUpsBuyBtnList[i], "Btn_jinBiBuy", "btn_all_hui_medium", false);
                                AdsCoinsBtnCanClickChange(powerUpsBuyBtnList[i], "Btn_jinBiBuy", "jinBi", true);
                            }
                            else
                            {
                                AllBtnCanClickChange(powerUpsBuyBtnList[i], "Btn_jinBiBuy", "btn_all_green_medium", true);
                                AdsCoinsBtnCanClickChange(powerUpsBuyBtnList[i], "Btn_jinBiBuy", "jinBi", false);
                            }
                            break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// 所有按钮状态是否可以点击的改变
    /// </summary>
    /// <param name="_gObj">道具的物体组</param>
    /// <param name="_btnName">按钮名</param>
    /// <param name="_imaPath">图片路径</param>
    /// <param name="_isCanClick">按钮是不能点击</param>
    void AllBtnCanClickChange(GameObject _gObj, string _btnName, string _imaPath, bool _isCanClick)
    {
        // _btnName is a button under BtnView's Viewport/Content, for example "Btn_adsBuy".
        _gObj.transform.Find("Viewport/Content/" + _btnName).GetComponent<Button>().interactable = _isCanClick;
        _gObj.transform.Find("Viewport/Content/" + _btnName).GetComponent<Image>().sprite = ChangeBtnSprite(_imaPath);
    }
    /// <summary>
    /// 视频、金币按钮是否能点击
    /// </summary>
    /// <param name="_gObj">道具的物体组</param>
    /// <param name="_btnName">按钮名</param>
    /// <param name="_imaPath">图片路径</param>
    /// <param name="_isTextHui">文本的颜色是否为灰色</param>
    void AdsCoinsBtnCanClickChange(GameObject _gObj, string _btnName, string _imaPath, bool _isTextHui)
    {
        // Sets the Icon sprite and the Text_num colour under the named button. Grey text (0.2) has
        // its Outline off, and white text has it on.
        _gObj.transform.Find("Viewport/Content/" + _btnName + "/Icon").GetComponent<Image>().sprite = ChangeBtnSprite(_imaPath);
        if (_isTextHui)
        {
            _gObj.transform.Find("Viewport/Content/" + _btnName + "/Text_num").GetComponent<Text>().color = new Color(0.2f, 0.2f, 0.2f, 1);
            _gObj.transform.Find("Viewport/Content/" + _btnName + "/Text_num").GetComponent<Outline>().enabled = false;
        }
        else
        {
            _gObj.transform.Find("Viewport/Content/" + _btnName + "/Text_num").GetComponent<Text>().color = new Color(1f, 1f, 1f, 1);
            _gObj.transform.Find("Viewport/Content/" + _btnName + "/Text_num").GetComponent<Outline>().enabled = true;
        }
    }
    /// <summary>
    /// 视频购买完成回调
    /// </summary>
    void adsBuyInvoke()
    {
        // Runs by name through Invoke from the video callback, so renaming this method breaks that
        // call without a compile error. The key and buyButton fields carry the choice from the
        // callback to this method.
        Debug.Log(key + "-----------");
        // The -1 and null guard, together with the reset at the end, means a repeated invoke
        // without a new callback grants nothing.
        if (key != -1 && buyButton != null)
        {
            // The reward is granted only while the count is below max_number. For example, with
            // max 5, a count of 2 and an ads_number of 3, the count becomes 5.
            if (Singleton<ReadXml>.GetInstance().m_powerUpsShop[key].max_number > Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(key).number)
            {
                Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(key).number += Singleton<ReadXml>.GetInstance().m_powerUpsShop[key].ads_number;
                // The remaining-ads counter of the key is decreased, and these counters decide
                // greying in EnableUpdateUpsPropBtn and BuyPropChange. Key 2001 also reinitialises
                // TimeManage's energy state.
                switch (key)
                {
                    case BaseConfigs.PROP_SHIELD:
                        Singleton<LoadSaveXML>.GetInstance().playerConfigsData.adsShieldTimes--;
                        break;
                    case BaseConfigs.PROP_COINS:
                        Singleton<LoadSaveXML>.GetInstance().playerConfigsData.adsCoinsTimes--;
                        break;
                    case BaseConfigs.PROP_ENERGY:
                        Singleton<LoadSaveXML>.GetInstance().playerConfigsData.adsEnergyTimes--;
                        MonoSingleton<TimeManage>.GetInstance().InitEnergyState();
                        break;
                }
                // PlayerConfigs is saved here for the counters. BuyPropChange then saves
                // ItemsPropData.
                Singleton<LoadSaveXML>.GetInstance().PlayerConfigsXml(LoadSaveXML.OperationXMLType.SAVE);
                BuyPropChange(key, buyButton, "" + Singleton<ReadXml>.GetInstance().m_powerUpsShop[key].ads_number);
            }
            key = -1;
            buyButton = null;
        }
    }
    /// <summary>
    /// 商品用视频购买按钮点击
    /// </summary>
    /// <param name="_key">Key</param>
    /// <param name="_buyBtn">购买按钮</param>
    void Btn_adsBuyClick(int _key, Button _buyBtn)
    {
        MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN);
        // Items whose saved isOnceBuy is 1 get no action from an ad click.
        if (Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(_key).isOnceBuy == 1)
        {

        }
        else
        {
            // videoCallback is a single shared slot, so the last click before the video ends
            // decides which item is rewarded. The grant is deferred 0.01 seconds into
            // adsBuyInvoke.
            Singleton<BaseConfigs>.GetInstance().videoCallback = delegate ()
            {
                key = _key;
                buyButton = _buyBtn;
                Invoke("adsBuyInvoke", 0.01f);
            };
            SdksManager.instance.ShowVideo();
            // The loading panel is shown and the return-exit flag is cleared only if BaseConfigs
            // holds a panel. The video is requested either way.
            if (Singleton<BaseConfigs>.GetInstance().adsLoadPanel != null)
            {
                Singleton<BaseConfigs>.GetInstance().adsLoadPanel.SetActive(true);
                Singleton<BaseConfigs>.GetInstance().isCanReturnExit = false;
            }
        }
    }
    /// <summary>
    /// 商品直购按钮点击
    /// </summary>
    /// <param name="_key">Key</param>
    /// <param name="_buyBtn">购买按钮</param>
    void Btn_moneyBuyClick(int _key, Button _buyBtn)
    {
        MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN);
        // When isOnceBuy is 1, the callback only acts on a returned id of 2004. It marks item 2004
        // as owned and adds one.
        if (Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(_key).isOnceBuy == 1)
        {
            // purchaseCallback is a single shared slot, replaced on every click before the store
            // request. The id is parsed with int.Parse, so it must be a numeric string.
            Singleton<BaseConfigs>.GetInstance().purchaseCallback = ((PurchaseState state,string id) =>
            {
                if (state == PurchaseState.successed)
                {
                    if(int.Parse(id) == BaseConfigs.PROP_REMOVEADS)
                    {
                        Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(BaseConfigs.PROP_REMOVEADS).isHave = 1;
                        Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(BaseConfigs.PROP_REMOVEADS).number++;
                        BuyPropChange(_key, _buyBtn, string.Empty);
                    }                    
                }
            });
            // The shop key itself is passed to PurchaseManager as the product.
            PurchaseManager.Instance.OnPurchaseClicked(_key);
        }
        else
        {
            // Repeatable items are offered only below max_number, and at max the click does
            // nothing. A success adds money_number only when the returned id matches this key. For
            // example, a count of 1 plus a money_number of 5 gives 6.
            if (Singleton<ReadXml>.GetInstance().m_powerUpsShop[_key].max_number > Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(_key).number)
            {
                Singleton<BaseConfigs>.GetInstance().purchaseCallback = delegate (PurchaseState state, string id)
                {
                    if (state == PurchaseState.successed)
                    {
                        if(int.Parse(id) == _key)
                        {
                            Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(_key).number += Singleton<ReadXml>.GetInstance().m_powerUpsShop[_key].money_number;
                            BuyPropChange(_key, _buyBtn, Singleton<ReadXml>.GetInstance().m_powerUpsShop[_key].money_number.ToString());
                        }
                        
                    }
                };
                PurchaseManager.Instance.OnPurchaseClicked(_key);
            }
        }
    }
    /// <summary>
    /// 商品金币购买按钮点击
    /// </summary>
    /// <param name="_key">Key</param>
    /// <param name="_buyBtn">购买按钮</param>
    void Btn_coinsBuyClick(int _key, Button _buyBtn)
    {
        Debug.Log("Coins Buy " + _key);
        MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN);
        // Key 2001 is bought to full. With max 5, a count of 2, a coins_price of 100 and a balance
        // of 300, the balance becomes 200 and the count becomes 5. Energy state is then
        // reinitialised.
        if(_key == BaseConfigs.PROP_ENERGY)
        {
            if (Singleton<ReadXml>.GetInstance().m_powerUpsShop[_key].max_number > Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(_key).number)
            {
                if (Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(BaseConfigs.PROP_COINS).number >= Singleton<ReadXml>.GetInstance().m_powerUpsShop[_key].coins_price)
                {
                    // Sends an analytics event with a fixed identifier before paying.
                    SdksManager.instance.UpdateUMengEvent(BaseConfigs.YM_Shop_Coins_BuyEnergy);
                    Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(BaseConfigs.PROP_COINS).number -= Singleton<ReadXml>.GetInstance().m_powerUpsShop[_key].coins_price;
                    Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(_key).number = Singleton<ReadXml>.GetInstance().m_powerUpsShop[_key].max_number;
                    BuyPropChange(_key, _buyBtn, "max");
                    MonoSingleton<TimeManage>.GetInstance().InitEnergyState();
                }
                else
                {
                    Singleton<BaseConfigs>.GetInstance().mainUI_gameObject.GetComponent<MainUICtrl>().GetPanel(BaseConfigs.UI_PANELNAME_TIP).gameObject.SetActive(true);
                    Singleton<BaseConfigs>.GetInstance().mainUI_gameObject.GetComponent<MainUICtrl>().GetPanel(BaseConfigs.UI_PANELNAME_TIP).GetComponent<TipPanelCtrl>().InitState(BaseConfigs.PROP_COINS);
                }
            }
        }
        else
        {
            if(Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(_key).isOnceBuy == 1)
            {

            }
            else
            {
                // Other keys add coins_number for coins_price. For example, a balance of 300, a
                // price of 100 and a count of 1 plus a coins_number of 2 give 200 and 3.
                if (Singleton<ReadXml>.GetInstance().m_powerUpsShop[_key].max_number > Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(_key).number)
                {
                    if (Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(BaseConfigs.PROP_COINS).number >= Singleton<ReadXml>.GetInstance().m_powerUpsShop[_key].coins_price)
                    {
                        Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(BaseConfigs.PROP_COINS).number -= Singleton<ReadXml>.GetInstance().m_powerUpsShop[_key].coins_price;
                        Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(_key).number += Singleton<ReadXml>.GetInstance().m_powerUpsShop[_key].coins_number;
                        BuyPropChange(_key, _buyBtn, "" + Singleton<ReadXml>.GetInstance().m_powerUpsShop[_key].coins_number);
                    }
                    else
                    {
                        Singleton<BaseConfigs>.GetInstance().mainUI_gameObject.GetComponent<MainUICtrl>().GetPanel(BaseConfigs.UI_PANELNAME_TIP).gameObject.SetActive(true);
                        Singleton<BaseConfigs>.GetInstance().mainUI_gameObject.GetComponent<MainUICtrl>().GetPanel(BaseConfigs.UI_PANELNAME_TIP).GetComponent<TipPanelCtrl>().InitState(BaseConfigs.PROP_COINS);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 所有道具购买后状态
    /// </summary>
    /// <param name="_key">Key</param>
    /// <param name="_buyBtn">购买按钮</param>
    /// <param name="_numStr">内容</param>
    void BuyPropChange(int _key, Button _buyBtn, string _numStr)
    {
        // Called after every successful power-up grant. Only ItemsPropData is saved here, so
        // callers save PlayerConfigs themselves when counters change.
        Singleton<LoadSaveXML>.GetInstance().ItemsPropDataXml(LoadSaveXML.OperationXMLType.SAVE);
        // The full restyle runs only when a state can have become grey: the item has reached
        // max_number, its remaining-ads counter is used up, or item 2004 is now owned. Otherwise
        // the button states stay as they are.
        if(Singleton<ReadXml>.GetInstance().m_powerUpsShop[_key].max_number <= Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(_key).number)
        {
            EnableUpdateUpsPropBtn();
        }
        switch (_key)
        {
            case BaseConfigs.PROP_SHIELD:
                if (Singleton<LoadSaveXML>.GetInstance().playerConfigsData.adsShieldTimes <= 0)
                {
                    EnableUpdateUpsPropBtn();
                }
                break;
            case BaseConfigs.PROP_COINS:
                if (Singleton<LoadSaveXML>.GetInstance().playerConfigsData.adsCoinsTimes <= 0)
                {
                    EnableUpdateUpsPropBtn();
                }
                break;
            case BaseConfigs.PROP_ENERGY:
                if (Singleton<LoadSaveXML>.GetInstance().playerConfigsData.adsEnergyTimes <= 0)
                {
                    EnableUpdateUpsPropBtn();
                }
                break;
            case BaseConfigs.PROP_REMOVEADS:
                if(Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(BaseConfigs.PROP_REMOVEADS).isHave == 1)
                {
                    EnableUpdateUpsPropBtn();
                }
                break;
        }
        // Money and energy displays on the main UI are refreshed for every item. GetPanel then
        // shows the item icon with _numStr, for example "3", "max" or an empty string for item
        // 2004.
        Singleton<BaseConfigs>.GetInstance().mainUI_gameObject.GetComponent<MainUICtrl>().ChangeMoneyDis();
        Singleton<BaseConfigs>.GetInstance().mainUI_gameObject.GetComponent<MainUICtrl>().ChangePowerDis();
        Singleton<BaseConfigs>.GetInstance().mainUI_gameObject.GetComponent<MainUICtrl>().GetPanel(BaseConfigs.UI_PANELNAME_GET).gameObject.SetActive(true);
        Singleton<BaseConfigs>.GetInstance().mainUI_gameObject.GetComponent<MainUICtrl>().GetPanel(BaseConfigs.UI_PANELNAME_GET).gameObject.GetComponent<GetPanelCtrl>().InitState("Image/UI/" + Singleton<ReadXml>.GetInstance().m_powerUpsShop[_key].icon, _numStr, string.Empty);
    }
    /// <summary>
    /// 判断两个之间是否相隔
    /// </summary>
    /// <param name="_index">长度</param>
    /// <param name="_gObj">物体</param>
    void ShowDividingLine(int _index, GameObject _gObj)
    {
        // Odd indices show DividingLineD, and odd indices from 3 on also show DividingLineS. So 1
        // shows D only, 2 shows neither and 3 shows both.
        if(_index % 2 == 1)
        {
            _gObj.transform.Find("DividingLineD").gameObject.SetActive(true);
            if(_index > 2)
            {
                _gObj.transform.Find("DividingLineS").gameObject.SetActive(true);
            }
        }
    }
}
