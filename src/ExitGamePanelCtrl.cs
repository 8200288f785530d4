/*
 * Shows a confirm-quit dialog whose background pops in on enable. Yes quits the application, and
 * No shrinks the background and deactivates the panel once the animation finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitGamePanelCtrl : UIManage {

    private GameObject bg;
    private Button btn_yes;
    private Button btn_no;
    
    private void Awake () 
    {
        bg = transform.Find("BG").gameObject;
        btn_yes = bg.transform.Find("Btn_yes").GetComponent<Button>();
        btn_no = bg.transform.Find("Btn_no").GetComponent<Button>();
        btn_yes.onClick.AddListener(Btn_yesClick);
        btn_no.onClick.AddListener(Btn_noClick);
    }

    private void OnEnable()
    {
        UIScaleToAnimation(bg, new Vector3(0.01f, 0.01f, 0.01f), Vector3.one, 0.3f, string.Empty, null);
    }

    /// <summary>
    /// 确认退出点击回调(游戏退出)
    /// </summary>
    private void Btn_yesClick()
    {
        // Application.Quit has no effect in the editor.
        Application.Quit();
    }

    /// <summary>
    /// 取消退出点击回调(关闭退出面板)
    /// </summary>
    private void Btn_noClick()
    {
        // NoCallBack is passed as a string and is called on this object after the 0.3 s shrink.
        UIScaleToAnimation(bg, Vector3.one, new Vector3(0.01f, 0.01f, 0.01f), 0.3f, "NoCallBack", gameObject);
    }

    private void NoCallBack()
    {
        gameObject.SetActive(false);
    }

}
