// Stand-in for the Mathfx easing helper (wiki/iTween style): f(start, end, value) goes from start (value 0) to end (value 1).
using System;

public static class Mathfx
{
    const float Back = 1.70158f;

    /// <summary>
    /// Every function below clamps value to 0..1 here, so values outside act as 0 or 1; iTween's
    /// easing functions use value unclamped.
    /// </summary>
    static float Clamp01(float v) { return v < 0f ? 0f : v > 1f ? 1f : v; }

    public static float Lerp(float start, float end, float value) { value = Clamp01(value); return start + (end - start) * value; }
    public static float linear(float start, float end, float value) { value = Clamp01(value); return start + (end - start) * value; }

    public static float easeInQuad(float start, float end, float value) { value = Clamp01(value); return (end - start) * value * value + start; }
    public static float easeOutQuad(float start, float end, float value) { value = Clamp01(value); return -(end - start) * value * (value - 2f) + start; }
    public static float easeInOutQuad(float start, float end, float value)
    {
        value = Clamp01(value) * 2f;
        float d = end - start;
        if (value < 1f) return d * 0.5f * value * value + start;
        value -= 1f;
        return -d * 0.5f * (value * (value - 2f) - 1f) + start;
    }

    public static float easeInCubic(float start, float end, float value) { value = Clamp01(value); return (end - start) * value * value * value + start; }
    public static float easeOutCubic(float start, float end, float value) { value = Clamp01(value) - 1f; return (end - start) * (value * value * value + 1f) + start; }

    public static float easeInQuart(float start, float end, float value) { value = Clamp01(value); return (end - start) * value * value * value * value + start; }
    public static float easeOutQuart(float start, float end, float value) { value = Clamp01(value) - 1f; return -(end - start) * (value * value * value * value - 1f) + start; }

    public static float easeInExpo(float start, float end, float value)
    {
        value = Clamp01(value);
        // At 0 and 1 this returns start and end exactly, while iTween's formula alone gives start
        // plus 1/1024 of the distance at 0.
        if (value <= 0f) return start;
        if (value >= 1f) return end;
        return (end - start) * MathF.Pow(2f, 10f * (value - 1f)) + start;
    }
    public static float easeInOutExpo(float start, float end, float value)
    {
        value = Clamp01(value);
        if (value <= 0f) return start;
        if (value >= 1f) return end;
        float d = end - start;
        value *= 2f;
        if (value < 1f) return d * 0.5f * MathF.Pow(2f, 10f * (value - 1f)) + start;
        value -= 1f;
        return d * 0.5f * (2f - MathF.Pow(2f, -10f * value)) + start;
    }

    public static float easeInCirc(float start, float end, float value) { value = Clamp01(value); return -(end - start) * (MathF.Sqrt(1f - value * value) - 1f) + start; }
    public static float easeOutSine(float start, float end, float value) { value = Clamp01(value); return (end - start) * MathF.Sin(value * MathF.PI * 0.5f) + start; }

    public static float easeInBack(float start, float end, float value)
    {
        value = Clamp01(value);
        return (end - start) * value * value * ((Back + 1f) * value - Back) + start;
    }
    public static float easeOutBack(float start, float end, float value)
    {
        value = Clamp01(value) - 1f;
        return (end - start) * (value * value * ((Back + 1f) * value + Back) + 1f) + start;
    }
}
