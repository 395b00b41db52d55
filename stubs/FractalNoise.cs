// Replacement for the engine's standard-asset fractal noise class: gradient noise summed over
// octaves as a hybrid multifractal, each octave weighted by the one before it.
using System;

public class FractalNoise
{
	readonly int[] m_Permutation = new int[512];
	readonly float[] m_Exponents;
	readonly float m_fLacunarity;
	readonly float m_fOctaves;

	/// <summary>h sets how fast higher octaves fade, lacunarity the frequency step, octaves their count (the fraction counts too).</summary>
	public FractalNoise(float h, float lacunarity, float octaves)
	{
		m_fLacunarity = lacunarity;
		m_fOctaves = octaves;
		m_Exponents = new float[(int)octaves + 1];
		float frequency = 1;
		for (int i = 0; i < m_Exponents.Length; i++)
		{
			m_Exponents[i] = (float)Math.Pow(frequency, -h);
			frequency *= lacunarity;
		}
		Random random = new Random(0);
		for (int i = 0; i < 256; i++) m_Permutation[i] = i;
		for (int i = 255; i > 0; i--)
		{
			int j = random.Next(i + 1);
			int t = m_Permutation[i]; m_Permutation[i] = m_Permutation[j]; m_Permutation[j] = t;
		}
		for (int i = 0; i < 256; i++) m_Permutation[256 + i] = m_Permutation[i];
	}

	public float HybridMultifractal(float x, float y, float offset)
	{
		float result = (Noise(x, y) + offset) * m_Exponents[0];
		float weight = result;
		x *= m_fLacunarity;
		y *= m_fLacunarity;
		int i;
		for (i = 1; i < (int)m_fOctaves; i++)
		{
			if (weight > 1) weight = 1;
			float signal = (Noise(x, y) + offset) * m_Exponents[i];
			result += weight * signal;
			weight *= signal;
			x *= m_fLacunarity;
			y *= m_fLacunarity;
		}
		float remainder = m_fOctaves - (int)m_fOctaves;
		if (remainder != 0) result += remainder * Noise(x, y) * m_Exponents[i];
		return result;
	}

	/// <summary>2D gradient noise in about -1..1, zero on whole coordinates.</summary>
	float Noise(float x, float y)
	{
		int xi = (int)Math.Floor(x), yi = (int)Math.Floor(y);
		float xf = x - xi, yf = y - yi;
		xi &= 255;
		yi &= 255;
		float u = Fade(xf), v = Fade(yf);
		float a = Lerp(u, Gradient(m_Permutation[m_Permutation[xi] + yi], xf, yf), Gradient(m_Permutation[m_Permutation[xi + 1] + yi], xf - 1, yf));
		float b = Lerp(u, Gradient(m_Permutation[m_Permutation[xi] + yi + 1], xf, yf - 1), Gradient(m_Permutation[m_Permutation[xi + 1] + yi + 1], xf - 1, yf - 1));
		return Lerp(v, a, b);
	}

	static float Fade(float t) { return t * t * t * (t * (t * 6 - 15) + 10); }
	static float Lerp(float t, float a, float b) { return a + t * (b - a); }

	static float Gradient(int hash, float x, float y)
	{
		switch (hash & 7)
		{
			case 0: return x + y;
			case 1: return -x + y;
			case 2: return x - y;
			case 3: return -x - y;
			case 4: return x;
			case 5: return -x;
			case 6: return y;
			default: return -y;
		}
	}
}
