/*
 * Shows the sprite for a 1-based level: level 1 uses sprites[0].
 */
using UnityEngine;

public class ItemLevel : MonoBehaviour
{
    public Sprite[] sprites;

    public void Initialize(int level)
    {
        GetComponent<SpriteRenderer>().sprite = sprites[level - 1];
    }
}
