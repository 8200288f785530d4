/*
 * Counts down the seconds shown before play resumes, then calls the callback it was given.
 */
using UnityEngine;

/// <summary>
/// 倒计时面板控制类
/// </summary>
public class CountDownCtrl : MonoBehaviour
{
    public delegate void CountDownCallBack();
    private CountDownCallBack callBack;

    public void ShowCountDown(CountDownCallBack _callBack)
    {
        callBack = _callBack;
        Invoke("CountDownEnd", 3);
    }

    private void CountDownEnd()
    {
        gameObject.SetActive(false);
        callBack();
    }
}
