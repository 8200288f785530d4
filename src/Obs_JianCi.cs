/*
 * Runs one spike thrust from a spike trap toward a neighbouring cell and back. After a half-second
 * delay it checks that cell and thrusts out 0.746 of a cell. It then waits one second, retracts to
 * the trap, tells the trap that this direction may fire again and returns to the pool. The spike
 * never writes to mapArray.
 */
using UnityEngine;
using System.Collections;

public class Obs_JianCi : MonoBehaviour
{
    private Hashtable moveHas = new Hashtable();

    private int high;
    private int wide;

    private int highChangeIndex;
    private int wideChangeIndex;

    [HideInInspector]
    public GameObject parentObj;

    private GameObject mapObjectsGameObj;

    private string vecType;  //存储ci item的类型 up down left right

    private float moveTime = 0.08f;
    private float stayTime = 1;

    public void InitState(int _high, int _wide, int _highChangeIndex, int _wideChangeIndex, GameObject _mapObjectsGameObj, GameObject _parentObj, string _vecType)
    {
        high = _high;
        wide = _wide;
        highChangeIndex = _highChangeIndex;
        wideChangeIndex = _wideChangeIndex;
        mapObjectsGameObj = _mapObjectsGameObj;
        parentObj = _parentObj;
        vecType = _vecType;

        Operation();
    }

    public void Operation()
    {
        StartCoroutine(WaitForAttack());
    }

    private IEnumerator WaitForAttack()
    {
        yield return new WaitForSeconds(0.5f);
        int cellType = Singleton<BaseConfigs>.GetInstance().mapArray[high + highChangeIndex][wide + wideChangeIndex];
        // Thrusts only into empty ground, the player's cell or type 5012; otherwise the spike goes
        // back to the pool at once and the trap may fire that way again. Example: at row 4, column
        // 3 pointing up, the target is x 3, y y_change_num - 4 + 0.746.
        if (cellType == BaseConfigs.MAPTYPE_NONE || cellType == BaseConfigs.MAPTYPE_PLAYER || cellType == BaseConfigs.MAPTYPE_JIASU)
        {
            MoveConfigs(moveTime, new Vector3(wide + wideChangeIndex * 0.746f, Singleton<BaseConfigs>.GetInstance().y_change_num - high
                + -highChangeIndex * 0.746f), "InvokeToBack");
            iTween.MoveTo(this.gameObject, moveHas);
        }
        else
        {
            DestroySelf();
        }
    }

    private void InvokeToBack()
    {
        // The end of the thrust schedules the retract after stayTime.
        Invoke("MoveBack", stayTime);
    }

    private void MoveBack()
    {
        CancelInvoke();
        MoveConfigs(0.45f, parentObj.transform.position, "DestroySelf");
        iTween.MoveTo(this.gameObject, moveHas);
    }

    private void DestroySelf()
    {
        // vecType is passed back unchanged, so it must be one of the four strings the trap's
        // switch handles.
        parentObj.GetComponent<Obs_JianCiQiang>().ResetCanCreat(vecType);
        iTween.Stop(gameObject);
        MonoSingleton<Pool>.GetInstance().Recovery(gameObject);
    }

    //移动配置
    private void MoveConfigs(float _time, Vector3 _movePos, string _callBackName)
    {
        moveHas.Clear();
        moveHas.Add("time", _time);
        moveHas.Add("position", _movePos);
        moveHas.Add("oncomplete", _callBackName);
        moveHas.Add("easetype", iTween.EaseType.linear);
    }
}
