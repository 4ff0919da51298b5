// Stand-in for Stan's Android Native gallery picker and dialogs: the gallery hands back a blank 128x128 picture; messages are printed.
using System;
using UnityEngine;

public class AndroidImagePickResult
{
    public AndroidImagePickResult(Texture2D image) { Image = image; }
    public Texture2D Image { get; private set; }
    public bool IsSucceeded { get { return Image != null; } }
}

public class AndroidCamera : SA_Singleton<AndroidCamera>
{
    public event Action<AndroidImagePickResult> OnImagePicked;

    // The player "picks" a blank picture at once.
    public void GetImageFromGallery()
    {
        Texture2D picture = new Texture2D(128, 128) { name = "gallery_picture" };
        OnImagePicked?.Invoke(new AndroidImagePickResult(picture));
    }
}

public class AndroidMessage
{
    public static AndroidMessage Create(string title, string message)
    {
        Engine.Print(title + ": " + message);
        return new AndroidMessage();
    }
}
