using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// Keeps a 16:9 view by letterboxing or pillarboxing the camera's viewport.
    /// </summary>
    public class CameraResolution : MonoBehaviour
    {
        private int ScreenSizeX;
        private int ScreenSizeY;

        private void RescaleCamera()
        {
            // Returns early when the screen size is unchanged, so Update only redoes the rect
            // after a resize.
            if (Screen.width == ScreenSizeX && Screen.height == ScreenSizeY)
                return;
            float num1 = 1.777778f;
            float num2 = Screen.width / (float) Screen.height;
            // Below 1 means the screen is narrower than 16:9; for 4:3, 1.333 / 1.778 = 0.75,
            // giving bars that each take 12.5% of the height.
            float num3 = num2 / num1;
            Camera component = GetComponent<Camera>();
            Rect rect;
            if (num3 < 1.0)
            {
                rect = component.rect;
                rect.width = 1f;
                rect.height = num3;
                rect.x = 0.0f;
                rect.y = (1f - num3) / 2f;
                component.rect = rect;
            }
            else
            {
                // A wider screen gets side bars; for 21:9 at 2.333, the width is about 0.762.
                float num4 = 1f / num3;
                rect = component.rect;
                rect.width = num4;
                rect.height = 1f;
                rect.x = (1f - num4) / 2f;
                rect.y = 0.0f;
                component.rect = rect;
            }

            ScreenSizeX = Screen.width;
            ScreenSizeY = Screen.height;
        }

        /// <summary>
        /// Clears the whole screen to black before culling so the bar areas outside the viewport
        /// leave no stale pixels; this is skipped in the editor.
        /// </summary>
        private void OnPreCull()
        {
            if (Application.isEditor)
                return;
            var rect1 = Camera.main.rect;
            var unit = new Rect(0.0f, 0.0f, 1f, 1f);
            // The rect is widened only for GL.Clear and then set back straight away.
            Camera.main.rect = unit;
            GL.Clear(true, true, Color.black);
            Camera.main.rect = rect1;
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
