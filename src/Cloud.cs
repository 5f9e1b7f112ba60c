/*
 * Abstract cloud for a hex, supplying its sprite and a per-tick update given its hex.
 */
namespace Assets.Code
{
    public abstract class Cloud
    {

        public abstract UnityEngine.Sprite getSprite();

        public abstract void turnTick(Hex hex);
    }
}
