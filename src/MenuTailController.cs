/*
 * Scales the wind trail's particle speed and emission with the ground scroller's speed, so the
 * trail dies away when the ground stops.
 */
using UnityEngine;

public class MenuTailController : MonoBehaviour
{
    public ParticleEmitter tailEmitter;
    public MenuGroundScroller groundScroller;

    private Vector3 velocityBase = new Vector3(0f, 0f, 10f);
    private int minEmissionBase = 50, maxEmissionBase = 50;

    void Start()
    {

    }

    void Update()
    {
        // Speed 20 gives 0.8, so particles move at 8 along z and emit 40; a boost speed of 30
        // gives 1.2.
        float offset = groundScroller.scrollSpeed / 25f;

        tailEmitter.localVelocity = velocityBase * offset;
        tailEmitter.minEmission = minEmissionBase * offset;
        tailEmitter.maxEmission = maxEmissionBase * offset;
    }
}
