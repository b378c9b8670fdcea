// Stand-in for the Unity engine: Color, Color32 and Gradient (blend mode).
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Color : IEquatable<Color>
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1f; }

        public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
        public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
        public static Color yellow { get { return new Color(1f, 0.921568632f, 0.0156862754f, 1f); } }
        public static Color cyan { get { return new Color(0f, 1f, 1f, 1f); } }
        public static Color magenta { get { return new Color(1f, 0f, 1f, 1f); } }

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        public static bool operator ==(Color a, Color b)
        {
            float dr = a.r - b.r, dg = a.g - b.g, db = a.b - b.b, da = a.a - b.a;
            return dr * dr + dg * dg + db * db + da * da < 9.99999944E-11f;
        }
        public static bool operator !=(Color a, Color b) { return !(a == b); }

        public bool Equals(Color other) { return r.Equals(other.r) && g.Equals(other.g) && b.Equals(other.b) && a.Equals(other.a); }
        public override bool Equals(object obj) { return obj is Color && Equals((Color)obj); }
        public override int GetHashCode() { return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1); }
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    [Serializable]
    public struct Color32 : IEquatable<Color32>
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        static byte ToByte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255f); }

        public static implicit operator Color32(Color c) { return new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a)); }
        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }

        public bool Equals(Color32 other) { return r == other.r && g == other.g && b == other.b && a == other.a; }
        public override bool Equals(object obj) { return obj is Color32 && Equals((Color32)obj); }
        public override int GetHashCode() { return (r << 24) | (g << 16) | (b << 8) | a; }
        public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    /// <summary>
    /// Evaluate always blends linearly between the two keys around the time, and there is no mode
    /// property, unlike Unity's Gradient, whose Fixed mode steps from key to key without blending.
    /// </summary>
    [Serializable]
    public class Gradient
    {
        GradientColorKey[] colors = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        GradientAlphaKey[] alphas = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        // The getters hand out copies, as Unity's do.
        public GradientColorKey[] colorKeys
        {
            get { return (GradientColorKey[])colors.Clone(); }
            set
            {
                GradientColorKey[] keys = value != null ? (GradientColorKey[])value.Clone() : new GradientColorKey[0];
                Array.Sort(keys, (p, q) => p.time.CompareTo(q.time));
                colors = keys;
            }
        }

        public GradientAlphaKey[] alphaKeys
        {
            get { return (GradientAlphaKey[])alphas.Clone(); }
            set
            {
                GradientAlphaKey[] keys = value != null ? (GradientAlphaKey[])value.Clone() : new GradientAlphaKey[0];
                Array.Sort(keys, (p, q) => p.time.CompareTo(q.time));
                alphas = keys;
            }
        }

        public Color Evaluate(float time)
        {
            time = Mathf.Clamp01(time);
            Color c = Color.white;
            if (colors.Length > 0)
            {
                int i = 0;
                while (i < colors.Length && colors[i].time < time) i++;
                if (i == 0) c = colors[0].color;
                else if (i == colors.Length) c = colors[colors.Length - 1].color;
                else
                {
                    GradientColorKey k0 = colors[i - 1], k1 = colors[i];
                    float span = k1.time - k0.time;
                    c = span > 0f ? Color.Lerp(k0.color, k1.color, (time - k0.time) / span) : k1.color;
                }
            }
            float alpha = 1f;
            if (alphas.Length > 0)
            {
                int i = 0;
                while (i < alphas.Length && alphas[i].time < time) i++;
                if (i == 0) alpha = alphas[0].alpha;
                else if (i == alphas.Length) alpha = alphas[alphas.Length - 1].alpha;
                else
                {
                    GradientAlphaKey k0 = alphas[i - 1], k1 = alphas[i];
                    float span = k1.time - k0.time;
                    alpha = span > 0f ? Mathf.Lerp(k0.alpha, k1.alpha, (time - k0.time) / span) : k1.alpha;
                }
            }
            return new Color(c.r, c.g, c.b, alpha);
        }
    }
}
