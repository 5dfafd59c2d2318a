using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Helpers on GameObject, GameObject[] and int[] that every level calls. Sprites, alpha and size go
/// through the object's Image and RectTransform, dragging through its CanvasGroup, and tweens run
/// through iTween, so iTween.Stop ends them.
/// </summary>
public static class ExtensionMethods
{
    public static Vector3 GetPosition(this GameObject obj)
    {
        return obj.transform.position;
    }

    public static void SetPosition(this GameObject obj, Vector3 pos)
    {
        obj.transform.position = pos;
    }

    public static void SetPosition(this GameObject obj, GameObject target)
    {
        obj.transform.position = target.transform.position;
    }

    public static void SetPosition(this GameObject obj, float x, float y, float z)
    {
        obj.transform.position = new Vector3(x, y, z);
    }

    public static void SetLocalPosition(this GameObject obj, float x, float y, float z)
    {
        obj.transform.localPosition = new Vector3(x, y, z);
    }

    public static float getDistance(this GameObject obj, GameObject target)
    {
        return Vector3.Distance(obj.transform.position, target.transform.position);
    }

    /// <summary>
    /// Moves the object to the pointer and keeps its own z.
    /// </summary>
    public static void getMousePosition(this GameObject obj)
    {
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        obj.transform.position = new Vector3(pos.x, pos.y, obj.transform.position.z);
    }

    public static void SetScale(this GameObject obj, float scale)
    {
        obj.transform.localScale = new Vector3(scale, scale, scale);
    }

    public static void SetScale(this GameObject obj, float x, float y, float z)
    {
        obj.transform.localScale = new Vector3(x, y, z);
    }

    public static void SetScale(this GameObject obj, GameObject target)
    {
        obj.transform.localScale = target.transform.localScale;
    }

    public static Vector3 GetScale(this GameObject obj)
    {
        return obj.transform.localScale;
    }

    public static void SetRotation(this GameObject obj, GameObject target)
    {
        obj.transform.rotation = target.transform.rotation;
    }

    public static Sprite GetSprite(this GameObject obj)
    {
        return obj.GetComponent<Image>().sprite;
    }

    public static void SetSprite(this GameObject obj, Sprite spr)
    {
        obj.GetComponent<Image>().sprite = spr;
    }

    public static void SetSprite(this GameObject obj, Sprite spr, float size)
    {
        obj.SetSprite(spr, size, true);
    }

    /// <summary>
    /// With resize, the Image takes size percent of the sprite's native size; without it the size
    /// that an animation or the layout holds stays.
    /// </summary>
    public static void SetSprite(this GameObject obj, Sprite spr, float size, bool resize)
    {
        obj.SetSprite(spr);
        if (resize)
        {
            obj.GetComponent<RectTransform>().sizeDelta = new Vector2(spr.rect.width * size / 100f, spr.rect.height * size / 100f);
        }
    }

    public static void setAlpha(this GameObject obj, float a)
    {
        Image img = obj.GetComponent<Image>();
        Color color = img.color;
        color.a = Mathf.Clamp01(a);
        img.color = color;
    }

    public static float getAlpha(this GameObject obj)
    {
        return obj.GetComponent<Image>().color.a;
    }

    /// <summary>
    /// The sum of the alphas; callers divide by the count for the mean.
    /// </summary>
    public static float getAlpha(this GameObject[] objs)
    {
        float sum = 0f;
        for (int i = 0; i < objs.Length; i++)
        {
            sum += objs[i].getAlpha();
        }
        return sum;
    }

    public static void FadeTo(this GameObject obj, float from, float to, float time)
    {
        Image img = obj.GetComponent<Image>();
        img.canvasRenderer.SetAlpha(from);
        img.CrossFadeAlpha(to, time, false);
    }

    public static void FadeTo(this GameObject[] objs, float from, float to, float time)
    {
        for (int i = 0; i < objs.Length; i++)
        {
            objs[i].FadeTo(from, to, time);
        }
    }

