// Stand-in for the iTween animation library: a component that moves or rotates its transform over
// its time from Update, then removes itself.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public float time;

    private float elapsed;
    private bool rotate;
    private Vector3 from;
    private Vector3 to;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        Launch(target, false, target.transform.position, position, time);
    }

    public static void MoveAdd(GameObject target, Vector3 amount, float time)
    {
        Launch(target, false, target.transform.position, target.transform.position + amount, time);
    }

    /// <summary>
    /// Reads "x", "y", "z" (degrees) and "time" from the table.
    /// </summary>
    public static void RotateTo(GameObject target, Hashtable args)
    {
        Vector3 angles = target.transform.localEulerAngles;
        Vector3 end = new Vector3(Read(args, "x", angles.x), Read(args, "y", angles.y), Read(args, "z", angles.z));
        Launch(target, true, angles, end, Read(args, "time", 1f));
    }

    private static float Read(Hashtable args, string key, float fallback)
    {
        return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : fallback;
    }

    /// <summary>
    /// A new tween of the same kind replaces the running one, as in iTween.
    /// </summary>
    private static void Launch(GameObject target, bool rotate, Vector3 from, Vector3 to, float time)
    {
        foreach (iTween old in target.GetComponentsInChildren<iTween>(true))
        {
            if (old.gameObject == target && old.rotate == rotate)
            {
                Destroy(old);
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.rotate = rotate;
        tween.from = from;
        tween.to = to;
        tween.time = time;
        if (time <= 0f)
        {
            tween.Update();
        }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        Vector3 value = Vector3.Lerp(from, to, time <= 0f ? 1f : elapsed / time);
        if (rotate)
        {
            transform.localEulerAngles = value;
        }
        else
        {
            transform.position = value;
        }
        if (time <= 0f || elapsed >= time)
        {
            Destroy(this);
        }
    }
}
