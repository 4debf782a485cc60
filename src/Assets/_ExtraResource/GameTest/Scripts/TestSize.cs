/*
 * Sizes and places the frame sprite from a 720x1280 reference layout: the 670x936 size and the
 * 24,167 pixel offset are scaled by the ratio of the current screen to that reference, and the
 * offset is turned into world space through the UI camera.
 */
using UnityEngine;

public class TestSize : SingletonMono<TestSize> 
{      
    public UISprite frame;

    const int WIDTH = 670;
    const int HEIGHT = 936;
    
	void Start () 
    {
        float resolution = 9.0f / 16.0f;
        float resolution2 = (float)Screen.width / (float)Screen.height;

        float distance = resolution - resolution2;

        // Example: on a screen 1080 pixels wide, ceil(670*1080/720) gives a width of 1005.
        int width = Mathf.CeilToInt(WIDTH * Screen.width / 720f);
        int height = Mathf.CeilToInt(HEIGHT * Screen.height / 1280f);

        Vector3 pos = Vector3.zero;
        pos.x = 24 * (Screen.width / 720.0f);
        pos.y = 167 * (Screen.height / 1280.0f);
        pos = SingletonMono_Destroyable<UIManager>.Instance.uiCamera.ScreenToWorldPoint(pos);
        
       frame.transform.localPosition = new Vector3(pos.x, pos.y, 0);

       frame.width = width;
       frame.height = height;
    }
}
