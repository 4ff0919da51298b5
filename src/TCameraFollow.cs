/*
 * Keeps an orthographic camera on a target while clamping it inside a square map of 128 × 0.32 =
 * 40.96 units. Setting Target, calling Init and each LateUpdate all run the same Follow step.
 */
using UnityEngine;

//* 地圖攝影機：跟隨目標（主角或船），不超出地圖（128 x 128 格，每格 0.32）
public class TCameraFollow : MonoBehaviour
{
    private const float Map_Size = 128 * 0.32f;

    private static TCameraFollow FInstance;
    public static TCameraFollow Instance
    {
        get
        {
            return FInstance;
        }
    }

    private Camera FCamera;
    private GameObject FTarget;

    void Awake()
    {
        FInstance = this;
        FCamera = GetComponent<Camera>();
    }

    void OnDestroy()
    {
        FInstance = null;
    }

    // 目標：設定後立即對準
    public GameObject Target
    {
        set
        {
            FTarget = value;
            Follow();
        }
    }

    // 換地圖後立即對準目前的目標
    public void Init()
    {
        Follow();
    }

    void LateUpdate()
    {
        Follow();
    }

    private void Follow()
    {
        if (FTarget == null)
        {
            return;
        }

        float _half_h = FCamera.orthographicSize;
        float _half_w = _half_h * FCamera.aspect;

        Vector3 _vec = FTarget.transform.position;
        // If the view is at least as wide as the map, the camera stays centered. Otherwise a
        // half-width of 6.4, for example, clamps x to the range 6.4 to 34.56.
        _vec.x = (_half_w * 2 >= Map_Size) ? Map_Size / 2 : Mathf.Clamp(_vec.x, _half_w, Map_Size - _half_w);
        _vec.y = (_half_h * 2 >= Map_Size) ? Map_Size / 2 : Mathf.Clamp(_vec.y, _half_h, Map_Size - _half_h);
        // Keeps the camera's own depth, so only x and y follow the target.
        _vec.z = transform.position.z;
        transform.position = _vec;
    }
}
