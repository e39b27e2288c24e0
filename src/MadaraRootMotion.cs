/*
 * Holds fixed motion data as flat arrays of floats keyed by short string names, next to a constant
 * rate of 30 per second. The class only exposes the values as static members for other code to
 * look them up.
 */
using System.Collections.Generic;
using RoR2;
using UnityEngine;

namespace MadaraMod.Survivors.Madara
{
    public static class MadaraRootMotion
    {
        /// <summary>
        /// Being a public const, its value is copied into any assembly that reads it when that
        /// assembly is compiled, so a change here needs those readers rebuilt too.
        /// </summary>
        public const float framesPerSecond = 30f;

        /// <summary>
        /// Only the field is readonly: any caller can still add or remove keys or overwrite array
        /// values in place. Reading a missing key through the indexer throws KeyNotFoundException,
        /// while TryGetValue returns false instead.
        /// </summary>
        public static readonly Dictionary<string, float[]> paths = new Dictionary<string, float[]> {
{"awa0_2",new float[] { -0f, -0f, 0f, -0f, -0f, 0f, -0f, -0f, 0f, -0f, -0f, 0f, -0f, -0f, 0f, -0f, -0f, 0f, -0f, -0f, 0f, -0f, -0f, 0f, -0f, -0f, 0f, -0f, -0f, 0f, -0f, -0f, 0f, -0f, -0f, 0f, -0f, -0f, 0f, -0f, -0f, 0f, -0f, -0f, 0f, -0f, -0f, 0f, -0f, -0f, 0f, -0f, -0f, 0f, -0f, -0f, 0f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f, -0f, -0f, -3.983f } },
{"awatk03",new float[] { -0f, -0f, 0f, -0f, -0f, 0f, -0f, -0f, 0f, -0f, -0f, 0f, -0.104f, -0f, 0.416f, -0.352f, -0f, 1.408f, -0.648f, -0f, 2.592f, -0.896f, -0f, 3.584f, -1f, -0f, 4f, -1f, -0f, 4f, -1f, -0f, 4f, -1f, -0f, 4f, -1f, -0f, 4f, -1f, -0f, 4f, -1f, -0f, 4f, -1f, -0f, 4f, -1f, -0f, 4f, -1f, -0f, 4f, -1.2f, -0f, 4.1f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f, -1.4f, -0f, 4.2f } },
        };
    }
}
