// Stand-in for the SpriteFont asset-store component: world-space bitmap text (damage numbers). It keeps the text
// and its colour on a SpriteRenderer, so fades act on it; there is nothing to draw in a console.
using UnityEngine;

public class SpriteFont : MonoBehaviour
{
    public string Text { get; private set; } = string.Empty;

    public void SetText(string text)
    {
        Text = text ?? string.Empty;
        if (GetComponent<SpriteRenderer>() == null) gameObject.AddComponent<SpriteRenderer>();
    }
}
