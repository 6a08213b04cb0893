// Stand-in for the LeanTween tween library: linear tweens stepped each frame by a hidden object.
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    internal GameObject go;
    internal int prop;
    internal bool started;
    internal float delay, time;
    internal double elapsed;
    internal Vector3 from, to;
    internal System.Action<object> onComplete;

    public LTDescr setDelay(float d)
    {
        delay = d;
        return this;
    }

    /// <summary>
    /// No easing is applied here, so the tween stays linear, whereas LeanTween gives it an
    /// ease-out-back curve that overshoots the target and then settles.
    /// </summary>
    public LTDescr setEaseOutBack() => this;

    public LTDescr setOnComplete(System.Action<object> a)
    {
        onComplete = a;
        return this;
    }

    public LTDescr setOnComplete(System.Action a) => setOnComplete(o => a());
}

public static class LeanTween
{
    const float Untouched = float.NaN;
    static LTRunner runner;

    static List<LTDescr> Tweens => (runner != null ? runner : runner = new GameObject("~LeanTween").AddComponent<LTRunner>()).list;

    // prop: 0 localScale, 1 position, 2 localPosition, 3 localEulerAngles (by), -1 none; NaN: untouched.
    static LTDescr Add(GameObject go, int prop, Vector3 to, float time)
    {
        var d = new LTDescr { go = go, prop = prop, to = to, time = time };
        Tweens.Add(d);
        d.go = go ?? runner.gameObject;
        return d;
    }

    public static LTDescr scale(GameObject go, Vector3 to, float time) => Add(go, 0, to, time);
    public static LTDescr moveX(GameObject go, float x, float time) => Add(go, 1, new Vector3(x, Untouched, Untouched), time);
    public static LTDescr moveY(GameObject go, float y, float time) => Add(go, 1, new Vector3(Untouched, y, Untouched), time);
    public static LTDescr moveLocalY(GameObject go, float y, float time) => Add(go, 2, new Vector3(Untouched, y, Untouched), time);
    public static LTDescr moveLocal(GameObject go, Vector3 to, float time) => Add(go, 2, to, time);
    /// <summary>
    /// This adds axis times degrees to localEulerAngles, whereas LeanTween turns the object about
    /// the given axis.
    /// </summary>
    public static LTDescr rotateAround(GameObject go, Vector3 axis, float degrees, float time) => Add(go, 3, axis * degrees, time);
    public static LTDescr delayedCall(float time, System.Action a) => Add(null, -1, Vector3.zero, time).setOnComplete(a);

    // Nothing resumes, so pausing drops.
    public static void pause(GameObject go) => Tweens.RemoveAll(d => d.go == go);
}

class LTRunner : MonoBehaviour
{
    internal List<LTDescr> list = new List<LTDescr>();

    void Awake() => DontDestroyOnLoad(gameObject);

    static Vector3 Get(Transform t, int p) => p == 0 ? t.localScale : p == 1 ? t.position : p == 2 ? t.localPosition : t.localEulerAngles;

    static float Pick(float to, float v, float c) => float.IsNaN(to) ? c : v;

    void Update()
    {
        foreach (var d in list.ToArray())
        {
            if (d.go == null)
                list.Remove(d);
            if (d.go == null || (d.elapsed += Time.deltaTime) + 1e-4 < d.delay)
                continue;
            var tr = d.go.transform;
            var c = d.prop < 0 ? d.to : Get(tr, d.prop);
            if (!d.started)
            {
                d.started = true;
                d.from = c;
                if (d.prop == 3)
                    d.to += c;
            }
            bool end = d.elapsed + 1e-4 >= d.delay + d.time;
            var v = end ? d.to : d.from + (d.to - d.from) * (float)System.Math.Max((d.elapsed - d.delay) / d.time, 0);
            v = new Vector3(Pick(d.to.x, v.x, c.x), Pick(d.to.y, v.y, c.y), Pick(d.to.z, v.z, c.z));
            if (d.prop == 0)
                tr.localScale = v;
            else if (d.prop == 1)
                tr.position = v;
            else if (d.prop == 2)
                tr.localPosition = v;
            else if (d.prop == 3)
                tr.localEulerAngles = v;
            if (!end)
                continue;
            list.Remove(d);
            d.onComplete?.Invoke(null);
        }
    }
}
