/*
 * Plays a looping blood overlay made of sixteen child images, with only the current frame active.
 * Update picks the frame from real time. Show and Hiden start quarter-second fades of the frame's
 * red alpha, and the fade-out ends by deactivating the whole object.
 */
using UnityEngine;
using UnityEngine.UI;

public class TBlood_Image : MonoBehaviour
{
    static TBlood_Image FInstance;

    int FBlood_Frame;

    Image[] Blood_Image_ary = new Image[16];

    float FFaderIn_Time;

    float FFaderOut_Time;

    public static TBlood_Image Instance
    {
        get 
        {
            return FInstance;
        }
    }

    void Awake()
    {
        FInstance = this;

        for (int i = 0; i < Blood_Image_ary.Length; i++)
        {
            Blood_Image_ary[i] = THelper.GetChild_Component<Image>(gameObject, string.Format("Blood_Image{0}", i), true);
            Blood_Image_ary[i].gameObject.SetActive(false);
        }
    }

    // Use this for initialization
    void Start()
    {
	
    }
	
    // Update is called once per frame
    void Update()
    {
        int max_frame = Blood_Image_ary.Length;
        float time_scale = 1f / max_frame;
        // Each frame lasts 1/16 s of unscaled time. The index counts 0..30, and values of 16 or
        // more are mirrored as 31 - index: 16 shows 15, 20 shows 11 and 30 shows 1. This gives a
        // back-and-forth cycle of 31 steps.
        int index = (int)(Time.realtimeSinceStartup / time_scale);
        index %= (max_frame*2 - 1);
        if (index >= max_frame)
        {
            index = max_frame*2 - 1 - index;
        }

        if (FBlood_Frame != index)
        {
            Blood_Image_ary[FBlood_Frame].gameObject.SetActive(false);

            FBlood_Frame = index;

            Blood_Image_ary[FBlood_Frame].gameObject.SetActive(true);

            if (FFaderIn_Time == 0f)
            {
                // While a fade-in runs, the fade code below sets the color, so a new frame is
                // forced to opaque red only when no fade-in is running.
                Blood_Image_ary[FBlood_Frame].color = Color.red;
            }
        }

        if (FFaderIn_Time > 0f)
        {
            FFaderIn_Time -= Time.deltaTime;

            if (FFaderIn_Time <= 0f)
            {
                FFaderIn_Time = 0f;
            }

            Blood_Image_ary[FBlood_Frame].color = Color.Lerp(new Color(1f, 0f, 0f, 0f), new Color(1f, 0f, 0f, 1f), 1f - FFaderIn_Time / .25f);
        }

        if (FFaderOut_Time > 0f)
        {
            FFaderOut_Time -= Time.deltaTime;

            if (FFaderOut_Time <= 0f)
            {
                FFaderOut_Time = 0f;
            }

            Blood_Image_ary[FBlood_Frame].color = Color.Lerp(new Color(1f, 0f, 0f, 1f), new Color(1f, 0f, 0f, 0f), 1f - FFaderOut_Time / .25f);

            if (FFaderOut_Time == 0f)
            {
                gameObject.SetActive(false);
            }
        }
    }

    public void Show()
    {
        FFaderIn_Time = .25f;

        gameObject.SetActive(true);
    }

    public void Hiden(bool _immediately)
    {
        if (_immediately)
        {
            gameObject.SetActive(false);
            // Clearing both timers keeps a later Show from resuming a leftover fade.
            FFaderIn_Time = 0f;
            FFaderOut_Time = 0f;
        }
        else
        {
            FFaderOut_Time = .25f;
        }
    }
}
