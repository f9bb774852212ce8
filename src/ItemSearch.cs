/*
 * Runs a two-second search pulse on X. A projector held above the player's center of mass points
 * straight down and spins at 180 degrees per second, while its color fades in over the first half
 * second and out over the last. The static Searching flag is true for the pulse, and LateUpdate
 * keeps the sail lowered while it lasts.
 */
using UnityEngine;

public class ItemSearch : MonoBehaviour
{
    private static bool searching = false;

    private const float searchTime = 2f;

    public Transform projectorTransform;
    
    private Transform centerOfMass;

    public Projector projector;

    public Color targetColor;
    private Color initColor;
    private float searchSpeed = 180f;
    private float fadeTime = 0.5f;

    private float initHeight;
    private float rotation;
    private float searchTimer;

    public static bool Searching { get { return searching; } }

    void Start()
    {
        centerOfMass = PlayerController.playerControllerSingleton.centerOfMass;

        // The vertical gap is measured once, so LateUpdate keeps the projector at this height
        // above the center of mass as the player moves.
        initHeight = projectorTransform.position.y - centerOfMass.position.y;

        initColor = targetColor;
        // Same hue fully transparent: the idle color and the far end of both fades.
        initColor.a = 0f;
    }

    void Update()
    {
        if (InputManager.GetButtonDown(Button.X) && !CameraController.InJournalMode && !searching)
            Search();

        if (searching)
        {
            searchTimer += Time.deltaTime;

            if (searchTimer < fadeTime)
                projector.material.color = Color.Lerp(initColor, targetColor, searchTimer / fadeTime);
            else if (searchTimer > searchTime - fadeTime)
                projector.material.color = Color.Lerp(targetColor, initColor, 1f - (searchTime - searchTimer) / fadeTime);

            rotation += searchSpeed * Time.deltaTime;
            rotation %= 360f;

            if (searchTimer >= searchTime)
                searching = false;
        }
        else
        {
            projector.material.color = initColor;
        }
    }

    void LateUpdate()
    {
        if (searching)
        {
            // LateUpdate runs after every Update, so this overrides any sail change made earlier
            // in the frame.
            PlayerController.playerControllerSingleton.sailUp = false;
        }

        projectorTransform.position = centerOfMass.transform.position + Vector3.up * initHeight;
        projectorTransform.rotation = Quaternion.Euler(90f, 0f, 0f);

        // Spins the downward projector about its own axis; the -60 degrees sets where the sweep
        // begins.
        projectorTransform.Rotate(Vector3.forward * (rotation - 60f));
    }

    void Search()
    {
        rotation = 0f;
        searchTimer = 0f;

        searching = true;
    }

    void FindItem()
    {

    }
}
