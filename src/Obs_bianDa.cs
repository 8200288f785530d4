/*
 * Runs a repeating grow-and-shrink cycle for one obstacle that temporarily claims the 3x3 block
 * around its cell in the shared grid. InitState records the cell and starts the cycle. After a
 * 3-second wait with the game unpaused, the obstacle scales up and writes its code and object into
 * the surrounding empty cells and any player cell. After a further unpaused 2-second wait it
 * scales back and releases those cells. iTween oncomplete callbacks chain the stages, and
 * CancelInvoke stops each pending repeat before the next stage starts.
 */
using System.Collections;
using UnityEngine;

public class Obs_bianDa : MonoBehaviour {
    /// <summary>
    ///在铺上时 检测一下 ，玩家在 max 周围9个 点上 或 玩家 自己
    /// 如果 玩家 自己被淹没 直接游戏结束
    /// </summary>

    [HideInInspector]
    public bool isAttack;

    int high, wide, mapType;
    /// <summary>
    /// Row and column offsets from -1 to 1, covering the 3x3 block centred on this obstacle's cell.
    /// </summary>
    int[] high_wideChangeIndexList = new int[] { -1, 0, 1 };
    private bool isBig;

    Hashtable scaleHas = new Hashtable();
    private float scaleTime = 0.3f;
    /// <summary>
    /// Seconds between cycle attempts: stayTime while grown, invokeTime while shrunk; an attempt
    /// made while paused waits for the next repeat.
    /// </summary>
    private float stayTime = 2;
    private float invokeTime = 3;

    private Vector3 bigScale = new Vector3(1f, 1f, 1f);
    private Vector3 ptScale = new Vector3(0.5f, 0.5f, 0.5f);

    GameObject item ;

    GameObject item_02;

    void Awake() {
        item = this.transform.Find("5019_01").gameObject;
        item_02 = this.transform.Find("5019_02").gameObject;
        item.transform.localScale = ptScale;
    }
    /// <summary>
    /// Stores the cell and its tile code, which Operation writes into claimed cells and BackPtScale
    /// looks for as 5019, then starts the cycle.
    /// </summary>
    public void InitState(int _high, int _wide, int _mapType)
    {
        high = _high;
        wide = _wide;
        mapType = _mapType;
        InvokeOperation();
    }

    private void LateUpdate()
    {
        if (isBig)
        {
            // Spins the grown sprite at 200 degrees per second and keeps item_02 at the same
            // angle.
            item.transform.Rotate(Vector3.back * 200 * Time.deltaTime);
            item_02.transform.rotation = item.transform.rotation;
        }
    }

    //隔一段时间开始执行
    void InvokeOperation() {
        item_02.GetComponent<Animator>().enabled = true;
        item.SetActive(false);
        isBig = false;
        item.transform.eulerAngles = Vector3.zero;
        item_02.transform.rotation = item.transform.rotation;
        // Tries InvokeBig every 3 seconds until it finds the game unpaused.
        InvokeRepeating("InvokeBig", invokeTime, invokeTime);
    }

    //开始人物周围显示地图
    void InvokeBig()
    {
        //执行之前先检测是否暂停
        if (!Singleton<BaseConfigs>.GetInstance().isPause)
        {
            item.SetActive(true);
            isBig = true;
            item_02.GetComponent<Animator>().enabled = false;
            // Cancels the repeat so the growth happens once; Operation repeats the cancel.
            CancelInvoke();
            Operation();
        }
    }

