/*
 * Base class for panels, with scale and move animations and text fitting. The iTween scale helpers
 * fill a single shared Hashtable, cleared on each call, and name callbacks as strings that iTween
 * invokes on a given GameObject. The coroutine helpers instead lerp over time and call a delegate.
 * SToBToSAnimation chains two tweens through gObj and SToBToSCallBack.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI管理
/// </summary>
public class UIManage : MonoBehaviour
{
    /// <summary>
    /// Holds the target of the most recent SToBToSAnimation call, which SToBToSCallBack later
    /// scales back.
    /// </summary>
    private GameObject gObj;
    /// <summary>
    /// Shared by every iTween helper in this class and cleared at the start of each tween setup.
    /// </summary>
    private Hashtable itweenHas = new Hashtable();

    /// <summary>
    /// 文本信息宽度变化
    /// </summary>
    protected void TextMsgScaleChange(Text textObj, float bestWidth, GameObject followObj = null)
    {
        if (textObj.preferredWidth > bestWidth)
        {
            //计算出字符串缩小的比例
            float scaleX = 1 / (textObj.preferredWidth / bestWidth);
            textObj.transform.localScale = new Vector3(scaleX, scaleX, 1f);
        }

        if (followObj != null)
        {
            //计算出停靠对象右侧的位置
            float followObjRightPosX = followObj.GetComponent<RectTransform>().localPosition.x + followObj.GetComponent<RectTransform>().rect.width / 2;
            float textObjRightPosX = textObj.rectTransform.rect.width / 2;                 //文字的一半宽度

            // The text's centre is set half its width right of followObj's right edge, at
            // followObj's height.
            textObj.transform.localPosition = new Vector3(followObjRightPosX + textObjRightPosX, followObj.GetComponent<RectTransform>().localPosition.y, 0f);
        }
    }


    /// <summary>
    /// UI缩放动画
    /// </summary>
    /// <param name="_gObj"> 动画对象 </param>
    /// <param name="_currentSca"> 当前大小 </param>
    /// <param name="_targetSca"> 目标大小 </param>
    /// <param name="_time"> 时间 </param>
    /// <param name="_callBackName"> 回调方法名 </param>
    /// <param name="_callBackObj"> 回调对象 </param>
    protected void UIScaleToAnimation(GameObject _gObj, Vector3 _currentSca, Vector3 _targetSca, float _time, string _callBackName = "", GameObject _callBackObj = null)
    {
        // The start scale is set and the object activated before the tween, so the first visible
        // frame shows _currentSca.
        _gObj.transform.localScale = _currentSca;
        _gObj.SetActive(true);
        itweenHas.Clear();

        itweenHas.Add("scale"   , _targetSca);
        itweenHas.Add("time"    , _time);

        // iTween gets a callback only when a target object is given; a name passed without an
        // object is ignored.
        if (_callBackObj!=null)
        {
            itweenHas.Add("oncomplete", _callBackName);
            itweenHas.Add("oncompletetarget", _callBackObj);
        }
        
        itweenHas.Add("easetype", iTween.EaseType.easeOutCubic);
        iTween.ScaleTo(_gObj, itweenHas);
    }

    /// <summary>
    /// UI缩放动画 大--小--大
    /// </summary>
    protected void SToBToSAnimation(GameObject _gObj, Vector3 _currentSca, Vector3 _targetSca, float _time)
    {
        gObj = _gObj;
        gObj.transform.localScale = _currentSca;
        // The first leg scales to _targetSca over _time. When it completes, SToBToSCallBack runs
        // on this component's GameObject and scales gObj back to (1,1,1) over 0.8 s.
        SToBToSCongfigs(_time, _targetSca, "SToBToSCallBack");
        iTween.ScaleTo(gObj, itweenHas);
    }
    private void SToBToSCallBack()
    {
        // An empty name adds no further callback, which ends the chain after the second leg.
        SToBToSCongfigs(0.8f, new Vector3(1f, 1f, 1f), string.Empty);
        iTween.ScaleTo(gObj, itweenHas);
    }
    private void SToBToSCongfigs(float _time, Vector3 _scaleVec, string _callBackName)
    {
        itweenHas.Clear();
        itweenHas.Add("time", _time);
        itweenHas.Add("scale", _scaleVec);
        itweenHas.Add("easetype", iTween.EaseType.easeOutExpo);
        if (_callBackName != string.Empty)
        {
            itweenHas.Add("oncomplete", _callBackName);
            itweenHas.Add("oncompletetarget", this.gameObject);
        } 
    }

    /// <summary>
    ///  UI移动动画
    /// </summary>
    protected void UIMoveTo(GameObject _gobj,Vector3 _currPos ,Vector3 _targetPos , float _time , Action _callBack = null)
    {
        _gobj.transform.localPosition = _currPos;
        // The coroutine runs on this component, so deactivating this GameObject stops the move and
        // the callback never fires.
        StartCoroutine(WaitForUIMoveTo(_gobj, _currPos, _targetPos, _time, _callBack));
    }
    private IEnumerator WaitForUIMoveTo(GameObject _gobj, Vector3 _currPos, Vector3 _targetPos, float _time, Action _callBack = null)
    {
        float _t = 0f;
        while (_t < 1f)
        {
            // _t advances by deltaTime divided by _time. With _time 0.5 at 60 fps it adds about
            // 0.033 per frame, finishing in roughly 30 frames. With _time 0, the division gives
            // infinity, Lerp clamps to the target, and the loop ends after one frame.
            _t += Time.deltaTime / _time;
            _gobj.transform.localPosition = Vector3.Lerp(_currPos, _targetPos, _t);
            yield return null;
        }
        _gobj.transform.localPosition = _targetPos;
        //回调
        if (_callBack != null){ _callBack(); }
    }

    /// <summary>
    /// UI缩放动画
    /// </summary>
    protected void UIIEScaleTo(GameObject _gobj, Vector3 _currPos, Vector3 _targetPos, float _time, Action _callBack = null)
    {
        // Here _currPos and _targetPos are scales, applied to localScale.
        _gobj.transform.localScale = _currPos;
        StartCoroutine(WaitForUIIEScaleTo(_gobj, _currPos, _targetPos, _time, _callBack));
    }
    private IEnumerator WaitForUIIEScaleTo(GameObject _gobj, Vector3 _currPos, Vector3 _targetPos, float _time, Action _callBack = null)
    {
        float _t = 0f;
        while (_t < 1f)
        {
            // Same timing as WaitForUIMoveTo: _t reaches 1 after about _time seconds, and Lerp
            // clamps any overshoot.
            _t += Time.deltaTime / _time;
            _gobj.transform.localScale = Vector3.Lerp(_currPos, _targetPos, _t);
            yield return null;
        }
        _gobj.transform.localScale = _targetPos;
        //回调
        if (_callBack != null) { _callBack(); }
    }
}
