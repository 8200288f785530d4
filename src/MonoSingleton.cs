/*
 * Base of the MonoBehaviour managers: GetInstance returns the one component, and creates an object
 * named after the type to carry it when the current scene has none.
 */
using UnityEngine;

/// <summary>
/// 组件单例基类
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T GetInstance()
    {
        if (instance == null)
        {
            instance = new GameObject(typeof(T).Name).AddComponent<T>();
        }
        return instance;
    }
}
