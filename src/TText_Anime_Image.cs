/*
 * Plays a full-panel text animation for shop, hotel and similar actions through a single scene
 * instance reached by Instance. Show activates it and fires an animator trigger, and
 * OnAnime_Finish restores paused music and hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class TText_Anime_Image : MonoBehaviour
{
    private static TText_Anime_Image FInstance;
    public enum TType
    {
        Buy = 0, 
        Sale = 1, 
        Hotel = 2, 
        Arms = 3, 
        Pot = 4, 
        Eat = 5,
    }

    public AudioClip Hotel_AudioClip;

    private Animator FSelf_Animator;

    public static TText_Anime_Image Instance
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
        FSelf_Animator = GetComponent<Animator>();
    }
	
	void Start ()
    {
	
	}

    // Update is called once per frame
    void Update ()
    {
	
	}

    public void Show(TType _type)
    {
        this.gameObject.SetActive(true);
        // The trigger name is the enum member's name, e.g. TType.Hotel sets "Hotel", so animator
        // parameters must match these names.
        FSelf_Animator.SetTrigger(_type.ToString());

        switch( _type )
        {
            case TType.Hotel:
                THelper.PauseMusic();
                THelper.PlaySound(Hotel_AudioClip);
                break;
        }

        // Moves it to the end of its parent's children so it draws over its siblings.
        GetComponent<RectTransform>().SetAsLastSibling();
    }

    public void Hiden()
    {
        this.gameObject.SetActive(false);
    }

    public void OnAnime_Finish()
    {
        if (THelper.isPauseMusic())
        {
            THelper.UnpauseMusic();
        }
        Hiden();
    }
}
