/*
 * Base of the scripts that call the native side of the phone build. This desktop build has no
 * native side, so a call is only logged.
 */
using UnityEngine;

/// <summary>
/// 调用安卓原生方法的基类
/// </summary>
public class MonoBehaviourBase : MonoBehaviour
{
    public void CSharpToJava(string _methodName)
    {
        Debug.Log("CSharpToJava: " + _methodName);
    }
}
