/*
 * Base of the plain (non-MonoBehaviour) managers: one instance per type, made on first use.
 */

/// <summary>
/// 单例基类
/// </summary>
public class Singleton<T> where T : new()
{
    private static T instance;

    public static T GetInstance()
    {
        if (instance == null)
        {
            instance = new T();
        }
        return instance;
    }
}
