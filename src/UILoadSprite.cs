/*
 * Loads UISpriteAtlas from Resources once in Awake and hands out its sprites by name through inst.
 */
using UnityEngine;
using UnityEngine.U2D;

public class UILoadSprite : MonoBehaviour
{
    private SpriteAtlas spriteAtlas;
    static UILoadSprite _inst;
    public static UILoadSprite inst { get { return _inst; } }
    private void Awake()
    {
        _inst = this;
        spriteAtlas = Resources.Load<SpriteAtlas>("UISpriteAtlas");
    }
    public Sprite GetSprite(string name)
    { 
        return spriteAtlas.GetSprite(name);
    }
}
