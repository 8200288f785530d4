/*
 * A trail tile that plays its animation and, after 5 s, clears its slot in the shared tuoWei_list
 * grid. It then replays the animation and returns itself to the pool 0.3 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TuoWeiCtrl : MonoBehaviour {

    private int high;
    private int wide;

	
	public void InitState(int _high, int _wide,Sprite _sprite)
    {
        // Cancelling first lets a reused pooled tile restart its 5 s timer instead of keeping an
        // earlier one.
        CancelInvoke();
        gameObject.GetComponent<Animator>().Play("TuoWei", 0, 0);
        high = _high;
        wide = _wide;
        gameObject.GetComponent<SpriteRenderer>().sprite = _sprite;
        Invoke("InvokeDestroy", 5.0f);
    }

    void InvokeDestroy()
    {
        CancelInvoke();
        // The grid slot is cleared before the 0.3 s wait, so the cell counts as free while the
        // fade still plays.
        Singleton<BaseConfigs>.GetInstance().tuoWei_list[high][wide] = null;
        gameObject.GetComponent<Animator>().Play("TuoWei", 0, 0);
        StartCoroutine(WaitForAni());
    }

    IEnumerator WaitForAni()
    {

        yield return new WaitForSeconds(0.3f);
        MonoSingleton<Pool>.GetInstance().Recovery(gameObject);
    }
}
