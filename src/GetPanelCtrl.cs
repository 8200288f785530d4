/*
 * Shows the item just received. OnEnable scales the panel in from 0.01 over 0.3 s, and the
 * animation helper then calls StartCallBack by name, which enables clicking. A primary mouse
 * button press then scales it out, and ExitCallBack runs the shared GetPanel_callBack outside the
 * main scene before hiding the panel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 获得界面
/// </summary>
public class GetPanelCtrl : UIManage
{
    
    private GameObject bg;
    private GameObject light_obj;

    private Image ima_icon;
    private Text tex_title;
    private Text tex_num;
    private BoxCollider2D bgBoxC;

    /// <summary>
    /// False until the entrance finishes and again after the first press, so one press triggers one
    /// exit.
    /// </summary>
    private bool isCanClick;
    private void Awake()
    {
        bg = transform.Find("BG").gameObject;
        light_obj = bg.transform.Find("Light").gameObject;
        bgBoxC = bg.GetComponent<BoxCollider2D>();
        ima_icon = bg.transform.Find("Ima_icon").GetComponent<Image>();
        tex_num = bg.transform.Find("Tex_num").GetComponent<Text>();
        tex_title = bg.transform.Find("Tex_title").GetComponent<Text>();
    }
    private void OnEnable()
    {
        UIScaleToAnimation(bg, new Vector3(0.01f, 0.01f, 0.01f), Vector3.one, 0.3f, "StartCallBack", this.gameObject);
    }
    /// <summary>
    /// SetNativeSize resizes the image to the sprite's own size; an empty title keeps the title
    /// text already shown.
    /// </summary>
    public void InitState(string _iconPath,string _numStr, string _titleStr = "")
    {
        ima_icon.sprite = Resources.Load(_iconPath, typeof(Sprite)) as Sprite;
        ima_icon.SetNativeSize();
        // "-1" and "-2" leave the number blank.
        if (_numStr == "-1" || _numStr =="-2")
        {
            tex_num.text = string.Empty;
        }
        else
        {
            tex_num.text = _numStr;
        }
        if (_titleStr != string.Empty)
        {
            tex_title.text = _titleStr;
        }
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0) && isCanClick)
        {
            isCanClick = false;
            UIScaleToAnimation(bg, Vector3.one, new Vector3(0.01f, 0.01f, 0.01f), 0.3f, "ExitCallBack", this.gameObject);
            MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN);
        }
    }
    private void LateUpdate()
    {
        light_obj.transform.Rotate(Vector3.back * 30f * Time.deltaTime);
    }
    private void StartCallBack()
    {
        isCanClick = true;
    }
    private void ExitCallBack()
    {
        if(Singleton<BaseConfigs>.GetInstance().GetPanel_callBack!= null && !Singleton<BaseConfigs>.GetInstance().isMainScene)
        {
            Singleton<BaseConfigs>.GetInstance().GetPanel_callBack();
        }

        this.gameObject.SetActive(false);
    }
    
}
