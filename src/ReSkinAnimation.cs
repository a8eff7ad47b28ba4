/*
 * Each LateUpdate, after animation has set sprites, swaps each child sprite for the same-named one
 * from Resources "Characters/" plus spriteSheetName.
 */
using UnityEngine;

public class ReSkinAnimation : MonoBehaviour
{
    public string spriteSheetName;

    private void LateUpdate()
    {
        Sprite[] sprites = Resources.LoadAll<Sprite>("Characters/" + spriteSheetName);
        foreach (SpriteRenderer spriteRenderer in GetComponentsInChildren<SpriteRenderer>())
        {
            string spriteName = spriteRenderer.sprite.name;
            Sprite sprite = System.Array.Find(
                sprites,
                (item) => item.name == spriteName
                );

            // Without a same-named match, the animated sprite stays.
            if (sprite)
            {
                spriteRenderer.sprite = sprite;
            }
        }
    }
}
