// Stand-in for the LeanTween tween library: the calls the game makes, advanced by the engine each
// frame in game time, so values really move over their time and callbacks fire at the end.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LTDescr
{
    internal GameObject target;
    internal float duration, passed;
    internal Action<float> apply;
    internal Func<float, float> ease = t => t;
    internal Action onComplete;

    public LTDescr setEaseOutQuart() { ease = t => 1 - (float)Math.Pow(1 - t, 4); return this; }
    public LTDescr setEaseOutCubic() { ease = t => 1 - (float)Math.Pow(1 - t, 3); return this; }
    public LTDescr setEaseInOutSine() { ease = t => (float)(1 - Math.Cos(Math.PI * t)) / 2; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
}

public static class LeanTween
{
    /// <summary>
    /// All tweens sit in one unbounded list, whereas LeanTween preallocates a fixed number of tween
    /// slots (set by LeanTween.init) and reports an error once they run out.
    /// </summary>
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr Add(GameObject target, float time, Action<float> apply)
    {
        var tween = new LTDescr { target = target, duration = time, apply = apply };
        tweens.Add(tween);
        return tween;
    }

    static float Lerp(float from, float to, float t) { return from + (to - from) * t; }
    static Vector3 Lerp(Vector3 from, Vector3 to, float t) { return from + (to - from) * t; }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return Add(gameObject, time, t => callOnUpdate(Lerp(from, to, t)));
    }

    public static LTDescr value(GameObject gameObject, Action<Vector2> callOnUpdate, Vector2 from, Vector2 to, float time)
    {
        return Add(gameObject, time, t => callOnUpdate(Lerp(from, to, t)));
    }

    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time)
    {
        var from = rectTrans.localScale;
        return Add(rectTrans.gameObject, time, t => rectTrans.localScale = Lerp(from, to, t));
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        var from = gameObject.transform.localPosition;
        return Add(gameObject, time, t => gameObject.transform.localPosition = Lerp(from, to, t));
    }

    public static LTDescr moveY(RectTransform rectTrans, float to, float time)
    {
        var from = rectTrans.anchoredPosition.y;
        return Add(rectTrans.gameObject, time, t => rectTrans.anchoredPosition = new Vector2(rectTrans.anchoredPosition.x, Lerp(from, to, t)));
    }

    /// <summary>Fades the UI graphic on the object.</summary>
    public static LTDescr alpha(RectTransform rectTrans, float to, float time)
    {
        var graphic = rectTrans.GetComponent<Graphic>();
        var from = graphic.color.a;
        return Add(rectTrans.gameObject, time, t => graphic.color = new Color(graphic.color.r, graphic.color.g, graphic.color.b, Lerp(from, to, t)));
    }

    /// <summary>Stops every tween of the object where it is, with no completion call.</summary>
    public static void cancel(GameObject gameObject) { tweens.RemoveAll(t => t.target == gameObject); }

    /// <summary>Called by the engine once a frame; tweens of destroyed objects are dropped.</summary>
    internal static void Update(float deltaTime)
    {
        foreach (var tween in tweens.ToList())
        {
            if (tween.target == null)
            {
                tweens.Remove(tween);
                continue;
            }
            tween.passed += deltaTime;
            bool done = tween.passed >= tween.duration;
            Engine.Guard(() => tween.apply(tween.ease(done ? 1f : tween.passed / tween.duration)));
            if (done)
            {
                tweens.Remove(tween);
                if (tween.onComplete != null) Engine.Guard(tween.onComplete);
            }
        }
    }
}
