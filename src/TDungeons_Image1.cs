/*
 * Turns a click on the map image into image pixels for TDungeons_Image.OnClick_Target.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TDungeons_Image1 : MonoBehaviour, IPointerClickHandler
{
    #region IPointerClickHandler Members

    public void OnPointerClick(PointerEventData dat)
    {
        Vector2 click;
        RectTransform rect = this.GetComponent<RectTransform>();
        Vector2 pos_ = dat.position;

        // Clicks that cannot be mapped into the rect are ignored.
        if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, pos_, null, out click)) return;
        int xx = (int)click.x;
        int yy = (int)click.y;

        // Adds half the rect size, so with a centred pivot values run from 0 at the left and
        // bottom edges.
        if (xx < 0) xx += (int)rect.rect.width / 2;
        else xx += (int)rect.rect.width / 2;
        if (yy > 0) yy += (int)rect.rect.height / 2;
        else yy += (int)rect.rect.height / 2;

        TDungeons_Image.Instance.OnClick_Target(xx, yy);
    }

    #endregion
	
}
