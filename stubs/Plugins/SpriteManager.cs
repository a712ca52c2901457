// Stand-in for SpriteManager, the sprite batcher component: it keeps each sprite's client object, size, atlas cell
// and draw order, and draws nothing. Its sprite class is nested (SpriteManager.Sprite) so that it does not hide
// UnityEngine.Sprite from the scripts.
using System.Collections.Generic;
using UnityEngine;

public class SpriteManager : MonoBehaviour
{
    public class Sprite
    {
        public GameObject client;
        public Vector2 size;
        // Atlas cell in pixels: left, bottom, width, height.
        public Rect cell;

        // Takes the client's transform, as the batcher does before drawing (nothing is drawn here).
        public void Transform() { }
    }

    // In draw order: the last is in front.
    public readonly List<Sprite> sprites = new List<Sprite>();

    protected virtual void Awake() { }

    public Sprite AddSprite(GameObject client, float width, float height, int left, int bottom, int pixelWidth, int pixelHeight, bool billboarded)
    {
        Sprite sprite = new Sprite { client = client, size = new Vector2(width, height), cell = new Rect(left, bottom, pixelWidth, pixelHeight) };
        sprite.Transform();
        sprites.Add(sprite);
        return sprite;
    }

    public void RemoveSprite(Sprite sprite) { sprites.Remove(sprite); }

    public void MoveToFront(Sprite sprite)
    {
        sprites.Remove(sprite);
        sprites.Add(sprite);
    }
}
