using System;
using System.Security.Cryptography;

namespace Belvinix
{
    static class RNG
    {
        /// <summary>
        /// Random number generator that guarantees that the number will not be biased.
        /// Return is below the largest multiple of max that fits in a byte.
        /// </summary>
        public static byte Run(byte max)
        {
            // A single-byte buffer is reused for every draw until a fair value comes up.
            byte[] x = new byte[1];
            do
            {
                rngCsp.GetBytes(x);
            } while (!IsFair(x[0], max));
            return x[0];
        }

        private static bool IsFair(byte num, byte max)
        {
            // Largest count of whole copies of max that fit in 0..255; e.g. max 10 gives 25, so
            // only 0..249 are kept. Max 0 throws on division.
            int fair = byte.MaxValue / max;
            return num < (max * fair);
        }
        private static RNGCryptoServiceProvider rngCsp = new RNGCryptoServiceProvider();
        public static Random rng = new Random();
    }
}
