// Stand-in for LeanTween, an outside tween asset: a scale tween ends on the next frame, where the end
// scale is set and the completion action runs.
using System;
using UnityEngine;

public enum LeanTweenType { easeInBack }

public class LTDescr
{
    internal Action onComplete;
    public LTDescr setUseEstimatedTime(bool useEstimatedTime) => this;
    public LTDescr setEase(LeanTweenType easeType) => this;

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }
}

public static class LeanTween
{
    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        var tween = new LTDescr();
        Engine.Later(1, () =>
        {
            gameObject.transform.localScale = to;
            tween.onComplete?.Invoke();
        });
        return tween;
    }
}
