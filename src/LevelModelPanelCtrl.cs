/*
 * Builds the scrolling level map once in Awake, then positions and animates it each time the panel
 * is enabled. LoadLevelBtn walks the level table and creates one button per level, a bonus-stage
 * button after each level key divisible by five, and a final disabled "Coming Soon" button, with
 * connector lines between them. Each button is named by its running slot index, and m_mapIndexKey,
 * currentLevel and Btn_levelClick all use that same index. OnEnable scrolls to the newest slot
 * and, after a return from play, unlocks that slot with an animation before Btn_levelClick opens
 * the start panel. LateUpdate keeps the sea background and gift tip in step with scrolling and
 * gift state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class LevelModelPanelCtrl : UIManage
{
    /// <summary>
    /// Running slot counter shared by LoadLevelBtn and CreatLevelLine. It counts level and bonus
    /// buttons alike, so after the first bonus stage it runs ahead of the level key (key 6 sits in
    /// slot 7).
    /// </summary>
    private int levelLineIndex = 0;
    private string patn_btn_level = "Prefab/UI/Btn_level";
    private GameObject pool_btn_level;
    private GameObject LevelScroll;
    private GameObject openGift, freeShield;
    public GameObject ima_mask;
    private GameObject seaBg;
    /// <summary>
    /// Content y of the previous and current frame, compared in LateUpdate to tell whether the map
    /// is moving.
    /// </summary>
    private float pBLLastY, pBLCurrY;
    string path_levelLine = "Prefab/UI/LevelLine";
    /// <summary>
    /// Set by LoadLevelBtn when the newest level is the first one after a bonus stage, so OnEnable
    /// starts from the bonus slot.
    /// </summary>
    private bool isRewardLevelUp = false;
    private float yPos;

    private void Awake()
    {
        LevelScroll = transform.Find("LevelView/LevelScroll").gameObject;
        pool_btn_level = LevelScroll.transform.Find("Viewport/Content").transform.gameObject;
        seaBg = LevelScroll.transform.Find("Viewport/SeaBg").gameObject;
        openGift = transform.Find("Image_gift").gameObject;
        freeShield = transform.Find("Image_shield").gameObject;
        isRewardLevelUp = false;

        // Buttons are built here rather than in Start so they already exist when OnEnable, which
        // Unity runs after Awake, looks them up by name.
        this.LoadLevelBtn();
    }

    private void Start()
    {
        // Runs after Awake has filled Content, so the measured height covers every button and
        // line.
        LoadSeaBg();
        // Delayed call: after 0.15 seconds, vertical scrolling is turned off when isNew is 0.
        Invoke("NewPlayerChange", 0.15f);
    }

    private void NewPlayerChange()
    {
        CancelInvoke("NewPlayerChange");
        if (Singleton<LoadSaveXML>.GetInstance().playerConfigsData.isNew == 0)
        {
            LevelScroll.GetComponent<ScrollRect>().vertical = false;
        }
    }

    private void OnEnable()
    {
        // When the newest level follows a bonus stage, newLevelIndex points at the bonus slot. If
        // that bonus button is locked, the index moves on one slot to the level itself. oneKey
        // parses the found child's name, so it equals newLevelIndex.
        if (isRewardLevelUp)
        {
            int oneKey = int.Parse(pool_btn_level.transform.Find(Singleton<BaseConfigs>.GetInstance().newLevelIndex.ToString()).name);
            if (pool_btn_level.transform.Find(oneKey.ToString()) != null)
            {
                if (!pool_btn_level.transform.Find(oneKey.ToString()).GetComponent<Button>().interactable)
                {
                    Singleton<BaseConfigs>.GetInstance().newLevelIndex += 1;
                }
            }
        }

        // Scrolls Content so the newest slot is in view, counting from the end of the map. With 36
        // slots and newLevelIndex 7, yPos is (36 - 7) * 579 = 16791.
        yPos = (Singleton<BaseConfigs>.GetInstance().m_mapIndexKey.Count - Singleton<BaseConfigs>.GetInstance().newLevelIndex) * 579;
        pool_btn_level.transform.localPosition = new Vector3(0, yPos, 0);

        // The shield hint is shown only while adsShieldTimes is above zero.
        if (Singleton<LoadSaveXML>.GetInstance().playerConfigsData.adsShieldTimes <= 0)
        {
            freeShield.SetActive(false);
        }
        else
        {
            freeShield.SetActive(true);
        }

        // Publishes Content's first child as level_1_btn. Level 1's button is created before any
        // line, so it comes first when Content starts empty.
        Singleton<BaseConfigs>.GetInstance().level_1_btn = pool_btn_level.transform.GetChild(0).gameObject;
        this.ResetGiftTip();

        // isReturnShowNewLevel is consumed once here. While it was set, LoadLevelBtn built the
        // newest level's button locked, so this branch unlocks it before the start panel opens.
        if (Singleton<BaseConfigs>.GetInstance().isReturnShowNewLevel)
        {
            Singleton<BaseConfigs>.GetInstance().isReturnShowNewLevel = false;
            // currentLevel holds a slot index, as set by Btn_levelClick. Values above the slot
            // count skip the unlock handling and just reopen the panel.
            if (Singleton<BaseConfigs>.GetInstance().currentLevel <= Singleton<BaseConfigs>.GetInstance().m_mapIndexKey.Count)
            {
                if (Singleton<LoadSaveXML>.GetInstance().GetLevelStarData(Singleton<BaseConfigs>.GetInstance().m_mapIndexKey[Singleton<BaseConfigs>.GetInstance().currentLevel]).isPass != 1)
                {
                    // Bonus slots need no unlock animation and open straight away.
                    if (pool_btn_level.transform.Find(Singleton<BaseConfigs>.GetInstance().currentLevel.ToString()).GetComponent<LevelBtnKey>().isRewardLevel)
                    {
                        // The page call runs only past slot 12 and while item 2004 reports isHave
                        // 0. The same test comes before each panel opening in this method and in
                        // the coroutine.
                        if (Singleton<BaseConfigs>.GetInstance().currentLevel > 12 && Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(BaseConfigs.PROP_REMOVEADS).isHave == 0)
                        {
                            SdksManager.instance.ShowPage(string.Empty);
                        }
                        this.Btn_levelClick(Singleton<BaseConfigs>.GetInstance().currentLevel);
                    }
                    else
                    {
                        // Any other unpassed slot plays the unlock animation, which opens the
                        // panel itself when done.
                        StartCoroutine(WaitUseHuDunAnimation(pool_btn_level.transform.Find(Singleton<BaseConfigs>.GetInstance().currentLevel.ToString() + "/notClick").GetComponent<Image>(), pool_btn_level.transform.Find(Singleton<BaseConfigs>.GetInstance().currentLevel.ToString()).GetComponent<Button>()));
                    }
                }
                else
                {
                    if (Singleton<BaseConfigs>.GetInstance().currentLevel > 12 && Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(BaseConfigs.PROP_REMOVEADS).isHave == 0)
                    {
                        SdksManager.instance.ShowPage(string.Empty);
                    }
                    // For an already-passed slot, the newLevel button is unlocked directly,
                    // without animation: its overlay is removed, it is enabled and it gets the
                    // variant-2 unlocked sprite. Its slot is the level key plus the bonus slots
                    // before it, one after every fifth key, as LoadLevelBtn lays them out.
                    int newLevel = Singleton<LoadSaveXML>.GetInstance().playerConfigsData.newLevel;
                    string newLevelSlot = (newLevel + (newLevel - 1) / 5).ToString();
                    pool_btn_level.transform.Find(newLevelSlot + "/notClick").gameObject.SetActive(false);
                    pool_btn_level.transform.Find(newLevelSlot).GetComponent<Button>().interactable = true;
                    pool_btn_level.transform.Find(newLevelSlot + "/Icon").GetComponent<Image>().sprite = Singleton<BaseConfigs>.GetInstance().ResLoadSprite("Image/UI/Btn/btn_level_" + 2 + "_canClick");

                    this.Btn_levelClick(Singleton<BaseConfigs>.GetInstance().currentLevel);
                }
            }
            else
            {
                if (Singleton<BaseConfigs>.GetInstance().currentLevel > 12 && Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(BaseConfigs.PROP_REMOVEADS).isHave == 0)
                {
                    SdksManager.instance.ShowPage(string.Empty);
                }
                this.Btn_levelClick(Singleton<BaseConfigs>.GetInstance().currentLevel);
            }
        }
    }

    /// <summary>
    /// Unlock animation, about 1.7 seconds in all. The lock overlay grows from 0.01 to 3 times its
    /// size while fading to alpha 0.01 over one second; then the icon switches to the variant-2
    /// unlocked sprite and shrinks from 1.5 to 1 in half a second. ima_mask stays active
    /// throughout, and the button becomes clickable only after both stages.
    /// </summary>
    IEnumerator WaitUseHuDunAnimation(Image _notClick, Button _btnLevel)
    {
        ima_mask.SetActive(true);
        float h_t = 0;
        while (h_t < 1.0f)
        {
            // h_t counts seconds, so the first lerp lasts about one second. It can pass 1 on the
            // last frame, where Lerp clamps.
            h_t += Time.deltaTime;
            _notClick.transform.localScale = Vector3.Lerp(new Vector3(0.01f, 0.01f, 0.01f), new Vector3(3, 3, 3), h_t);
            _notClick.color = Color.Lerp(new Vector4(1, 1, 1, 1), new Vector4(1, 1, 1, 0.01f), h_t);
            yield return null;
        }
        _notClick.gameObject.SetActive(false);

        _btnLevel.transform.Find("Icon").GetComponent<Image>().sprite = Singleton<BaseConfigs>.GetInstance().ResLoadSprite("Image/UI/Btn/btn_level_" + 2 + "_canClick");
        float b_t = 0;
        GameObject _b_icon = _btnLevel.transform.Find("Icon").gameObject;
        _b_icon.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        while (b_t < 1.0f)
        {
            // Dividing by 0.5 makes b_t reach 1 after half a second.
            b_t += Time.deltaTime / 0.5f;
            _b_icon.transform.localScale = Vector3.Lerp(new Vector3(1.5f, 1.5f, 1.5f), new Vector3(1, 1, 1), b_t);
            yield return null;
        }
        _btnLevel.GetComponent<Button>().interactable = true;
        ima_mask.SetActive(false);

        if (Singleton<BaseConfigs>.GetInstance().currentLevel > 12 && Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(BaseConfigs.PROP_REMOVEADS).isHave == 0)
        {
            SdksManager.instance.ShowPage(string.Empty);
        }
        // Short pause after the page call before the start panel opens.
        yield return new WaitForSeconds(0.2f);
        this.Btn_levelClick(Singleton<BaseConfigs>.GetInstance().currentLevel);
    }

    /// <summary>
    /// Forces an immediate layout pass first so the sizes read below reflect children added this
    /// frame, then measures both axes.
    /// </summary>
    public Vector2 GetPreferredSize(GameObject obj)
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(obj.GetComponent<RectTransform>());
        return new Vector2(HandleSelfFittingAlongAxis(0, obj), HandleSelfFittingAlongAxis(1, obj));
    }
    /// <summary>
    /// Axis 0 is horizontal and 1 is vertical. Reads the min size when obj's ContentSizeFitter uses
    /// MinSize on that axis and the preferred size otherwise, so obj must carry a
    /// ContentSizeFitter.
    /// </summary>
    private float HandleSelfFittingAlongAxis(int axis, GameObject obj)
    {
        ContentSizeFitter.FitMode fitting = (axis == 0 ? obj.GetComponent<ContentSizeFitter>().horizontalFit : obj.GetComponent<ContentSizeFitter>().verticalFit);
        if (fitting == ContentSizeFitter.FitMode.MinSize)
            return LayoutUtility.GetMinSize(obj.GetComponent<RectTransform>(), axis);
        else
            return LayoutUtility.GetPreferredSize(obj.GetComponent<RectTransform>(), axis);
    }

    /// <summary>
    /// Shows the gift tip while any of three sources is available (the timed gift, ads gift uses or
    /// coin gift uses) and hides it otherwise. SetActive is called only when the state differs.
    /// </summary>
    private void ResetGiftTip()
    {
        if (MonoSingleton<TimeManage>.GetInstance().isCanOpenGift)
        {
            if (!openGift.transform.Find("tip").gameObject.activeInHierarchy)
                openGift.transform.Find("tip").gameObject.SetActive(true);
        }
        else if (Singleton<LoadSaveXML>.GetInstance().playerConfigsData.adsGiftTimes > 0)
        {
            if (!openGift.transform.Find("tip").gameObject.activeInHierarchy)
                openGift.transform.Find("tip").gameObject.SetActive(true);
        }
        else if (Singleton<LoadSaveXML>.GetInstance().playerConfigsData.coinsGiftTimes > 0)
        {
            if (!openGift.transform.Find("tip").gameObject.activeInHierarchy)
                openGift.transform.Find("tip").gameObject.SetActive(true);
        }
        else
        {
            if (openGift.transform.Find("tip").gameObject.activeInHierarchy)
                openGift.transform.Find("tip").gameObject.SetActive(false);
        }
    }

    void LateUpdate()
    {
        pBLLastY = pBLCurrY;
        pBLCurrY = pool_btn_level.transform.localPosition.y;
        // No movement since the previous frame hides the sea background. Any movement shows it and
        // pins it at x 540 to Content's y, so it scrolls with the buttons.
        if (pBLLastY == pBLCurrY)
        {
            if (seaBg.activeInHierarchy)
            {
                seaBg.SetActive(false);
            }
        }
        else
        {
            if (!seaBg.activeInHierarchy)
            {
                seaBg.SetActive(true);
            }
            seaBg.transform.localPosition = new Vector3(540, pool_btn_level.transform.localPosition.y, 0);
        }

        // Polled each frame so the tip follows changes in gift availability while the panel is
        // open.
        this.ResetGiftTip();
    }


    /// <summary>
    /// Fills Content in table order. A level key that is a multiple of five is followed by a bonus
    /// slot, and the final key also gets a Coming Soon button. For example, keys 1 to 5 take slots
    /// 1 to 5, bonus stage 1 takes slot 6 and key 6 takes slot 7.
    /// </summary>
    private void LoadLevelBtn()
    {
        // Both maps are rebuilt from scratch: one from slot index to map key, one from slot index
        // to bonus ordinal.
        Singleton<BaseConfigs>.GetInstance().m_mapIndexKey.Clear();
        Singleton<BaseConfigs>.GetInstance().m_rewardAddMapIndexKey.Clear();
        int picRand = 0;
        foreach (int _curLSKey in Singleton<ReadXml>.GetInstance().m_LevelMapDataInfo.Keys)
        {
            // Random.Range with ints excludes the upper bound, so picRand is 1, 2 or 3 and picks a
            // sprite variant for each level.
            picRand = Random.Range(1, 4);
            

            #region mapIndexKey part
            {
                levelLineIndex += 1;

                Singleton<BaseConfigs>.GetInstance().m_mapIndexKey.Add(levelLineIndex, _curLSKey);
                // Even slots get their line before the button and odd slots after it. The children
                // therefore run button, line, line, button for each odd/even pair, with the even
                // line mirrored by LevelLineCtrl.
                if (levelLineIndex % 2 == 0)
                {
                    CreatLevelLine();
                }

                GameObject oneObj = GameObject.Instantiate(Resources.Load(patn_btn_level)) as GameObject;
                oneObj.transform.SetParent(pool_btn_level.transform, false);
                // The slot index becomes the name, which OnEnable and Btn_levelClick use with
                // Find. The level key is kept on LevelBtnKey and shown as the label.
                oneObj.name = levelLineIndex.ToString();
                oneObj.GetComponent<LevelBtnKey>().key_num = _curLSKey;
                oneObj.GetComponent<LevelBtnKey>().isRewardLevel = false;
                oneObj.GetComponentInChildren<Text>().text = _curLSKey.ToString();
                if (Singleton<LoadSaveXML>.GetInstance().GetLevelStarData(_curLSKey).isPass == 1)
                {
                    oneObj.transform.Find("Icon").GetComponent<Image>().sprite = Singleton<BaseConfigs>.GetInstance().ResLoadSprite("Image/UI/Btn/btn_level_" + picRand + "_canClick");
                    oneObj.GetComponent<Button>().interactable = true;
                    // Lights one star_up per earned star, starting from the first StarList child.
                    for (int i = 0; i < Singleton<LoadSaveXML>.GetInstance().GetLevelStarData(_curLSKey).starNum; i++)
                    {
                        oneObj.transform.Find("StarList").GetChild(i).Find("star_up").gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (Singleton<LoadSaveXML>.GetInstance().playerConfigsData.newLevel == _curLSKey)
                    {
                        // A newest level with key 6, 11, 16 and so on follows a bonus slot, so
                        // newLevelIndex is set to that bonus slot one below it, and OnEnable
                        // decides whether to move on.
                        if (_curLSKey != 1 && _curLSKey % 5 == 1)
                        {
                            Singleton<BaseConfigs>.GetInstance().newLevelIndex = levelLineIndex - 1;
                            isRewardLevelUp = true;
                        }
                        else
                        {
                            Singleton<BaseConfigs>.GetInstance().newLevelIndex = levelLineIndex;
                        }
                    }
                     

                    // The newest level is built unlocked only when no return animation is pending.
                    // Otherwise it is built locked so OnEnable can animate the unlock.
                    if (Singleton<LoadSaveXML>.GetInstance().playerConfigsData.newLevel == _curLSKey && (!Singleton<BaseConfigs>.GetInstance().isReturnShowNewLevel))
                    {
                        oneObj.transform.Find("Icon").GetComponent<Image>().sprite = Singleton<BaseConfigs>.GetInstance().ResLoadSprite("Image/UI/Btn/btn_level_" + picRand + "_canClick");
                        oneObj.GetComponent<Button>().interactable = true;
                    }
                    else
                    {
                        // Locked state: the notClick sprite variant, a disabled button and the
                        // lock overlay shown.
                        oneObj.transform.Find("Icon").GetComponent<Image>().sprite = Singleton<BaseConfigs>.GetInstance().ResLoadSprite("Image/UI/Btn/btn_level_" + picRand + "_notClick");
                        oneObj.GetComponent<Button>().interactable = false;
                        oneObj.transform.Find("notClick").gameObject.SetActive(true);
                    }
                }

                // The closure reads the button's name at click time and passes the slot index, not
                // the level key.
                oneObj.GetComponent<Button>().onClick.AddListener(() => { Btn_levelClick(int.Parse(oneObj.name)); });

                if (levelLineIndex % 2 != 0)
                {
                    CreatLevelLine();
                }
            }
            #endregion


            #region rewardLevel part
            // Adds a bonus slot after each level key divisible by five. Its data comes from
            // GetRewardMapData of the next key, so key 5 uses reward data 6.
            if (_curLSKey % 5 == 0)
            {
                levelLineIndex += 1;
                if (levelLineIndex % 2 == 0)
                {
                    CreatLevelLine();
                }

                // rewardLevelKey is the 1-based bonus ordinal used in the label and stored in
                // m_rewardAddMapIndexKey.
                rewardLevelKey += 1;
                Singleton<BaseConfigs>.GetInstance().m_mapIndexKey.Add(levelLineIndex, Singleton<LoadSaveXML>.GetInstance().GetRewardMapData(_curLSKey+1).rewardMapId);
                GameObject rewardBtn = GameObject.Instantiate(Resources.Load(patn_btn_level)) as GameObject;
                rewardBtn.transform.SetParent(pool_btn_level.transform, false);
                rewardBtn.name = levelLineIndex.ToString();
                rewardBtn.GetComponent<LevelBtnKey>().key_num = Singleton<LoadSaveXML>.GetInstance().GetRewardMapData(_curLSKey+1).rewardMapId;
                rewardBtn.GetComponent<LevelBtnKey>().isRewardLevel = true;
                rewardBtn.GetComponentInChildren<Text>().text = "Bonus\nStage - " + rewardLevelKey;
                rewardBtn.GetComponentInChildren<Text>().fontSize = 32;
                rewardBtn.transform.Find("StarList").gameObject.SetActive(false);
                // A bonus button is clickable only while its reward map is unpassed and the level
                // before it is passed.
                if (Singleton<LoadSaveXML>.GetInstance().GetRewardMapData(_curLSKey + 1).isPass == 0 && Singleton<LoadSaveXML>.GetInstance().GetLevelStarData(_curLSKey).isPass == 1)
                {
                    rewardBtn.transform.Find("Icon").GetComponent<Image>().sprite = Singleton<BaseConfigs>.GetInstance().ResLoadSprite("Image/UI/Btn/btn_reward_canClick");
                    rewardBtn.GetComponent<Button>().interactable = true;
                }
                else
                {
                    rewardBtn.transform.Find("Icon").GetComponent<Image>().sprite = Singleton<BaseConfigs>.GetInstance().ResLoadSprite("Image/UI/Btn/btn_reward_notClick");
                    rewardBtn.GetComponent<Button>().interactable = false;
                    rewardBtn.transform.Find("notClick").gameObject.SetActive(true);
                }
                // Lets Btn_levelClick turn this slot index back into the bonus ordinal.
                Singleton<BaseConfigs>.GetInstance().m_rewardAddMapIndexKey.Add(levelLineIndex, rewardLevelKey);

                rewardBtn.GetComponent<Button>().onClick.AddListener(() => { Btn_levelClick(int.Parse(rewardBtn.name)); });

                if (levelLineIndex % 2 != 0)
                {
                    CreatLevelLine();
                }
            }

            //add coming soon level btn
            if (_curLSKey == Singleton<ReadXml>.GetInstance().m_LevelMapDataInfo.Count)
            {
                // For the Coming Soon button, an extra line with its image hidden is added when
                // levelLineIndex is odd. The button is not renamed, gets no listener or map entry,
                // stays disabled and reuses the last picRand variant.
                if (levelLineIndex % 2 != 0)
                {
                    CreatLevelLine();
                    levelLine.GetComponentInChildren<Image>().enabled = false;
                }
                GameObject comingSoonBtn = GameObject.Instantiate(Resources.Load(patn_btn_level)) as GameObject;
                comingSoonBtn.transform.SetParent(pool_btn_level.transform, false);
                comingSoonBtn.transform.Find("Icon").GetComponent<Image>().sprite = Singleton<BaseConfigs>.GetInstance().ResLoadSprite("Image/UI/Btn/btn_level_" + picRand + "_notClick");
                comingSoonBtn.transform.Find("StarList").gameObject.SetActive(false);
                comingSoonBtn.transform.Find("levelNumber").GetComponent<RectTransform>().sizeDelta = new Vector2(458, 96);
                comingSoonBtn.GetComponentInChildren<Text>().text = "Coming Soon";
                comingSoonBtn.GetComponentInChildren<Text>().fontSize = 55;
                comingSoonBtn.GetComponent<Button>().interactable = false;
            }
            #endregion
        }
    }


    /// <summary>
    /// Tiles the sea background down Content's measured height in 1920-unit steps. A height of 5000
    /// gives needCount 2 and three tiles at y 0, -1920 and -3840; the extra tile covers the
    /// remainder dropped by the integer cast.
    /// </summary>
    private void LoadSeaBg()
    {
        float curYL = GetPreferredSize(pool_btn_level).y;
        int needCount = (int)(curYL / 1920);
        for (int i = 0; i < needCount + 1; i++)
        {
            GameObject oneObj = GameObject.Instantiate(Resources.Load("Prefab/UI/SeaBg")) as GameObject;
            oneObj.transform.SetParent(seaBg.transform, true);
            oneObj.transform.localScale = Vector3.one;
            oneObj.transform.localPosition = new Vector3(0, -i * 1920, 0);
        }
    }

    /// <summary>
    /// Most recently created line, which LoadLevelBtn reads to hide the image of the Coming Soon
    /// line.
    /// </summary>
    private GameObject levelLine;
    private void CreatLevelLine()
    {
        levelLine = GameObject.Instantiate(Resources.Load(path_levelLine)) as GameObject;
        levelLine.transform.SetParent(pool_btn_level.transform, false);
        // Uses the current levelLineIndex, so the line's mirroring matches the slot it was created
        // for.
        levelLine.GetComponent<LevelLineCtrl>().InitState(levelLineIndex);
    }

    /// <summary>
    /// Count of bonus stages created so far; it starts at 0 so the first bonus stage is 1.
    /// </summary>
    private int rewardLevelKey = 0;

    /// <summary>
    /// _key is a slot index, the button's name. Records whether the slot is a bonus slot and makes
    /// it currentLevel; for a bonus slot, rewardLevelString gets its ordinal, so slot 6 gives "1".
    /// Then activates the LevelStartPanel child.
    /// </summary>
    private void Btn_levelClick(int _key)
    {
        MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN, string.Empty);
        LevelBtnKey btnKey = pool_btn_level.transform.Find(_key.ToString()).GetComponent<LevelBtnKey>();
        Singleton<BaseConfigs>.GetInstance().isRewardLevel = btnKey.isRewardLevel;
        Singleton<BaseConfigs>.GetInstance().currentLevel = _key;
        if (btnKey.isRewardLevel)
        {
            Singleton<BaseConfigs>.GetInstance().rewardLevelString = Singleton<BaseConfigs>.GetInstance().m_rewardAddMapIndexKey[Singleton<BaseConfigs>.GetInstance().currentLevel].ToString();
        }
        transform.Find(BaseConfigs.UI_PANELNAME_LEVELSTART).gameObject.SetActive(true);
    }


}
