/*
 * Object pool of the scene: Creat hands out a recovered instance of a prefab when one is free,
 * otherwise a new one; Recovery hides an instance and keeps it for the next Creat. Instances are
 * keyed by their name, which Instantiate makes the prefab's name plus "(Clone)".
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池
/// </summary>
public class Pool : MonoSingleton<Pool>
{
    public Dictionary<string, List<GameObject>> dic = new Dictionary<string, List<GameObject>>();

    /// <summary>
    /// 从对象池取出或新建一个对象
    /// </summary>
    public GameObject Creat(GameObject _prefab, Vector3 _pos, Transform _parent)
    {
        string key = _prefab.name + "(Clone)";
        if (dic.ContainsKey(key) && dic[key].Count > 0)
        {
            GameObject obj = dic[key][0];
            dic[key].RemoveAt(0);
            obj.transform.SetParent(_parent);
            obj.transform.position = _pos;
            obj.SetActive(true);
            return obj;
        }
        return Instantiate(_prefab, _pos, Quaternion.identity, _parent);
    }

    /// <summary>
    /// 回收对象
    /// </summary>
    public void Recovery(GameObject _obj)
    {
        _obj.SetActive(false);
        if (!dic.ContainsKey(_obj.name))
        {
            dic.Add(_obj.name, new List<GameObject>());
        }
        dic[_obj.name].Add(_obj);
    }
}
