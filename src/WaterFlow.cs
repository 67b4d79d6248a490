/*
 * Makes the material's main texture flow by shifting its offset on both axes at scrollSpeed_x and
 * scrollSpeed_y texture widths per second.
 */
using UnityEngine;

[System.Serializable]
public class WaterFlow : MonoBehaviour
{
    public float scrollSpeed_x;
    public float scrollSpeed_y;

    public WaterFlow()
    {
        scrollSpeed_x = 0.5f;
        scrollSpeed_y = 0.5f;
    }

    public virtual void Update()
    {
        // Offsets come from total elapsed time rather than per-frame sums, so at 0.5 the texture
        // moves one full width every two seconds at any frame rate.
        float offset_x = Time.time * scrollSpeed_x;
        float offset_y = Time.time * scrollSpeed_y;
        renderer.material.SetTextureOffset("_MainTex", new Vector2(offset_x, offset_y));
    }

    public virtual void Main()
    {

    }
}
