// Stands in for the framework's tween helpers: each animation runs over frames (driven by a
// component on UIRoot), applies the interpolated value every frame, then calls back.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every tween goes through Start, which finds or adds one AnimDriver on UIManager.UIRoot and
/// appends the tween to that driver's shared anims list, so UIRoot must exist before the first
/// call. A tween with no delay has its start value applied at once; a delayed one waits until its
/// delay counts down. Each Update walks a copy of the list and drops tweens whose owner object was
/// destroyed. A time of zero or less jumps to the end value on its first running frame. A finished
/// tween is removed before its callback runs, so a tween the callback starts first runs on the next
/// frame.
/// </summary>
public enum InterpType { Default }

public enum RepeatType { Once }

public delegate void AnimCallBack(params object[] arg);
public delegate void AnimCustomMethodFloat(float data);

public static class AnimSystem
{
    public static void Scale(GameObject animObject, Vector3 from, Vector3 to, float time = 0.5f, InterpType interp = InterpType.Default,
        bool IsIgnoreTimeScale = false, RepeatType repeatType = RepeatType.Once, int repeatCount = -1, float delayTime = 0,
        AnimCallBack callBack = null, object[] parameter = null)
    {
        Start(animObject, t => animObject.transform.localScale = Vector3.Lerp(from, to, t),
            time, delayTime, IsIgnoreTimeScale, callBack, parameter);
    }

    public static void Move(GameObject animObject, Vector3 from, Vector3 to, float delayTime, float time, bool isLocal, InterpType interp,
        bool IsIgnoreTimeScale, RepeatType repeatType, int repeatCount, Transform toTransform, AnimCallBack callBack)
    {
        Start(animObject, t =>
        {
            Vector3 target = toTransform != null ? toTransform.position : to;
            if (isLocal)
            {
                ((RectTransform)animObject.transform).anchoredPosition3D = Vector3.Lerp(from, target, t);
            }
            else
            {
                animObject.transform.position = Vector3.Lerp(from, target, t);
            }
        }, time, delayTime, IsIgnoreTimeScale, callBack, null);
    }

    // needReverse: goes to `to` and comes back to `from` in the same time.
    public static void Rotate(GameObject animObject, Vector3 from, Vector3 to, float time, bool needReverse = false, AnimCallBack callBack = null)
    {
        Start(animObject, t =>
            animObject.transform.localEulerAngles = Vector3.Lerp(from, to, needReverse ? 1 - Mathf.Abs(2 * t - 1) : t),
            time, 0, false, callBack, null);
    }

    public static void UguiSizeDelta(GameObject animObject, Vector2 from, Vector2 to, float time, float delayTime, InterpType interp,
        bool IsIgnoreTimeScale, RepeatType repeatType, int repeatCount, AnimCallBack callBack)
    {
        Start(animObject, t => ((RectTransform)animObject.transform).sizeDelta = Vector2.Lerp(from, to, t),
            time, delayTime, IsIgnoreTimeScale, callBack, null);
    }

    // Fades the object's CanvasGroup if it has one, else the colour alpha of its Graphics
    // (children included when isChild); a null `from` starts at the current alpha.
    public static void UguiAlpha(GameObject animObject, float? from, float to, float time = 0.5f, float delayTime = 0,
        InterpType interp = InterpType.Default, bool isChild = true, bool IsIgnoreTimeScale = false, RepeatType repeatType = RepeatType.Once,
        int repeatCount = -1, AnimCallBack callBack = null, object[] parameter = null)
    {
        CanvasGroup group = animObject.GetComponent<CanvasGroup>();
        Graphic[] graphics = isChild ? animObject.GetComponentsInChildren<Graphic>(true) : animObject.GetComponents<Graphic>();
        float start = from ?? (group != null ? group.alpha : graphics.Length > 0 ? graphics[0].color.a : 1);
        Start(animObject, t =>
        {
            float a = Mathf.Lerp(start, to, t);
            if (group != null)
            {
                group.alpha = a;
                return;
            }
            foreach (Graphic g in graphics)
            {
                if (g != null)
                {
                    Color c = g.color;
                    c.a = a;
                    g.color = c;
                }
            }
        }, time, delayTime, IsIgnoreTimeScale, callBack, parameter);
    }

    public static void UguiAlpha(GameObject animObject, float? from, float to, float time, float delayTime, InterpType interp,
        bool isChild, bool IsIgnoreTimeScale, AnimCallBack completeCallBack)
    {
        UguiAlpha(animObject, from, to, time, delayTime, interp, isChild, IsIgnoreTimeScale, RepeatType.Once, -1, completeCallBack);
    }

    public static void CustomMethodToFloat(AnimCustomMethodFloat method, float from, float to, float time = 0.5f, float delayTime = 0,
        InterpType interp = InterpType.Default, bool IsIgnoreTimeScale = false, RepeatType repeatType = RepeatType.Once, int repeatCount = -1,
        AnimCallBack completeCallBack = null, object[] parameter = null)
    {
        Start(method.Target as UnityEngine.Object, t => method(Mathf.Lerp(from, to, t)),
            time, delayTime, IsIgnoreTimeScale, completeCallBack, parameter);
    }

    static void Start(UnityEngine.Object owner, Action<float> apply, float time, float delay, bool unscaled,
        AnimCallBack callBack, object[] parameter)
    {
        GameObject root = UIManager.UIRoot;
        AnimDriver driver = root.GetComponent<AnimDriver>();
        if (driver == null)
        {
            driver = root.AddComponent<AnimDriver>();
        }
        AnimDriver.Anim anim = new AnimDriver.Anim
        {
            owner = owner, hasOwner = owner is object, apply = apply, time = time, delay = delay,
            unscaled = unscaled, callBack = callBack, parameter = parameter ?? new object[0]
        };
        if (delay <= 0)
        {
            apply(0);
        }
        driver.anims.Add(anim);
    }
}

public class AnimDriver : MonoBehaviour
{
    public class Anim
    {
        public UnityEngine.Object owner;
        public bool hasOwner, unscaled;
        public Action<float> apply;
        public float time, delay, elapsed;
        public AnimCallBack callBack;
        public object[] parameter;
    }

    public readonly List<Anim> anims = new List<Anim>();

    void Update()
    {
        foreach (Anim a in anims.ToArray())
        {
            if (a.hasOwner && a.owner == null)
            {
                anims.Remove(a);
                continue;
            }
            float dt = a.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            if (a.delay > 0)
            {
                a.delay -= dt;
                continue;
            }
            a.elapsed += dt;
            float t = a.time <= 0 ? 1 : Mathf.Clamp01(a.elapsed / a.time);
            a.apply(t);
            if (t >= 1)
            {
                anims.Remove(a);
                a.callBack?.Invoke(a.parameter);
            }
        }
    }
}
