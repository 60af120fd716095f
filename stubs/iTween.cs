// Small working replacement of the iTween tween library, written for this project from its calls.
// A tween is a component on its target: it moves along a path, rotates by whole turns or shakes,
// advancing with Time.deltaTime, ends exactly on target and then sends its oncomplete message.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    // Without an easetype a tween eases out exponentially, as iTween's default does.
    public enum EaseType { linear, easeOutBounce }
    public enum LoopType { pingPong }

    internal static List<iTween> tweens = new List<iTween>();
    Hashtable args;
    string type;
    Vector3[] path;
    Vector3 from, amount;
    float time, delay, elapsed;
    bool paused, begun;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "MoveTo", args); }
    public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, "MoveFrom", args); }
    public static void RotateBy(GameObject target, Hashtable args) { Launch(target, "RotateBy", args); }
    public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, "ShakePosition", args); }

    public static void Stop(GameObject target)
    {
        foreach (iTween t in tweens.ToArray()) if (t.gameObject == target) t.End();
    }

    // Pauses the tweens that run now; later ones start unpaused.
    public static void Pause() { foreach (iTween t in tweens) t.paused = true; }
    public static void Resume() { foreach (iTween t in tweens) t.paused = false; }

    static void Launch(GameObject target, string type, Hashtable args)
    {
        iTween t = target.AddComponent<iTween>();
        t.type = type;
        t.args = args;
        t.time = args.Contains("time") ? System.Convert.ToSingle(args["time"]) : 1;
        t.delay = args.Contains("delay") ? System.Convert.ToSingle(args["delay"]) : 0;
        if (args["path"] is Vector3[]) t.path = (Vector3[])((Vector3[])args["path"]).Clone();
        if (args.Contains("amount")) t.amount = (Vector3)args["amount"];
        if (type == "RotateBy")
        {
            t.amount = t.amount * 360;
            if (args.Contains("speed"))
            {
                float degrees = (float)System.Math.Sqrt(t.amount.x * t.amount.x + t.amount.y * t.amount.y + t.amount.z * t.amount.z);
                t.time = degrees / System.Convert.ToSingle(args["speed"]);
            }
        }
        tweens.Add(t);
    }

    bool Local { get { return args["islocal"] is bool && (bool)args["islocal"]; } }

    void Begin()
    {
        from = type == "RotateBy" ? transform.rotation.eulerAngles : transform.position;
        if (type == "MoveTo" || type == "MoveFrom")
        {
            if (path == null) path = new Vector3[] { Local ? transform.localPosition : transform.position, (Vector3)args["position"] };
            if (type == "MoveFrom") System.Array.Reverse(path);
        }
    }

    void Update()
    {
        if (paused) return;
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        if (!begun)
        {
            begun = true;
            Begin();
        }
        float t = time > 0 ? (elapsed - delay) / time : 1;
        if (args["looptype"] is LoopType && (LoopType)args["looptype"] == LoopType.pingPong)
        {
            t %= 2;
            Apply(t > 1 ? 2 - t : t);
        }
        else if (t < 1)
        {
            Apply(Ease(t));
        }
        else
        {
            Apply(1);
            End();
            if (args.Contains("oncomplete"))
            {
                GameObject target = args["oncompletetarget"] as GameObject ?? gameObject;
                target.SendMessage((string)args["oncomplete"], args["oncompleteparams"]);
            }
        }
    }

    void Apply(float e)
    {
        if (type == "RotateBy")
        {
            transform.rotation = new Quaternion { eulerAngles = from + amount * e };
        }
        else if (type == "ShakePosition")
        {
            // The z of amount is ignored in this stub, so shakes stay in the xy plane; iTween's
            // ShakePosition shakes on all three axes.
            Vector3 shake = new Vector3(Random.Range(-1f, 1f) * amount.x, Random.Range(-1f, 1f) * amount.y, 0);
            transform.position = from + shake * (1 - e);
        }
        else
        {
            float s = e * (path.Length - 1);
            int i = System.Math.Min((int)s, path.Length - 2);
            Vector3 p = path[i] + (path[i + 1] - path[i]) * (s - i);
            if (Local) transform.localPosition = p;
            else transform.position = p;
        }
    }

    float Ease(float t)
    {
        object ease = args["easetype"];
        if (ease is EaseType && (EaseType)ease == EaseType.linear) return t;
        if (!(ease is EaseType && (EaseType)ease == EaseType.easeOutBounce)) return 1 - (float)System.Math.Pow(2, -10 * t);
        if (t < 1 / 2.75f) return 7.5625f * t * t;
        if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
        if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
        return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
    }

    void End()
    {
        tweens.Remove(this);
        Destroy(this);
    }
}
