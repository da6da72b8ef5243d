/*
 * Gives the world-space bounds of the visible screen through the camera named by cameraName, or
 * Camera.main if none has that name. Every property call searches the cameras again. Left and
 * bottom come from screen corner (0,0), right and top from (Screen.width, Screen.height).
 */
using UnityEngine;

public static class PNGetScreen
{
    static string cameraName = "GUI Camera";
    public static Vector3 ScreenToWorldPoint(Vector3 point) {
        Camera cam = Camera.main;
        // If several cameras share the name, the last one in allCameras wins. The point's z passes
        // through as the depth from the camera.
        for (int i = 0; i < Camera.allCamerasCount; i++) {
            if (Camera.allCameras[i].name == cameraName) {
                cam = Camera.allCameras[i];
            }
        }
        return cam.ScreenToWorldPoint(point);
    }
    public static Vector2 WorldToScreenPoint(Vector3 point) {
        Camera cam = Camera.main;
        for (int i = 0; i < Camera.allCamerasCount; i++) {
            if (Camera.allCameras[i].name == cameraName) {
                cam = Camera.allCameras[i];
            }
        }
        return cam.WorldToScreenPoint(point);
    }
    public static float left {
        get { return ScreenToWorldPoint(new Vector3(0, 0, 0)).x; }
    }
    public static float right {
        get { return ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)).x; }
    }
    public static float bottom {
        get { return ScreenToWorldPoint(new Vector3(0, 0, 0)).y; }
    }
    public static float top {
        get { return ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)).y; }
    }
    public static float width {
        // Example: a left edge of -8 and a right edge of 8 give a width of 16.
        get { return right - left; }
    }
    public static float height {
        get { return top - bottom; }
    }


}
