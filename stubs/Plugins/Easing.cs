// Stand-in for the 2D UI kit's easing functions, as the scripts use them: a namespace (`using Easing;`) with one
// class per curve. Each maps the elapsed fraction t (0..1) to the tween's progress.
using System;

namespace Easing
{
    public static class Linear
    {
        public static float easeIn(float t) { return t; }
    }

    public static class Circular
    {
        public static float easeIn(float t) { return 1f - (float)Math.Sqrt(1f - t * t); }
        public static float easeOut(float t) { return (float)Math.Sqrt(1f - (t - 1f) * (t - 1f)); }
    }

    public static class Sinusoidal
    {
        public static float easeOut(float t) { return (float)Math.Sin(t * Math.PI * 0.5); }
    }

    public static class Bounce
    {
        public static float easeOut(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }

    public static class Elastic
    {
        // Winds up with growing swings, period 0.3.
        public static float easeIn(float t)
        {
            if (t <= 0f || t >= 1f) return t;
            t -= 1f;
            return -(float)(Math.Pow(2, 10 * t) * Math.Sin((t - 0.075) * 2 * Math.PI / 0.3));
        }
    }
}
