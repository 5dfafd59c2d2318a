// Stand-in for the iTween tweening library (outside code, not served by a registry), written from
// its callers: a tween is a component on its object that runs over the player loop and then sends
// its oncomplete message. Linear easing only.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    bool isScale;
    Vector3 from, to;
    float time, elapsed;
    bool loop;
    string oncomplete;
    GameObject oncompletetarget;
    object oncompleteparams;

    /// <summary>Pairs of key and value into a Hashtable.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) { table[args[i]] = args[i + 1]; }
        return table;
    }

    /// <summary>Keys: position, time, looptype ("loop"), oncomplete, oncompletetarget, oncompleteparams.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, false, target.transform.position, (Vector3)args["position"], args);
    }

    /// <summary>Keys: scale, time, oncomplete, oncompletetarget, oncompleteparams.</summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, true, target.transform.localScale, (Vector3)args["scale"], args);
    }

    /// <summary>Ends every tween of the object where it stands.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>()) { Destroy(tween); }
    }

    static void Launch(GameObject target, bool isScale, Vector3 from, Vector3 to, Hashtable args)
    {
        // A new tween of a kind replaces the one of that kind already running.
        foreach (iTween running in target.GetComponents<iTween>())
        {
            if (running.isScale == isScale) { Destroy(running); }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.isScale = isScale;
        tween.from = from;
        tween.to = to;
        tween.time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
        tween.loop = (args["looptype"] as string) == "loop";
        tween.oncomplete = args["oncomplete"] as string;
        tween.oncompletetarget = args["oncompletetarget"] as GameObject;
        tween.oncompleteparams = args["oncompleteparams"];
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = time <= 0f ? 1f : Mathf.Min(elapsed / time, 1f);
        Vector3 value = Vector3.Lerp(from, to, t);
        if (isScale) { transform.localScale = value; }
        else { transform.position = value; }
        if (t < 1f) { return; }
        if (loop)
        {
            elapsed = 0f;
            return;
        }
        Destroy(this);
        if (oncomplete != null) { (oncompletetarget ?? gameObject).SendMessage(oncomplete, oncompleteparams); }
    }
}
