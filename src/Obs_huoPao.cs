/*
 * Fires a bullet from a cannon every 2.5 seconds in the direction given by its map type. Each shot
 * plays a sound, spawns a pooled bullet on the cannon's cell, kicks the barrel back and forward
 * with two iTween moves, and plays a muzzle flash. Firing waits while the game is paused or the
 * player is dead. The repeating invoke is cancelled when the object is disabled or destroyed.
 */
using UnityEngine;
using System.Collections;

public class Obs_huoPao : MonoBehaviour {

    private int high;
    private int wide;
    private int mapType;
    private int highChangeIndex;
    private int wideChangeIndex;

    private GameObject itemBullet;

    private GameObject mapObjectsGameObj;

    private Vector3 firstChange;
    private Vector3 nextChange;

    private float moveLength;

    private Hashtable moveHas = new Hashtable();

    public void InitState(int _high, int _wide, int _mapType, GameObject _mapObjectsGameObj)
    {
        high = _high;
        wide = _wide;
        mapType = _mapType;
        mapObjectsGameObj = _mapObjectsGameObj;

        moveLength = 0.15f;

        //炮筒移动长度配置
        switch (mapType)
        {
            case BaseConfigs.MAPTYPE_PENHUO_LEFT:
                highChangeIndex = 0;
                wideChangeIndex = -1;
                firstChange = new Vector3(moveLength, 0, 0);
                nextChange = new Vector3(-moveLength, 0, 0);
                break;
            case BaseConfigs.MAPTYPE_PENHUO_RIGHT:
                highChangeIndex = 0;
                wideChangeIndex = 1;
                firstChange = new Vector3(-moveLength, 0, 0);
                nextChange = new Vector3(moveLength, 0, 0);
                break;
            case BaseConfigs.MAPTYPE_PENHUO_UP:
                highChangeIndex = -1;
                wideChangeIndex = 0;
                firstChange = new Vector3(moveLength, 0, 0);
                nextChange = new Vector3(-moveLength, 0, 0);
                break;
            case BaseConfigs.MAPTYPE_PENHUO_DOWN:
                highChangeIndex = 1;
                wideChangeIndex = 0;
                firstChange = new Vector3(moveLength, 0, 0);
                nextChange = new Vector3(-moveLength, 0, 0);
                break;
        }

        InvokeRepeating("InvoekeOperation", 1, 2.5f);
    }

    private void InvoekeOperation()
    {
        if(Singleton<BaseConfigs>.GetInstance().isPause || Singleton<BaseConfigs>.GetInstance().isPlayerDie)   //是否是人死亡时出现的炮口
        {
            // After a skipped shot the timer restarts with a 1-second delay and then fires every
            // 2.5 seconds again.
            CancelInvoke();

            InvokeRepeating("InvoekeOperation", 1f, 2.5f);
        }
        else
        {
            Operation();
        }
    }
    private void Operation()
    {
        MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.HUOPAO, AudioManage.GAMESCENE_PARENTTRAS);  //开炮音效        
        CreatItem();
        ShootAni();
        transform.Find("FlashBomb").GetComponentInChildren<ParticleSystem>().Play();  //开炮特效
    }

    //开炮动画
    private void ShootAni()
    {
        // Recoil over 0.2 seconds; its completion starts the 0.8-second return.
        ShootAniConfig(0.2f, firstChange, "ShootAniCallBack");
        iTween.MoveBy(transform.Find("item_01").gameObject, moveHas);
    }

    private void ShootAniCallBack()
    {
        ShootAniConfig(0.8f, nextChange);
        iTween.MoveBy(transform.Find("item_01").gameObject, moveHas);
    }

    //开炮动画配置
    private void ShootAniConfig(float _time, Vector3 _amount, string _callBackName = "")
    {
        moveHas.Clear();
        moveHas.Add("time", _time);
        moveHas.Add("amount", _amount);
        moveHas.Add("easetype", iTween.EaseType.easeOutExpo);
        // The return leg passes no callback name, so no oncomplete is set and the two-step
        // animation ends there.
        if(_callBackName!=string.Empty)
        {
            moveHas.Add("oncomplete", _callBackName);
            moveHas.Add("oncompletetarget", gameObject);
        }
    }

    private void CreatItem()
    {
        // Loads the bullet prefab by its resource path and takes an instance from the pool at the
        // cannon's position, under the map object root. It then hands the bullet the cannon's
        // cell, direction and type; itemBullet is overwritten by each shot.
        itemBullet = MonoSingleton<Pool>.GetInstance().Creat(Resources.Load("Prefab/SceneObj/" + 5022) as GameObject, transform.position, mapObjectsGameObj.transform);
        itemBullet.GetComponent<Obs_huoPaoBullet>().InitState(high, wide, highChangeIndex, wideChangeIndex, BaseConfigs.MAPTYPE_PENHUO_BULLET, mapType);
    }

    private void OnDisable()
    {
        // Stops firing when a pooled cannon is disabled.
        CancelInvoke();
    }
    void OnDestroy()
    {
        CancelInvoke();
    }
}
