/*
 * Moves a cannon bullet one cell at a time in a fixed direction over the shared map until it
 * reaches a cell that is neither empty ground nor the player. Operation checks the next cell,
 * starts the MoveTo coroutine, and moves the bullet's type and object in mapArray and mapObjects.
 * MoveTo slides the bullet into place and then calls Operation again. On any other cell the bullet
 * leaves an explosion effect and returns to the pool.
 */
using UnityEngine;
using System.Collections;

public class Obs_huoPaoBullet : MonoBehaviour {

    private int high;
    private int wide;
    private int mapType;
    /// <summary>
    /// Type of the cannon that fired this bullet, used to pick the sprite rotation and to keep the
    /// cannon's own cell from being cleared.
    /// </summary>
    private int parentMapType;

    private int highChangeIndex;
    private int wideChangeIndex;

    private float m_t;
    private Vector3 _lastPos;
    private Vector3 _targetPos;

    public void InitState(int _high, int _wide, int _highChangeIndex, int _wideChangeIndex, int _mapType, int _parentMapType)
    {
        high = _high;
        wide = _wide;
        highChangeIndex = _highChangeIndex;
        wideChangeIndex = _wideChangeIndex;
        mapType = _mapType;
        parentMapType = _parentMapType;
        //子弹方向配置
        switch(parentMapType)
        {
            case BaseConfigs.MAPTYPE_PENHUO_LEFT:   
                transform.Find("5022_item").eulerAngles = new Vector3(0f, 0f, 180f);
                break;
            case BaseConfigs.MAPTYPE_PENHUO_RIGHT:
                transform.Find("5022_item").eulerAngles = new Vector3(0f, 0f, 0);
                break;
            case BaseConfigs.MAPTYPE_PENHUO_UP:
                transform.Find("5022_item").eulerAngles = new Vector3(0f, 0f, 90f);
                break;
            case BaseConfigs.MAPTYPE_PENHUO_DOWN:
                transform.Find("5022_item").eulerAngles = new Vector3(0f, 0f, -90f);
                break;
        }

        Operation();
    }

    private void Operation()
    {
        // The bullet starts on the cannon's own cell, which holds parentMapType, so the first step
        // leaves that cell untouched.
        int cellType = Singleton<BaseConfigs>.GetInstance().mapArray[high + highChangeIndex][wide + wideChangeIndex];
        switch (cellType)
        {
            case BaseConfigs.MAPTYPE_NONE:  //空地
                // StartCoroutine runs MoveTo up to its first yield right away, so MoveTo reads its
                // start and target from the current cell; high and wide must be advanced only
                // after this call.
                StartCoroutine(MoveTo());
                //发射炮口处如果不是炮台 将炮口位置变为空地
                if (Singleton<BaseConfigs>.GetInstance().mapArray[high][wide] != parentMapType)
                {
                    Singleton<BaseConfigs>.GetInstance().mapArray[high][wide] = BaseConfigs.MAPTYPE_NONE;
                    Singleton<BaseConfigs>.GetInstance().mapObjects[high][wide] = null;
                }
                // The new cell is marked before the bullet arrives, so the bullet occupies it for
                // the whole slide.
                high += highChangeIndex;
                wide += wideChangeIndex;
                Singleton<BaseConfigs>.GetInstance().mapArray[high][wide] = mapType;
                Singleton<BaseConfigs>.GetInstance().mapObjects[high][wide] = gameObject;
                break;
            case BaseConfigs.MAPTYPE_PLAYER:  //玩家
                //檢測死亡
                Singleton<BaseConfigs>.GetInstance().player_gameObject.GetComponent<PlayerCtrl>().DetectionDie();

                // After the death check the bullet keeps flying into the player's cell.
                StartCoroutine(MoveTo());
                //发射炮口处如果不是炮台 将炮口位置变为空地
                if (Singleton<BaseConfigs>.GetInstance().mapArray[high][wide] != parentMapType)
                {
                    Singleton<BaseConfigs>.GetInstance().mapArray[high][wide] = BaseConfigs.MAPTYPE_NONE;
                    Singleton<BaseConfigs>.GetInstance().mapObjects[high][wide] = null;
                }
                high += highChangeIndex;
                wide += wideChangeIndex;
                Singleton<BaseConfigs>.GetInstance().mapArray[high][wide] = mapType;
                Singleton<BaseConfigs>.GetInstance().mapObjects[high][wide] = gameObject;
                break;
            default:    //把子弹打回去
                // Hitting anything else frees the bullet's cell unless it is still the cannon's,
                // shows an explosion and hands the object back to the pool, which ends the chain.
                if (Singleton<BaseConfigs>.GetInstance().mapArray[high][wide] != parentMapType)
                {
                    Singleton<BaseConfigs>.GetInstance().mapArray[high][wide] = BaseConfigs.MAPTYPE_NONE;
                    Singleton<BaseConfigs>.GetInstance().mapObjects[high][wide] = null;
                }
                MonoSingleton<EffectManage>.GetInstance().CreatEffect(EffectManage.HUOPAO_BULLET_BOOM, transform.position);   //爆炸
                MonoSingleton<Pool>.GetInstance().Recovery(gameObject);
                break;
        }
    }

    IEnumerator MoveTo()
    {
        m_t = 0f;
        _lastPos = new Vector3(wide, Singleton<BaseConfigs>.GetInstance().y_change_num - high, 0);
        _targetPos = new Vector3(wide + wideChangeIndex, Singleton<BaseConfigs>.GetInstance().y_change_num - high
            + -highChangeIndex);
        while (m_t < 1f)
        {
            if(!Singleton<BaseConfigs>.GetInstance().isPause)
            {
                // At 18 per second one cell takes about 0.056 seconds, about four frames at 60
                // fps, with t growing by about 0.3 each frame; while paused, t is frozen and the
                // bullet waits in place.
                m_t += Time.deltaTime * 18;
                transform.position = Vector3.Lerp(_lastPos, _targetPos, m_t);
            }
            yield return null;
        }
        // Lerp clamps t to 1, so the bullet ends exactly on the target before the next step.
        Operation();
    }
}
