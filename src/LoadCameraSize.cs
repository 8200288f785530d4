/*
 * Sets the camera's orthographic size on Awake so its visible width is 10.8 world units at any
 * aspect ratio.
 */
using UnityEngine;

public class LoadCameraSize : MonoBehaviour {
	
	// 参考设备尺寸
	private const float devHeight = 19.2f; //16:9
	private const float devWidth = 10.8f; //16:9
	
	// 摄像机正交尺寸
	private float orthographicSize;
	
	// 当前屏幕宽高比
	private float aspectRatio  ;
	
	//摄像机
	private Camera thisCamera;
	
	private void Awake()
	{			
		// 摄像机的大小是以屏幕高度/2作为基准来显示。
		orthographicSize = this.GetComponent<Camera>().orthographicSize;
		
		aspectRatio = (float)Screen.width /(float)Screen.height; // 当前系统屏幕的宽高比 1920*1080, 那么就是 1920/1080 = 1.7778
		
		// 重新计算摄像机的模拟屏幕大小，摄像机的大小是以屏幕高度/2作为基准来显示。
		orthographicSize = (devWidth) / (2 * aspectRatio);
		
		thisCamera = this.GetComponent<Camera>();
		// Orthographic size is half the view height, so the width is 2 × size × aspect; a
		// 1080×1920 portrait screen has aspect 0.5625, which gives size 9.6.
		thisCamera.orthographicSize = orthographicSize;
						
	}
}
