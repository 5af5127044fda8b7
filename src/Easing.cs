/*
 * Maps a progress value k, normally from 0 to 1, to an eased progress value, with each curve
 * family as a nested class of static In, Out and InOut methods. In curves start slowly. Each Out
 * equals 1 - In(1 - k). InOut runs an In-like shape over the first half of k and an Out shape over
 * the second, each squeezed into half the output range. Inputs are never clamped.
 */
using UnityEngine;

public class Easing {
    public static float Linear (float k) { return k; }

    public class Quadratic {
        public static float In (float k) { return k * k; }
        public static float Out (float k) { return k * (2.0f - k); }
        /// <summary>
        /// Doubling k picks the half. For k = 0.75, k becomes 1.5, so the second branch runs; --k
        /// makes it 0.5, and -0.5 * (0.5 * -1.5 - 1) = 0.875, which equals 0.5 + 0.5 * Out(0.5).
        /// </summary>
        public static float InOut (float k) { if ((k *= 2.0f) < 1.0f) return 0.5f * k * k; return (-0.5f) * (--k * (k - 2.0f) - 1.0f); }
    }

    public class Cubic {
        public static float In (float k) { return k * k * k; }
        public static float Out (float k) { return 1.0f + (--k) * k * k; }
        public static float InOut (float k) { if ((k *= 2.0f) < 1.0f) return 0.5f * k * k * k; return 0.5f * ((k -= 2.0f) * k * k + 2.0f); }
    }

    public class Quartic {
        public static float In (float k) { return k * k * k * k; }
        public static float Out (float k) { return 1.0f - (--k) * k * k * k; }
        public static float InOut (float k) { if ((k *= 2.0f) < 1.0f) return 0.5f * k * k * k * k; return (-0.5f) * ((k -= 2.0f) * k * k * k - 2.0f); }
    }

    public class Quintic {
        public static float In (float k) { return k * k * k * k * k; }
        public static float Out (float k) { return 1.0f + (--k) * k * k * k * k; }
        public static float InOut (float k) { if ((k *= 2.0f) < 1.0f) return 0.5f * k * k * k * k * k; return 0.5f * ((k -= 2.0f) * k * k * k * k + 2.0f); }
    }

    public class Sinusoidal {
        public static float In (float k) { return 1.0f - Mathf.Cos(k * Mathf.PI / 2.0f); }
        public static float Out (float k) { return Mathf.Sin(k * Mathf.PI / 2.0f); }
        public static float InOut (float k) { return 0.5f * (1.0f - Mathf.Cos(Mathf.PI * k)); }
    }

    public class Exponential {
        /// <summary>
        /// k = 0 is special-cased because 1024^(0 - 1) is about 0.00098, not 0; Out mirrors this at
        /// k = 1.
        /// </summary>
        public static float In (float k) { return k == 0.0f ? 0.0f : Mathf.Pow(1024.0f, k - 1.0f); }
        public static float Out (float k) { return k == 1.0f ? 1.0f : 1.0f - Mathf.Pow(2.0f, -10.0f * k); }
        public static float InOut (float k) { if (k == 0.0f) return 0.0f; if (k == 1.0f) return 1.0f; if ((k *= 2.0f) < 1.0f) return 0.5f * Mathf.Pow(1024.0f, k - 1.0f); return 0.5f * (-Mathf.Pow(2.0f, -10.0f * --k) + 2.0f); }
    }

    public class Circular {
        /// <summary>
        /// If k * k exceeds 1, Mathf.Sqrt gets a negative argument and returns NaN.
        /// </summary>
        public static float In (float k) { return 1.0f - Mathf.Sqrt(1.0f - k * k); }
        public static float Out (float k) { return Mathf.Sqrt(1.0f - (--k) * k); }
        public static float InOut (float k) { if ((k *= 2.0f) < 1) return -0.5f * (Mathf.Sqrt(1.0f - k * k) - 1.0f); return 0.5f * (Mathf.Sqrt(1.0f - (k -= 2.0f) * k) + 1.0f); }
    }

    public class Elastic {
        /// <summary>
        /// Both endpoints are returned exactly; without the k == 0 test, the formula would give
        /// about -0.00098 there.
        /// </summary>
        public static float In (float k) { if (k == 0.0f) return 0.0f; if (k == 1.0f) return 1.0f; return -Mathf.Pow(2.0f, 10.0f * (k -= 1.0f)) * Mathf.Sin((k - 0.1f) * (2.0f * Mathf.PI) / 0.4f); }
        public static float Out (float k) { if (k == 0.0f) return 0.0f; if (k == 1.0f) return 1.0f; return Mathf.Pow(2.0f, -10.0f * k) * Mathf.Sin((k - 0.1f) * (2.0f * Mathf.PI) / 0.4f) + 1.0f; }
        public static float InOut (float k) { if ((k *= 2) < 1) return -0.5f * Mathf.Pow(2.0f, 10.0f * (k -= 1.0f)) * Mathf.Sin((k - 0.1f) * (2.0f * Mathf.PI) / 0.4f); return Mathf.Pow(2.0f, -10.0f * (k -= 1.0f)) * Mathf.Sin((k - 0.1f) * (2.0f * Mathf.PI) / 0.4f) * 0.5f + 1.0f; }
    }

    public class Back {
        static float s = 1.70158f;
        static float s2 = 2.5949094f;
        
        /// <summary>
        /// The curve dips below zero before it rises: In(0.5) = 0.25 * (2.70158 * 0.5 - 1.70158),
        /// which is about -0.088.
        /// </summary>
        public static float In (float k) { return k * k * ((s + 1) * k - s); }
        public static float Out (float k) { return --k * k * ((s + 1) * k + s) + 1; }
        public static float InOut (float k) { if ((k *= 2) < 1) return 0.5f * (k * k * ((s2 + 1) * k - s2)); return 0.5f * ((k -= 2) * k * ((s2 + 1) * k + s2) + 2); }
    }

    public class Bounce {
        public static float In (float k) { return 1.0f - Out(1.0f - k); }
        /// <summary>
        /// Four parabolic arcs split at 1/2.75, 2/2.75 and 2.5/2.75, and each branch shifts k to
        /// its arc's vertex. For k = 0.5 the second branch runs: 0.5 - 1.5/2.75 is about -0.0455;
        /// squared and times 7.5625 that is 0.015625, and adding 0.75 gives 0.765625.
        /// </summary>
        public static float Out (float k) {
            if (k < (1.0f / 2.75f)) {
                return 7.5625f * k * k;
            } else if (k < (2.0f / 2.75f)) {
                return 7.5625f * (k -= (1.5f / 2.75f)) * k + 0.75f;
            } else if (k < (2.5f / 2.75f)) {
                return 7.5625f * (k -= (2.25f / 2.75f)) * k + 0.9375f;
            } else {
                return 7.5625f * (k -= (2.625f / 2.75f)) * k + 0.984375f;
            }
        }
        /// <summary>
        /// In(k * 2) and Out(k * 2 - 1) each cover 0..1 over their half, then are halved, with the
        /// second raised by 0.5, so InOut(0.5) = 0.5.
        /// </summary>
        public static float InOut (float k) { if (k < 0.5f) return In(k * 2.0f) * 0.5f; return Out(k * 2.0f - 1.0f) * 0.5f + 0.5f; }
    }    
}
