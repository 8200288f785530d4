/*
 * Mirrors a level-path connector horizontally for even line indexes and keeps the normal
 * orientation for odd ones.
 */
using UnityEngine;

public class LevelLineCtrl : MonoBehaviour 
{
    private int lineIndex;

    public void InitState(int _lineIndex)
    {
        lineIndex = _lineIndex;
        if (lineIndex % 2 == 0)
        {
            this.transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            this.transform.localScale = new Vector3(1, 1, 1);
        }
    }
}
