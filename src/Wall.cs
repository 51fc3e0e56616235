/*
 * Caches its SpriteRenderer on Awake and holds a damage sprite and hit points.
 */
using UnityEngine;

public class Wall : MonoBehaviour
{
    public Sprite dmgSprite;
    private SpriteRenderer spriteRender;
    public int hp = 4;


    private void Awake()
    {
        spriteRender = GetComponent<SpriteRenderer>();
    }
}
