/*
 * Patrols a monster back and forth along one row or column of the shared map, turning around at
 * any cell that is neither empty ground nor the player. InitState picks the axis and starts a
 * one-second wait that repeats until the game is unpaused. Operation then steps one cell, and each
 * step's iTween completion calls Operation again, so there is no pause between cells. Every step
 * moves the monster's type and object in mapArray and mapObjects, and entering the player's cell
 * first calls the player's death check.
 */
using UnityEngine;
using System.Collections;

public class Obs_guaiWu : MonoBehaviour
{
    private int high;
    private int wide;

    private Hashtable moveHas = new Hashtable();
    private Hashtable rotateHas = new Hashtable();

    private float moveTime = 0.2f;

    private int mapType;

    private int highChangeIndex;
    private int wideChangeIndex;

    private bool isFirstMove = true;

    public void InitState(int _high, int _wide, int _mapType)
    { 
        high = _high;
        wide = _wide;

        mapType = _mapType;

        // A mapType of 5013 steps along columns (+1 column to start); any other type steps along
        // rows (+1 row to start).
        if (mapType == BaseConfigs.MAPTYPE_GUAIWU_LR)
        {
            highChangeIndex = 0;
            wideChangeIndex = 1;
        }
        else
        {
            highChangeIndex = 1;
            wideChangeIndex = 0;
        }

        InvokeRepeating("InvoekeMove", 1, 1);

        RotateItween();
    }

    private void InvoekeMove()
    {
        if(!Singleton<BaseConfigs>.GetInstance().isPause)
        {
            CancelInvoke();
            Operation();
        }
    }

    private void Operation()
    {
        // Looks one cell ahead in the current direction.
        int cellType = Singleton<BaseConfigs>.GetInstance().mapArray[high + highChangeIndex][wide + wideChangeIndex];
        switch(cellType)
        {
            case BaseConfigs.MAPTYPE_NONE:  //空地
                MoveChange();
                break;
            case BaseConfigs.MAPTYPE_PLAYER:  //玩家
                //檢測死亡                
                Singleton<BaseConfigs>.GetInstance().player_gameObject.GetComponent<PlayerCtrl>().DetectionDie();

                MoveChange();
                break;
            default:
                ResetHWChangeIndex();
                break;
        }
    }

    private void MoveChange()
    {
        MoveConfigs(moveTime, new Vector3(wide + wideChangeIndex, Singleton<BaseConfigs>.GetInstance().y_change_num - high
            + -highChangeIndex), "Operation");
        iTween.MoveTo(this.gameObject, moveHas);
        // The map changes as the tween starts, so the monster owns the target cell for the whole
        // 0.2-second move. Example: from row 3, column 4, a step of +1 column moves to x 5, y
        // y_change_num - 3.
        Singleton<BaseConfigs>.GetInstance().mapArray[high][wide] = BaseConfigs.MAPTYPE_NONE;
        Singleton<BaseConfigs>.GetInstance().mapObjects[high][wide] = null;
        high += highChangeIndex;
        wide += wideChangeIndex;
        Singleton<BaseConfigs>.GetInstance().mapArray[high][wide] = mapType;
        Singleton<BaseConfigs>.GetInstance().mapObjects[high][wide] = gameObject;
    }

    //重新计算高宽改变值
    private void ResetHWChangeIndex()
    {
        // Only the non-zero component is negated, so the monster reverses along its own axis.
        if (highChangeIndex != 0)
        {
            highChangeIndex = -highChangeIndex;
        }
        else if (wideChangeIndex != 0)
        {
            wideChangeIndex = -wideChangeIndex;
        }
        // Before any move has been set up, the reverse direction is tried once at once; after that,
        // or when it is blocked too, a turn costs a fresh one-second wait.
        if(isFirstMove)
        {
            isFirstMove = false;
            Operation();
        }
        else
        {
            InvokeRepeating("InvoekeMove", 1, 1);
        }       
    }

    //移动配置
    private void MoveConfigs(float _time, Vector3 _movePos, string _callBackName)
    {
        moveHas.Clear();
        moveHas.Add("time", _time);
        moveHas.Add("position", _movePos);
        moveHas.Add("oncomplete", _callBackName);
        moveHas.Add("easetype", iTween.EaseType.linear);
        // Cleared here too, as this runs only when a step is actually taken.
        isFirstMove = false;
    }

    //自转
    private void RotateItween()
    {
        RotateConfigs(360f, 1.2f, "RotateItween");
        iTween.RotateAdd(transform.Find("5013_01").gameObject, rotateHas);
    }

    //旋转配置
    private void RotateConfigs(float _z, float _time, string _callBackName = "")
    {
        rotateHas.Clear();
        rotateHas.Add("z", _z);
        rotateHas.Add("time", _time);
        rotateHas.Add("easetype", iTween.EaseType.linear);
        rotateHas.Add("oncomplete", _callBackName);
        rotateHas.Add("oncompletetarget", gameObject);
    }
}
