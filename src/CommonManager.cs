using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// State that the levels keep between scenes, and helpers they share: the money of the payment
/// level, copies of objects and the auto layout of the dress-up props panel.
/// </summary>
public static class CommonManager
{
    // Set by MoneyManager once the payment is done, cleared by the menu.
    public static bool isPaid;
    // One sprite per dress-up part, stored in sprite-set mode and restored in sprite-get mode.
    public static Sprite[] dress = new Sprite[10];

    // The nail salon's picks that naildecor's two modes hand each other.
    public static bool IsFingerDeco, IsNailDeco, isNailSticker, isStone, isRing, isBangle;
    // Raw ids of NailDecor's panels, which start at the first finger colour (5) and nail shape (10).
    public static int BGID, fingerColorID = 5, handColorId, NailID = 10, shapeId, NailColor, NailSticker, NailStones;
    // The ring and the bangle sprites.
    public static Sprite[] RingNail = new Sprite[2];

    // The props panel of the dress-up levels, set by LevelInitiate.
    public static float parentStartY;
    public static GameObject[] Btns;
    public static GameObject panel3;
    public static GameObject resize;

    const float propsGap = 10f;
    static float columnHeight;

    /// <summary>
    /// Splits amount into the values, largest first, and makes one copy of prefab per piece, named
    /// by its value and with its sprite, in a row under parent.
    /// </summary>
    public static GameObject[] GenerateMoney(int amount, GameObject prefab, Sprite[] sprs, int[] values, Transform parent, float size)
    {
        List<GameObject> pieces = new List<GameObject>();
        float x = 0f;
        while (amount > 0)
        {
            int k = -1;
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] <= amount && (k < 0 || values[i] > values[k])) { k = i; }
            }
            GameObject piece = CreateGameObject(prefab, sprs[k], parent.position, parent, 0, size, 0);
            piece.name = values[k].ToString();
            float width = piece.GetComponent<RectTransform>().sizeDelta.x;
            piece.SetLocalPosition(x + width / 2f, 0f, 0f);
            x += width + propsGap;
            amount -= values[k];
            pieces.Add(piece);
        }
        return pieces.ToArray();
    }

    /// <summary>
    /// A shown copy of prefab with the sprite at size percent, at pos under parent. angle turns it
    /// about z and popTime pops it in over that many seconds; 0 leaves the copy as it is.
    /// </summary>
    public static GameObject CreateGameObject(GameObject prefab, Sprite spr, Vector3 pos, Transform parent, float angle, float size, float popTime)
    {
        GameObject obj = Object.Instantiate(prefab);
        obj.transform.SetParent(parent);
        obj.SetPosition(pos);
        SetSprite(obj, spr, size);
        obj.SetActive(true);
        if (angle != 0) { obj.transform.rotation = Quaternion.Euler(0f, 0f, angle); }
        if (popTime != 0) { obj.popUp(0f, 1f, popTime); }
        return obj;
    }

    public static void SetSprite(GameObject obj, Sprite spr, float size)
    {
        ExtensionMethods.SetSprite(obj, spr, size);
    }

    /// <summary>
    /// Puts the sprite on the prop at a size that fits the panel's width, then lays btns out in a
    /// column in parent: heights plus gaps, centred, the first at the top.
    /// </summary>
    public static void SetSpriteG(this GameObject btn, Sprite spr, GameObject panel, GameObject parent, GameObject[] btns)
    {
        float width = panel.GetComponent<RectTransform>().sizeDelta.x;
        SetSprite(btn, spr, Mathf.Min(100f, width / spr.rect.width * 100f));

        columnHeight = -propsGap;
        for (int i = 0; i < btns.Length; i++)
        {
            columnHeight += btns[i].GetComponent<RectTransform>().sizeDelta.y + propsGap;
        }
        float top = columnHeight / 2f;
        for (int i = 0; i < btns.Length; i++)
        {
            RectTransform rt = btns[i].GetComponent<RectTransform>();
            rt.anchoredPosition = new Vector2(0f, top - rt.sizeDelta.y / 2f);
            top -= rt.sizeDelta.y + propsGap;
        }
    }

    /// <summary>
    /// Shrinks resize so that the column fits panel3's height, back at parentStartY.
    /// </summary>
    public static void checkHeight()
    {
        float room = panel3.GetComponent<RectTransform>().sizeDelta.y;
        float scale = columnHeight > room ? room / columnHeight : 1f;
        resize.SetScale(scale, scale, 1f);
        resize.SetLocalPosition(resize.transform.localPosition.x, parentStartY, resize.transform.localPosition.z);
    }
}
