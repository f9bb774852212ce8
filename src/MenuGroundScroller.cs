/*
 * Fakes forward travel on the title screen by scrolling the ground texture against the player's
 * facing. The speed eases up while the sail is up or boosting and eases down otherwise. The speed
 * field is public so other scripts, such as the wind trail, can follow it.
 */
using UnityEngine;

public class MenuGroundScroller : MonoBehaviour
{
    private Vector2 offset = Vector2.zero;

    private Renderer myRenderer;
    private Vector3 scale = Vector3.one;

    private const float topSpeed = 20f;
    private const float topBoostSpeed = 30f;
    private const float accel = 5f;
    private const float boostAccel = 10f;

    public static MenuGroundScroller menuGroundScrollerSingleton;
    public Transform playerTransform;

    public float scrollSpeed;

    void Awake()
    {
        menuGroundScrollerSingleton = this;
    }

    void Start()
    {
        myRenderer = GetComponent<Renderer>();

        scale = transform.localScale;

        SailBody.sailBodySingleton.ForceSailFullUp();
    }

    /// <summary>
    /// Boost takes priority over sail: +10 per second up to 30 when boosting, +5 per second up to
    /// 20 with the sail up, otherwise -5 per second down to 0.
    /// </summary>
    void Update()
    {
        if (PlayerController.playerControllerSingleton.boosting)
        {
            scrollSpeed += boostAccel * Time.deltaTime;
            scrollSpeed = Mathf.Min(scrollSpeed, topBoostSpeed);
        }
        else if (PlayerController.playerControllerSingleton.sailUp)
        {
            scrollSpeed += accel * Time.deltaTime;
            scrollSpeed = Mathf.Min(scrollSpeed, topSpeed);
        }
        else
        {
            scrollSpeed -= accel * Time.deltaTime;
            scrollSpeed = Mathf.Max(scrollSpeed, 0f);
        }

        // Dividing by the ground scale turns world speed into texture units. At speed 20 facing +z
        // with scale.z of 100, the offset drops by 0.2 per second.
        offset.y += -Time.deltaTime * (scrollSpeed * playerTransform.forward.z / scale.z);
        offset.x += -Time.deltaTime * (scrollSpeed * playerTransform.forward.x / scale.x);
        myRenderer.materials[0].SetTextureOffset("_MainTex", offset);
    }
}
