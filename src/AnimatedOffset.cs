/*
 * Scrolls this object's texture and normal map and pulses an emission shader value, but only while
 * a camera is rendering the object, as the visibility callbacks track. The two public toggles
 * switch each effect, and both write to the renderer's own material instance.
 */
using UnityEngine;

public class AnimatedOffset : MonoBehaviour
{
    private float emissive = 1.0f;
    private Material matToAnimate;
    public float maxEmission = 5.0f;
    public float minEmission = 0.0f;

    private bool maxReached;
    private bool minReached = true;

    public float speed;

    private Vector2 offset;

    public bool animateOffset;
    public bool animateEmissive;
    bool isVisible;

    void Start()
    {
        matToAnimate = gameObject.GetComponent<MeshRenderer>().material;
    }

    void Update()
    {
        if (isVisible)
        {
            if (animateOffset)
            {
                // Speed is the accumulated offset, so the texture scrolls at a steady 0.25 per
                // second.
                speed += Time.deltaTime * 0.25F;

                offset = new Vector2(0, speed);

                matToAnimate.mainTextureOffset = offset;
                matToAnimate.SetTextureOffset("_BumpMap", offset);
            }

            if (animateEmissive)
            {
                LerpingValues(emissive);
                // LerpingValues has already set emissive to PingPong(Time.time, 2), so the value
                // lies in 0..2. This second PingPong over 2.5 therefore leaves it unchanged; for
                // example, at Time.time 3 the value is 1.
                emissive = Mathf.PingPong(emissive, 2.5f);
                matToAnimate.SetFloat("_Emissivemultiplier", emissive);
            }
        }
    }

    float LerpingValues(float entryValue)
    {
        emissive = Mathf.PingPong(Time.time, 2f);
        return emissive;
    }

    void OnBecameVisible()
    {
        isVisible = true;
    }

    void OnBecameInvisible()
    {
        isVisible = false;
    }
}
