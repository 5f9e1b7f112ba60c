/*
 * Keeps the camera's viewport at a 16:9 shape by shrinking and centring it, recomputing only when
 * the screen size changes; outside the editor it clears the whole screen to black before culling,
 * so the unused bands are black.
 */
using UnityEngine;

namespace Assets.Code
{
    public class CameraResolution : MonoBehaviour
    {
        private int ScreenSizeX;
        private int ScreenSizeY;

        private void RescaleCamera()
        {
            if (Screen.width == ScreenSizeX && Screen.height == ScreenSizeY)
                return;
            float targetAspect = 1.777778f;
            float screenAspect = Screen.width / (float) Screen.height;
            float relativeAspect = screenAspect / targetAspect;
            Camera cam = GetComponent<Camera>();
            Rect rect;
            // A screen narrower than 16:9 keeps full width with a reduced height centred
            // vertically: a 4:3 screen gives relativeAspect 0.75, height 0.75 and y 0.125.
            // Otherwise the width shrinks instead.
            if (relativeAspect < 1.0)
            {
                rect = cam.rect;
                rect.width = 1f;
                rect.height = relativeAspect;
                rect.x = 0.0f;
                rect.y = (1f - relativeAspect) / 2f;
                cam.rect = rect;
            }
            else
            {
                float widthScale = 1f / relativeAspect;
                rect = cam.rect;
                rect.width = widthScale;
                rect.height = 1f;
                rect.x = (1f - widthScale) / 2f;
                rect.y = 0.0f;
                cam.rect = rect;
            }

            ScreenSizeX = Screen.width;
            ScreenSizeY = Screen.height;
        }

        private void OnPreCull()
        {
            if (Application.isEditor)
                return;
            // The main camera's rect is widened to the full screen just for the clear, then
            // restored.
            var savedRect = Camera.main.rect;
            var fullScreen = new Rect(0.0f, 0.0f, 1f, 1f);
            Camera.main.rect = fullScreen;
            GL.Clear(true, true, Color.black);
            Camera.main.rect = savedRect;
        }

        private void Start()
        {
            RescaleCamera();
        }

        private void Update()
        {
            RescaleCamera();
        }
    }
}
