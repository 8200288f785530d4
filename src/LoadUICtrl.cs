/*
 * Drives the loading scene. Awake does one-time global setup and starts loading save data, Update
 * wires the ad and purchase callbacks once the SDK reports ready, and LateUpdate reveals the map
 * and then the start button. The start button appears only after save data has loaded and the
 * callbacks are set, and pressing it loads MainScene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using UnityEngine.UI;


/// <summary>
/// 加载场景中控制类
/// </summary>
public class LoadUICtrl : MonoBehaviourBase
{
    /// <summary>
    /// Limited to 0-60 in the inspector; applied to Application.targetFrameRate in Awake.
    /// </summary>
    [SerializeField, Range(0, 60), FormerlySerializedAs("_FrameRate")]
    public int m_frameRate = 60;

    public GameObject mapList;
    private GameObject exitPanel;
    public Button btn_start;

    /// <summary>
    /// Stays true until the ad and purchase callbacks are registered; LateUpdate waits for it to
    /// become false before showing the start button.
    /// </summary>
    private bool isCanInitAD = true;
    /// <summary>
    /// Set false in Awake and true in Start, so LateUpdate reveals nothing before Start has run.
    /// </summary>
    private bool isCanChangeScene;
    private void Awake()
    {
        Application.targetFrameRate = m_frameRate;
        // On Android the native splash is shown only on the first visit to this scene; Start hides
        // it and clears the flag.
        if (Application.platform == RuntimePlatform.Android && Singleton<BaseConfigs>.GetInstance().isFirstShowLoadScene)
        {
            CSharpToJava("SetSplash");
        }
        isCanChangeScene = false;
        // BaseConfigs.isLoaded guards setup meant to happen once per app run, so returning to this
        // scene does not load the config XML or create the ad object and tip panel again.
        if (!Singleton<BaseConfigs>.GetInstance().isLoaded)
        {
            Singleton<BaseConfigs>.GetInstance().isLoaded = true;
            Singleton<ReadXml>.GetInstance().LoadAllXml();
            GameObject obj = Instantiate(Resources.Load("Prefab/AdObj")) as GameObject;

            Singleton<BaseConfigs>.GetInstance().someTipPanel = Instantiate(Resources.Load("Prefab/UI/SomeTipPanel"), this.transform) as GameObject;
        }

        if (!Singleton<LoadSaveXML>.GetInstance().isLoaded)
        {
            Singleton<LoadSaveXML>.GetInstance().LoadAllXMLData();
        }
        exitPanel = transform.Find("ExitGamePanel").gameObject;
    }
    private void Start()
    {
        if (!isCanChangeScene)
        {
            isCanChangeScene = true;
        }
        btn_start.onClick.AddListener(Btn_startClick);
        if (Application.platform == RuntimePlatform.Android && Singleton<BaseConfigs>.GetInstance().isFirstShowLoadScene)
        {
            CSharpToJava("HideSplash");
            Singleton<BaseConfigs>.GetInstance().isFirstShowLoadScene = false;
        }
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!exitPanel.activeInHierarchy)
            {
                exitPanel.SetActive(true);
            }
        }

        // SdksManager.isInit is polled each frame because the SDK may finish starting after this
        // scene opens.
        if (isCanInitAD&& SdksManager.isInit)
        {
            SdksManager.instance.InitAd(Singleton<BaseConfigs>.GetInstance().basePageCallBack, Singleton<BaseConfigs>.GetInstance().baseVideoCallBack, Singleton<BaseConfigs>.GetInstance().baseBannerCallBack);
            PurchaseManager.Instance.SetCallback(Singleton<BaseConfigs>.GetInstance().basePurchaseCallback);
            isCanInitAD = false;
        }

    }
    private void LateUpdate()
    {
        if (isCanChangeScene)
        {
            if (Singleton<LoadSaveXML>.GetInstance().isLoaded)
            {
                if (!mapList.activeInHierarchy)
                {
                    mapList.SetActive(true);
                }
                if (!btn_start.gameObject.activeInHierarchy && !isCanInitAD)
                {
                    btn_start.gameObject.SetActive(true);
                }
            }
        }

    }

    private void Btn_startClick()
    {
        SceneManager.LoadScene(BaseConfigs.SCENE_PANELNAME_MAIN);
    }

}
