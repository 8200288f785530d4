/*
 * Loading-screen decoration. On each activation it picks a random car sprite, then every frame it
 * orbits the car around the loading image at 150 degrees per second.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 加载场景进度动画管理
/// </summary>
public class ProgressAniCtrl : MonoBehaviour
{
    private GameObject ima_loading_obj;                   //滚动背景图
    private GameObject ima_car_obj_01;                    //游戏中汽车对象
    private Vector3 rotateAroundPos;                      //汽车围绕的位置
    private int ranIndex;
    private void Awake()
    {
        ima_loading_obj = transform.Find("Ima_loading").gameObject;
        ima_car_obj_01 = transform.Find("Ima_car_1").gameObject;
        // The pivot is captured once, in world space. If the loading image moves later, the orbit
        // centre stays where it was.
        rotateAroundPos = ima_loading_obj.transform.position;
    }
    private void OnEnable()
    {
        // The int overload excludes its upper bound, so the index runs from 1 to 8 and builds
        // paths such as Image/Player/1003/U1003_1.
        ranIndex = Random.Range(1, 9);
        ima_car_obj_01.GetComponent<Image>().sprite = BaseConfigs.GetInstance().ResLoadSprite("Image/Player/100" + ranIndex + "/U100" + ranIndex + "_1");
    }
    private void Update()
    {
        // Scaling by deltaTime keeps the orbit speed the same at any frame rate.
        ima_car_obj_01.transform.RotateAround(rotateAroundPos, Vector3.back, 150 * Time.deltaTime);
    }

}
