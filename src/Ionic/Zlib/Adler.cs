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
        private static readonly int BASE;
        private static readonly int NMAX;

        /// <summary>
        /// Folds len bytes of buf, starting at index, into the running checksum adler and returns
        /// the new value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint Adler32(uint adler, byte[] buf, int index, int len)
        {
            return 0;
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
