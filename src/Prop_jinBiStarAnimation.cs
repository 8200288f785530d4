/*
 * Gives a prop a linked effect object, set by InitState, and destroys that effect when the prop is
 * disabled or destroyed. A coroutine can flip the "item" child horizontally back and forth.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Prop_jinBiStarAnimation : MonoBehaviour {

    private float scaleX;
    private GameObject ani_item;
    [HideInInspector]
    public GameObject linkedEffect;

    private void Awake()
    {
        ani_item = transform.Find("item").gameObject;
    }


    public void InitState(GameObject _yz)
    {
        linkedEffect = _yz;
    }

	void Start () {
		
	}

    private float s_t;
    private float _lastScaleX;
    private float _targetScaleX;
    private void ScaleToOp()
    {
        StartCoroutine(WaitForScaleXAni());
    }
    /// <summary>
    /// s_t rises by 0.6 per second, so one flip from scaleX to -scaleX takes about 1/0.6 ≈ 1.67 s.
    /// The coroutine then snaps to the exact end value, negates scaleX and restarts through
    /// ScaleToOp, so it never stops on its own.
    /// </summary>
    IEnumerator WaitForScaleXAni()
    {
        s_t = 0;
        _lastScaleX = scaleX;
        _targetScaleX = -scaleX;
        while (s_t < 1)
        {
            s_t += Time.deltaTime * 0.6f;
            ani_item.transform.localScale = Vector3.Lerp(new Vector3(_lastScaleX, 1, 1), new Vector3(_targetScaleX, 1, 1), s_t);
            yield return null;
        }
        ani_item.transform.localScale = new Vector3(_targetScaleX, 1, 1);
        scaleX = -scaleX;
        ScaleToOp();
    }

    void OnDestroy()
    {
        // The effect is a separate object, so it has to be destroyed here or it would outlive the
        // prop.
        Destroy(linkedEffect);
    }

    void OnDisable()
    {
        Destroy(linkedEffect);
    }
}
