/*
 * Makes the "item" child bob up and down by 0.3 units forever with iTween. Start calls Move, whose
 * tween finishes by naming MoveCallBack; that moves back down and names Move, so the two ping-pong
 * with no loop of their own. Each step clears and refills one shared Hashtable before starting the
 * next tween. The same pairing applies to ScaleChange and ScaleChangeCallBack, which pulse the
 * "4001_yz" child between 0.7 and full scale over 1.2 s.
 */
using System.Collections;
using UnityEngine;

public class Prop_ciLun : MonoBehaviour
{
    private Hashtable moveHas = new Hashtable();
    private Hashtable scaleHas = new Hashtable();
    // Use this for initialization
    void Start()
    {
        Move();
    }

    private void Move()
    {
        MoveConfig(1.2f, new Vector3(0, 0.3f, 0), "MoveCallBack");
        // MoveBy is relative, so each leg adds 0.3 or -0.3 to the current position rather than
        // going to a fixed point.
        iTween.MoveBy(transform.Find("item").gameObject, moveHas);
    }

    private void MoveCallBack()
    {
        MoveConfig(1.2f, new Vector3(0, -0.3f, 0), "Move");
        iTween.MoveBy(transform.Find("item").gameObject, moveHas);
    }
    private void MoveConfig(float _time, Vector3 _targetPos, string _callBackName)
    {
        moveHas.Clear();
        moveHas.Add("time", _time);
        moveHas.Add("amount", _targetPos);
        moveHas.Add("oncomplete", _callBackName);
        moveHas.Add("easetype", iTween.EaseType.linear);
        // iTween calls the "oncomplete" method by name on this object, so the strings passed in
        // must match method names in this class.
        moveHas.Add("oncompletetarget", this.gameObject);
    }


    private void ScaleChange()
    {
        ScaleChangeConfig(1.2f, new Vector3(0.7f, 0.7f, 0.7f), "ScaleChangeCallBack");
        iTween.ScaleTo(transform.Find("4001_yz").gameObject, scaleHas);
    }

    private void ScaleChangeCallBack()
    {
        ScaleChangeConfig(1.2f, new Vector3(1f, 1f, 1f), "ScaleChange");
        iTween.ScaleTo(transform.Find("4001_yz").gameObject, scaleHas);
    }

    private void ScaleChangeConfig(float _time, Vector3 _targetPos, string _callBackName)
    {
        scaleHas.Clear();
        scaleHas.Add("time", _time);
        scaleHas.Add("scale", _targetPos);
        scaleHas.Add("oncomplete", _callBackName);
        scaleHas.Add("easetype", iTween.EaseType.linear);
        scaleHas.Add("oncompletetarget", this.gameObject);
    }


    void OnDestroy()
    {
        // Stopping the tweens on "item" ends the callback chain so no completion fires on a
        // torn-down object.
        iTween.Stop(transform.Find("item").gameObject);
    }

    void OnDisable()
    {
        iTween.Stop(transform.Find("item").gameObject);
    }
}
