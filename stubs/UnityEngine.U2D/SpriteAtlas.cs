/*
 * Stands in for Unity's sprite atlas (UnityEngine.U2D.SpriteAtlas). There is no art, so every
 * sprite it hands out is a blank placeholder named as asked.
 */
namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        public Sprite GetSprite(string name)
        {
            return new Sprite { name = name };
        }
    }
}
