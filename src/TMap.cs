using UnityEngine;

public class TMap : MonoBehaviour
{
    /// <summary>
    /// Plain data holder; X, Y and No have no logic here.
    /// </summary>
    public int X = 0;
    public int Y = 0;
    public int No = 0;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
