/*
 * Plays the short sequence shown when an item is collected. For four seconds LateCollectionUpdate
 * keeps the object centered four units in front of the camera, spins the model and slides the
 * caption in. It then flies the model into the player over one second, shrinking it and fading the
 * caption. Start registers the instance in CameraController.activeItemCollection, and since
 * LateCollectionUpdate is not a Unity message it advances only when other code calls it. The
 * static InSequence flag stays true for the whole run and clears on completion or when the
 * component is disabled, and AddObject is the hook a subclass overrides to grant the item at the
 * end.
 */
using UnityEngine;

public class ItemCollection : MonoBehaviour
{
    private const float displayTime = 4f;
    private const float rotateSpeed = -25f;
    private const float textTime = 1.5f;

    /// <summary>
    /// Static, so one flag is shared by every instance and read through InSequence.
    /// </summary>
    private static bool inSequence = false;
    public static bool InSequence { get { return inSequence; } }

    private Camera mainCamera;
    private Transform cameraTransform;
    private Transform myTransform;

    public Transform modelTransform, textTransform;
    public Renderer textRenderer;

    private Vector3 initLerpPos;
    private Vector3 initScale;

    private float displayTimer;
    private float t;

    private bool lerping;

    void Start()
    {
        mainCamera = Camera.main;
        cameraTransform = mainCamera.transform;
        myTransform = transform;
        myTransform.position = (cameraTransform.forward * 5f);
        initScale = modelTransform.localScale;

        inSequence = true;

        CameraController.activeItemCollection = this;
    }

    public void LateCollectionUpdate()
    {
        inSequence = true;

        displayTimer += Time.deltaTime;

        if (displayTimer < displayTime)
        {
            myTransform.position = mainCamera.ViewportToWorldPoint(new Vector3(.5f, .5f, 4f));
            myTransform.LookAt(cameraTransform.position);

            textTransform.LookAt(cameraTransform.position);
            textTransform.Rotate(Vector3.right * 90f);

            modelTransform.Rotate(Vector3.up * rotateSpeed * Time.deltaTime, Space.World);

            // Slides the caption texture offset from -1.35 at the start to 0 at 1.5 s; the 0.05
            // cap is reached near 1.56 s and holds after that.
            float yOff = Mathf.Min((1f - (displayTimer / textTime)) * -1.35f, 0.05f);
            textRenderer.materials[0].SetTextureOffset("_MainTex", new Vector2(yOff, 0.15f));
        }
        else
        {
            if (!lerping)
            {
                // Detaching stops the model from following myTransform, which is still re-centered
                // every frame, so the lerp alone moves it; this is also why the model is destroyed
                // separately at the end.
                modelTransform.parent = null;

                initLerpPos = modelTransform.position;

                lerping = true;
            }

            myTransform.position = mainCamera.ViewportToWorldPoint(new Vector3(.5f, .5f, 4f));
            myTransform.LookAt(cameraTransform.position);

            textTransform.LookAt(cameraTransform.position);
            textTransform.Rotate(Vector3.right * 90f);

            t += Time.deltaTime;

            modelTransform.position = Vector3.Lerp(initLerpPos, PlayerController.playerControllerSingleton.myTransform.position, t);
            modelTransform.localScale = Vector3.Lerp(initScale, initScale * 0.1f, t);

            // Alpha is 1 - 2t, so the caption is gone halfway through the one-second flight.
            textRenderer.materials[0].SetColor("_Color", new Color(0,0,0,1 - t * 2f));
            
            if (t >= 1f)
            {
                inSequence = false;

                CameraController.activeItemCollection = null;

                AddObject();

                Destroy(modelTransform.gameObject);
                Destroy(gameObject);
            }
        }
    }

    protected virtual void AddObject()
    {

    }

    void OnDisable()
    {
        inSequence = false;
    }
}
