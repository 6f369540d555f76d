/*
 * Scrolls a sprite's texture sideways without end, with Mathf.Repeat wrapping the offset into [0,
 * 1). For example, speed 0.25 at 6 seconds gives 0.5.
 */
using UnityEngine;

public class bgScroll : MonoBehaviour
{
     private SpriteRenderer cloudRenderer;
    public float scrollSpeed;
    
    void Start()
    {
        cloudRenderer = GetComponent<SpriteRenderer>();
    }
    
    void Update()
    {
        Vector2 offset = new Vector2(Mathf.Repeat(Time.time * scrollSpeed, 1), 0);



        cloudRenderer.material.SetTextureOffset("_MainTex", offset);
    }
}
