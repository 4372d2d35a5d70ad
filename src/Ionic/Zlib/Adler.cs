using System.Runtime.CompilerServices;

namespace Ionic.Zlib
{
    /// <summary>
    /// Computes an Adler-32 checksum.
    /// </summary>
    ///
    /// <exclude/>

    internal sealed class Adler
    {
        // largest prime smaller than 65536
        private static readonly int BASE = 65521;
        // largest n such that 255n(n+1)/2 + (n+1)(BASE-1) <= 2^32-1
        private static readonly int NMAX = 5552;

        /// <summary>
        /// Folds len bytes of buf, starting at index, into the running checksum adler and returns
        /// the new value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint Adler32(uint adler, byte[] buf, int index, int len)
        {
            if (buf == null)
                return 1;

            uint s1 = adler & 0xffff;
            uint s2 = (adler >> 16) & 0xffff;
            while (len > 0)
            {
                int k = len < NMAX ? len : NMAX;
                len -= k;
                while (k-- > 0)
                {
                    s1 += buf[index++];
                    s2 += s1;
                }
                s1 %= (uint)BASE;
                s2 %= (uint)BASE;
            }
            return (s2 << 16) | s1;
        }
        /// <summary>
        /// Initialize a Adler32 instance
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Adler()
        {
        }
    }
}
