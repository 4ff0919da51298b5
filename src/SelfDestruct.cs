/*
 * Schedules the GameObject it is attached to for destruction two seconds after Start.
 */
using UnityEngine;

//* 特效播完後自行刪除（Disp_Map_FX / TFights_Enemy 給特效複本加上）
public class SelfDestruct : MonoBehaviour
{
    private const float Life_Time = 2.0f; // 特效的播放時間

    void Start()
    {
        Destroy(gameObject, Life_Time);
    }
}