   //激活物体
   void Operation()
   {
       CancelInvoke();
       // When the 0.3-second scale-up ends, iTween calls InvokeBackPtScale on this object.
       ScaleConfigs(scaleTime, bigScale, "InvokeBackPtScale");
       iTween.ScaleTo(item, scaleHas);
       isAttack = true;
       for (int i = 0; i < high_wideChangeIndexList.Length; i++)
       {
           for (int j = 0; j < high_wideChangeIndexList.Length; j++)
            {
                // The offsets are not range-checked; they stay inside the grid because MapCtrl
                // surrounds the layout with a 9-cell border. Only empty cells (5000) and the
                // player's cell (1000) are claimed, and all other tiles are left alone.
                switch (Singleton<BaseConfigs>.GetInstance().mapArray[high + high_wideChangeIndexList[i]][wide + high_wideChangeIndexList[j]])
                {
                    case BaseConfigs.MAPTYPE_NONE:
                        Singleton<BaseConfigs>.GetInstance().mapArray[high + high_wideChangeIndexList[i]][wide + high_wideChangeIndexList[j]] = mapType;
                        Singleton<BaseConfigs>.GetInstance().mapObjects[high + high_wideChangeIndexList[i]][wide + high_wideChangeIndexList[j]] = this.gameObject;
                        break;
                    case BaseConfigs.MAPTYPE_PLAYER:
                        Singleton<BaseConfigs>.GetInstance().mapArray[high + high_wideChangeIndexList[i]][wide + high_wideChangeIndexList[j]] = mapType;
                        Singleton<BaseConfigs>.GetInstance().mapObjects[high + high_wideChangeIndexList[i]][wide + high_wideChangeIndexList[j]] = this.gameObject;
                        // Claiming the player's cell also asks PlayerCtrl to check for death.
                        Singleton<BaseConfigs>.GetInstance().player_gameObject.GetComponent<PlayerCtrl>().DetectionDie();
                        break;
                }
            }
       }
      
   }

   //执行变回正常 函数
   void InvokeBackPtScale()
   {
       // Tries InvokeSmall every 2 seconds until the game is unpaused.
       InvokeRepeating("InvokeSmall",stayTime,stayTime);
   }

   void InvokeSmall()
   {
       //执行之前先检测是否暂停
       if (!Singleton<BaseConfigs>.GetInstance().isPause)
       {
           CancelInvoke();
           BackPtScale();
       }
   }

   //变回正常 函数
    void BackPtScale() {
        CancelInvoke();
        // When the 0.3-second scale-down ends, iTween calls InvokeOperation, which restarts the
        // cycle.
        ScaleConfigs(scaleTime, ptScale, "InvokeOperation");
        iTween.ScaleTo(item, scaleHas);
        isAttack = false;
        for (int i = 0; i < high_wideChangeIndexList.Length; i++)
        {
            for (int j = 0; j < high_wideChangeIndexList.Length; j++)
            {
                if (Singleton<BaseConfigs>.GetInstance().mapArray[high + high_wideChangeIndexList[i]][wide + high_wideChangeIndexList[j]] == BaseConfigs.MAPTYPE_BIANDA) {
                    // The centre cell is skipped so the obstacle keeps its own cell; every other
                    // cell holding 5019 is released to empty with no object.
                    if (i == 1 && j == 1) {
                    }
                    else 
                    {
                        Singleton<BaseConfigs>.GetInstance().mapArray[high + high_wideChangeIndexList[i]][wide + high_wideChangeIndexList[j]] = BaseConfigs.MAPTYPE_NONE;
                        Singleton<BaseConfigs>.GetInstance().mapObjects[high + high_wideChangeIndexList[i]][wide + high_wideChangeIndexList[j]] = null;
                    }
                }
            }
        }
    }
    //scale配置 函数
    private void ScaleConfigs(float _time,Vector3 _scaleVec,string _callBackName) {
        // Cleared first because Hashtable.Add throws on a key that is already present, and this
        // table is reused for every tween.
        scaleHas.Clear();
        scaleHas.Add("time", _time);
        scaleHas.Add("scale", _scaleVec);
        scaleHas.Add("easetype", iTween.EaseType.easeOutExpo);
        scaleHas.Add("oncomplete", _callBackName);
        scaleHas.Add("oncompletetarget", this.gameObject);
    }
}