    public static void EnableDrag(this GameObject obj, bool enable)
    {
        CanvasGroup group = obj.GetComponent<CanvasGroup>();
        group.interactable = enable;
        group.blocksRaycasts = enable;
    }

    public static void EnableDrag(this GameObject[] objs, bool enable)
    {
        for (int i = 0; i < objs.Length; i++)
        {
            objs[i].EnableDrag(enable);
        }
    }

    /// <summary>
    /// Shows or hides the object through its CanvasGroup without deactivating it, so its scripts
    /// go on running. A hidden object takes no taps.
    /// </summary>
    public static void VisibleObj(this GameObject obj, bool visible)
    {
        CanvasGroup group = obj.GetComponent<CanvasGroup>();
        group.alpha = visible ? 1f : 0f;
        group.blocksRaycasts = visible;
    }

    public static void Play(this GameObject obj, string state)
    {
        obj.GetComponent<Animator>().Play(state);
    }

    /// <summary>
    /// With restart, the state plays from its start even when it is already playing.
    /// </summary>
    public static void Play(this GameObject obj, string state, bool restart)
    {
        if (restart)
        {
            obj.GetComponent<Animator>().Play(state, 0, 0f);
        }
        else
        {
            obj.Play(state);
        }
    }

    public static void popUp(this GameObject obj)
    {
        obj.popUp(0f, 1f, 0.5f);
    }

    public static void popUp(this GameObject obj, float from, float to, float time)
    {
        obj.SetScale(from);
        obj.scaleTo(to, to, to, time);
    }

    public static void scaleTo(this GameObject obj, float x, float y, float z, float time)
    {
        iTween.ScaleTo(obj, iTween.Hash("scale", new Vector3(x, y, z), "time", time));
    }

    public static void moveTo(this GameObject obj, GameObject from, GameObject to, float time)
    {
        obj.moveTo(from, to, time, null, null, null);
    }

    public static void moveTo(this GameObject obj, GameObject from, GameObject to, float time, GameObject target, string method)
    {
        obj.moveTo(from, to, time, target, method, null);
    }

    /// <summary>
    /// Starts at from's position, moves to to's, then calls method on target with arg.
    /// </summary>
    public static void moveTo(this GameObject obj, GameObject from, GameObject to, float time, GameObject target, string method, object arg)
    {
        obj.SetPosition(from);
        iTween.MoveTo(obj, iTween.Hash("position", to.transform.position, "time", time, "oncomplete", method, "oncompletetarget", target, "oncompleteparams", arg));
    }

    public static void arrowhandAnim(this GameObject hand, GameObject from, GameObject to)
    {
        hand.arrowhandAnim(from, to, 1f);
    }

    /// <summary>
    /// Shows the guide hand and moves it from one object to the other again and again until
    /// HideHand.
    /// </summary>
    public static void arrowhandAnim(this GameObject hand, GameObject from, GameObject to, float time)
    {
        hand.SetActive(true);
        hand.SetPosition(from);
        iTween.MoveTo(hand, iTween.Hash("position", to.transform.position, "time", time, "looptype", "loop"));
    }

    public static void HideHand(this GameObject hand)
    {
        iTween.Stop(hand);
        hand.SetActive(false);
    }

    /// <summary>
    /// Hides the house ad and puts it back at its default place, the middle of its parent.
    /// </summary>
    public static void HAdHideAndSetDefaultPos(this GameObject hAd)
    {
        hAd.SetActive(false);
        hAd.SetLocalPosition(0f, 0f, 0f);
    }

    public static void getObjectsFromGroup(this GameObject[] objs, GameObject parent)
    {
        for (int i = 0; i < objs.Length; i++)
        {
            objs[i] = parent.transform.GetChild(i).gameObject;
        }
    }

    /// <summary>
    /// Fills the first n places with 0 … n-1 in a random order, each once.
    /// </summary>
    public static void GenerateRandArray(this int[] arr, int n)
    {
        for (int i = 0; i < n; i++)
        {
            arr[i] = i;
        }
        for (int i = n - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            int t = arr[i];
            arr[i] = arr[j];
            arr[j] = t;
        }
    }
}
