using UnityEngine;

namespace Assets.Code
{
    public class Background : MonoBehaviour
    {
        // Start is called before the first frame update
        public void Start()
        {
            // Stretches the sprite to exactly fill the main orthographic camera's view. Width is
            // aspect × height, so the scale is non-uniform. This runs once, so later resizes are
            // not followed.
            SpriteRenderer sr = GetComponent<SpriteRenderer>();

            float worldScreenHeight = Camera.main.orthographicSize * 2;
            Vector2 spriteSize = sr.sprite.bounds.size;
            Vector2 scaleFactor = new Vector2(Camera.main.aspect * worldScreenHeight / spriteSize.x, worldScreenHeight / spriteSize.y);

            transform.localScale = scaleFactor;

        }

        // Update is called once per frame
        public void Update()
        {

        }
    }
}
