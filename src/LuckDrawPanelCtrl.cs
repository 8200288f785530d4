/*
 * Prize wheel that builds its slots once, in Awake, from the luck-draw config. For each entry it
 * places an icon at radius 330 and a count label at radius 200, spaced evenly around the circle,
 * and records the slot's angle window and a running cumulative probability. Each spin, started on
 * enable and by the start button, draws 0–99, picks the slot whose cumulative band holds that
 * draw, and turns the wheel to a random angle inside that slot's window plus five full turns. When
 * the turn finishes, the slot is highlighted for one second, the congratulations panel receives
 * the reward, and the panel closes and resets the wheel angle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Boom;

/// <summary>
///   幸运大抽奖
/// </summary>
public class LuckDrawPanelCtrl : UIManage
{

    private GameObject luckDrawBK;
    private GameObject items;
    private GameObject itemsDisNumText;

    private Button btn_startLuckDraw;
    private Button btn_exit;

    private string loadItemPath, loadItemDisTextPath;

    /// <summary>
    /// With 8 config entries, includedAngle is 45 and the half is 22.5, giving slot 0 a window of
    /// -22.5..22.5 and slot 1 a window of 22.5..67.5.
    /// </summary>
    private float includedAngle, includedAngle_half, includedAngle_change;

   
    private float[][] itemsAngleRange;
    private int itemsAngleRange_index;

    //恭喜获得
    private GameObject congratulationsPanel;


    /// <summary>
    /// _diZeng accumulates probabilities while slots are built. _randomIndex holds the chosen slot,
    /// which the later callbacks read.
    /// </summary>
    private int _randomProbability,_diZeng,_randomIndex;
    private float _randomAngel;


    /// <summary>
    /// Cumulative upper bounds: probabilities 50, 30 and 20 give 50, 80, 100, so a draw of 65 falls
    /// in [50,80) and selects slot 1.
    /// </summary>
    List<int> randomProbabilityList = new List<int>();
    Hashtable itweenHas = new Hashtable();
    private float playTimes = 2.5f;


    private void Awake()
    {
        loadItemPath = "Prefab/UI/LuckDraw_item";
        loadItemDisTextPath = "Prefab/UI/LuckDrawDisNumText";
        luckDrawBK = transform.Find("LuckDrawBK").gameObject;
        items = luckDrawBK.transform.Find("Items").gameObject;
        itemsDisNumText = luckDrawBK.transform.Find("ItemsDisNumText").gameObject;
        btn_startLuckDraw = transform.Find("Btn_startLuckDraw").GetComponent<Button>();
        btn_startLuckDraw.onClick.AddListener(Btn_startLuckDrawClick);
        btn_exit = transform.Find("Btn_exit").GetComponent<Button>();
        btn_exit.onClick.AddListener(Btn_exitClick);
        congratulationsPanel = transform.parent.Find(BaseConfigs.UI_PANELNAME_CONGRATULATIONS).gameObject;
        LoadLuckDraw();
    }

    private void OnEnable()
    {
        BaseConfigs.GetInstance().isPause = true;
        StartRotate();
    }


    private void LoadLuckDraw()
    {
        includedAngle = 180f / (ReadXml.GetInstance().m_luckDrawCofig.Count * 0.5f);   //转盘一份占得范围
        includedAngle_half = includedAngle * 0.5f;         //转盘一份占得范围的一半作为偏差值，使范围超出一点   
        includedAngle_change = 0;
        itemsAngleRange = new float[ReadXml.GetInstance().m_luckDrawCofig.Count][];
        itemsAngleRange_index = 0;
        // GetReward looks up the config with _randomIndex+1, so slot order here must match keys
        // 1..count.
        foreach (int key in ReadXml.GetInstance().m_luckDrawCofig.Keys)
        {
            GameObject gameObj = Instantiate(Resources.Load(loadItemPath)) as GameObject ;
            gameObj.transform.SetParent(items.transform, false);
            gameObj.transform.localPosition = Vector3.zero;
            gameObj.GetComponent<Image>().sprite = Resources.Load("Image/UI/"+ReadXml.GetInstance().m_luckDrawCofig[key].icon, typeof(Sprite)) as Sprite;
            // Sine for x and cosine for y put angle 0 at the top with angles running clockwise;
            // the negative z rotation turns each icon to match its slot.
            float x = 330 * Mathf.Sin(includedAngle_change * Mathf.PI / 180);
            float y = 330 * Mathf.Cos(includedAngle_change * Mathf.PI / 180);
            gameObj.transform.localPosition = new Vector3(x, y, 0);
            gameObj.transform.eulerAngles = new Vector3(0, 0, -includedAngle_change);

            GameObject gameObjText = Instantiate(Resources.Load(loadItemDisTextPath)) as GameObject;
            gameObjText.transform.SetParent(itemsDisNumText.transform, false);
            gameObjText.transform.localPosition = Vector3.zero;
            gameObjText.GetComponent<Text>().text = "X "+ ReadXml.GetInstance().m_luckDrawCofig[key].number;
            float xText = 200 * Mathf.Sin(includedAngle_change * Mathf.PI / 180);
            float yText = 200 * Mathf.Cos(includedAngle_change * Mathf.PI / 180);
            gameObjText.transform.localPosition = new Vector3(xText, yText, 0);
            gameObjText.transform.eulerAngles = new Vector3(0, 0,- includedAngle_change);


            itemsAngleRange[itemsAngleRange_index] = new float[2];
            itemsAngleRange[itemsAngleRange_index][0] = includedAngle_change - includedAngle_half;
            itemsAngleRange[itemsAngleRange_index][1] = includedAngle_change + includedAngle_half;
            _diZeng += ReadXml.GetInstance().m_luckDrawCofig[key].probability;
            randomProbabilityList.Add(_diZeng);


            includedAngle_change += includedAngle;
            itemsAngleRange_index++;
        }

       
    }
   

    private void Btn_startLuckDrawClick()
    {
        StartRotate();
    }

    private void Btn_exitClick()
    {
        iTween.Stop(luckDrawBK);
        luckDrawBK.transform.eulerAngles = Vector3.zero;
        btn_startLuckDraw.interactable = true;
        gameObject.SetActive(false);
    }

    private void ConfigHas(float _z,float _time, iTween.EaseType _easeType, string _callBackName = "")
    {
        itweenHas.Clear();
        itweenHas.Add("z", _z);
        itweenHas.Add("time", _time);
        itweenHas.Add("easetype", _easeType);
        itweenHas.Add("oncomplete", _callBackName);
        itweenHas.Add("oncompletetarget", gameObject);
    }


    private void StartRotate()
    {
        // Every spin, the one started on enable too, disables the start button until
        // Btn_exitClick re-enables it, so no second turn is added to a running one.
        btn_startLuckDraw.interactable = false;
        _diZeng = 0;
        // The integer Range excludes its maximum, so the draw is 0–99. If the bounds sum to less
        // than 100 and the draw lands past the last one, no slot matches and _randomIndex keeps
        // its previous value.
        _randomProbability = Random.Range(0,100);
        for (int i = 0; i < randomProbabilityList.Count;  i++)
        {
            if(i==0)
            {
                if (_randomProbability >= 0 && _randomProbability < randomProbabilityList[i])
                {
                    _randomIndex = i;
                }
            }
            else
            {
                if (_randomProbability >= randomProbabilityList[i-1] && _randomProbability < randomProbabilityList[i])
                {
                    _randomIndex = i;
                }
            }
           
        }
        _randomAngel = Random.Range(itemsAngleRange[_randomIndex][0], itemsAngleRange[_randomIndex][1]);

        // A counterclockwise turn of the slot's angle brings that slot to the top. This holds
        // because exit and OnDisable reset the wheel to zero, and the extra 1800 degrees adds five
        // full turns over 8 seconds.
        ConfigHas(_randomAngel+1800,8, iTween.EaseType.easeOutQuint,"RotateCallBack");
        iTween.RotateAdd(luckDrawBK, itweenHas);

        playTimes = 2.5f;
        // Repeats every 0.1 seconds from 2.5 down, about 25 coin sounds, and then cancels itself.
        InvokeRepeating("InvokePlaySound",0,0.1f);
    }



    private void InvokePlaySound() //循环播放
    {
        if (playTimes > 0)
        {
            playTimes -= 0.1f;
            MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_MONEY, "");
        }
        else
        {
            CancelInvoke("InvokePlaySound");
        }
       
    }

    private void RotateCallBack()
    {
        MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_EATSTAR,"");
        // Items' children are in creation order, so the child index equals the slot index.
        items.transform.GetChild(_randomIndex).Find("zhongJiangBg").gameObject.SetActive(true);
        Invoke("GetReward", 1f);
    }

    private void GetReward()
    {
        CancelInvoke("GetReward");
        items.transform.GetChild(_randomIndex).Find("zhongJiangBg").gameObject.SetActive(false);
        congratulationsPanel.SetActive(true);
        congratulationsPanel.GetComponent<CongratulationsPanelCtrl>().InitState("UI/"+ReadXml.GetInstance().m_luckDrawCofig[_randomIndex+1].icon, ReadXml.GetInstance().m_luckDrawCofig[_randomIndex+1].number.ToString(), _randomIndex+1, 0);
        // Stops any running tween, zeroes the angle, re-enables the button and deactivates the
        // panel.
        Btn_exitClick();
    }

    private void OnDisable()
    {
        luckDrawBK.transform.eulerAngles = Vector3.zero;
    }

}
