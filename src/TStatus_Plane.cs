/*
 * Keeps one status overlay whose HP and MP bars, gold text and level text mirror the values held
 * in TGameData. Awake registers the single instance and finds the four child widgets by name, so
 * every other method depends on Awake having run and on those children existing. Show stretches
 * the panel over its parent and redraws all four widgets; each Update_ method redraws just one of
 * them. Show_Shake starts a timer that Update counts down, shaking the widgets each frame and
 * resetting their positions once it ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class TStatus_Plane : MonoBehaviour
{
    private static TStatus_Plane FInstance;

    private TAttributes_Bar HP_Bar;
    private TAttributes_Bar MP_Bar;
    private TAttributes_Text Gold_Text;
    private TAttributes_Text Level_Text;

    /// <summary>
    /// Seconds of shaking left, where zero means idle. Only Show_Shake sets it and only Update
    /// counts it down.
    /// </summary>
    private float FShake_Time;

    // Singleton
    public static TStatus_Plane Instance
    {
        get
        {
            return FInstance;
        }
    }

    // Use this for initialization
    void Awake () 
    {
        FInstance = this;

        HP_Bar = THelper.GetChild_Component<TAttributes_Bar> (gameObject, "HP_Bar");
        MP_Bar = THelper.GetChild_Component<TAttributes_Bar> (gameObject, "MP_Bar");
        Gold_Text = THelper.GetChild_Component<TAttributes_Text> (gameObject, "Gold_Text");
        Level_Text = THelper.GetChild_Component<TAttributes_Text> (gameObject, "Level_Text");
    }

    // Singleton dispose
    void OnDestroy()
    {
        // Clearing the static reference stops Instance from handing out a destroyed panel.
        FInstance = null;
    }

    // Use this for initialization
    void Start () 
    {
    }
    
    // Update is called once per frame
    void Update () 
    {
        if (FShake_Time > 0f)
        {
            FShake_Time -= Time.deltaTime;
            // Clamping lets the exact check below see zero on the frame the time runs out.
            // Example: 0.01 left with a deltaTime of 0.016 gives -0.006, which is clamped to 0, so
            // the positions reset once. The outer check then skips all later frames.
            if (FShake_Time < 0f)
            {
                FShake_Time = 0f;
            }

            if (FShake_Time == 0f)
            {
                HP_Bar.Reset_Position ();
                MP_Bar.Reset_Position ();
                Gold_Text.Reset_Position ();
                Level_Text.Reset_Position ();
            }
            else
            {
                HP_Bar.Shake_Position ();
                MP_Bar.Shake_Position ();
                Gold_Text.Shake_Position ();
                Level_Text.Shake_Position ();
            }
        }
    }

    public void Show()
    {
        RectTransform _rect = GetComponent<RectTransform>();

        _rect.anchoredPosition = Vector2.zero;
        _rect.anchorMax = new Vector3 (1f, 1f);
        _rect.anchorMin = new Vector3 (0f, 0f);
        _rect.offsetMax = new Vector2 (0f, 0f);
        _rect.offsetMin = new Vector2 (0f, 0f);
        gameObject.SetActive (true);

        // The true last argument here differs from the false passed by the Update_ methods.
        HP_Bar.Show ((int)TGameData.Instance.HP, (int)TGameData.Instance.Max_HP, true);
        MP_Bar.Show ((int)TGameData.Instance.MP, (int)TGameData.Instance.Max_MP, true);

        Gold_Text.Show ((int)TGameData.Instance.Gold, 0f, true);

        // Progress within the level is the experience beyond this level's threshold over the span
        // to the next threshold. Example: thresholds of 100 and 250 with Exp 160 give 60 / 150 =
        // 0.4.
        float _exp = TGameData.Instance.Get_Level_Exp ((int)TGameData.Instance.Level + 1) - TGameData.Instance.Get_Level_Exp ((int)TGameData.Instance.Level);
        float _len = (int)TGameData.Instance.Exp - TGameData.Instance.Get_Level_Exp ((int)TGameData.Instance.Level);
        Level_Text.Show ((int)TGameData.Instance.Level, _len / _exp, true);
    }

    public void Update_MP()
    {
        MP_Bar.Show ((int)TGameData.Instance.MP, (int)TGameData.Instance.Max_MP, false);
    }
    public void Update_HP()
    {
        HP_Bar.Show ((int)TGameData.Instance.HP, (int)TGameData.Instance.Max_HP, false);
    }
    public void Update_Gold()
    {
        Gold_Text.Show ((int)TGameData.Instance.Gold, 0f, false);
    }
    public void Update_Level()
    {
        float _exp = TGameData.Instance.Get_Level_Exp ((int)TGameData.Instance.Level + 1) - TGameData.Instance.Get_Level_Exp ((int)TGameData.Instance.Level);
        float _len = (int)TGameData.Instance.Exp - TGameData.Instance.Get_Level_Exp ((int)TGameData.Instance.Level);
        Level_Text.Show ((int)TGameData.Instance.Level, _len / _exp, false);
    }

    public void Hiden()
    {
        TPlayer.Instance.Control_Flag = false;
        gameObject.SetActive (false);
    }
    public void Show_Shake(float _t)
    {
        FShake_Time = _t;
    }
}
