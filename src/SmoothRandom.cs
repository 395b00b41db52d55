/*
 * Samples one shared FractalNoise, created on first use, at a position that grows with Time.time
 * times speed, so values change smoothly over time. GetVector3 uses a different second argument
 * for each component.
 */
using UnityEngine;

public class SmoothRandom
{
    static private FractalNoise s_Noise;

    public static Vector3 GetVector3(float speed)
    {
        float x = Time.time * 0.01f * speed;
        return new Vector3(SmoothRandom.Get().HybridMultifractal(x, 15.73f, 0.58f), SmoothRandom.Get().HybridMultifractal(x, 63.94f, 0.58f), SmoothRandom.Get().HybridMultifractal(x, 0.2f, 0.58f));
    }

    public static float Get(float speed)
    {
        float x = Time.time * 0.01f * speed;
        return SmoothRandom.Get().HybridMultifractal(x * 0.01f, 15.7f, 0.65f);
    }

    static FractalNoise Get()
    {
        if (SmoothRandom.s_Noise == null)
            SmoothRandom.s_Noise = new FractalNoise(1.27f, 2.04f, 8.36f);

        return SmoothRandom.s_Noise;
    }
}
