/*
 * Hashes a string to 32 bits by XOR-ing each character into the running value, then multiplying;
 * null returns zero.
 */
using UnityEngine;

internal sealed class StringHash
{
    internal static uint ComputeStringHash(string s)
    {
        uint h = default;
        if (s != null)
        {
            // An empty string skips the loop and returns this starting value.
            h = 2166136261;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                // The uint product wraps on overflow unless the build enables checked arithmetic.
                h = (c ^ h) * 16777619;
            }
        }
        return h;
    }
}
