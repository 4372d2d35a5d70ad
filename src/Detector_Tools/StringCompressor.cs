using System.IO;
using System.IO.Compression;
using System.Text;

namespace StringCompressor
{
	/// <summary>
	/// Compresses strings into GZip data.
	/// </summary>
	internal class StringCompressor
	{
		/// <summary>
		/// Compresses the UTF-8 bytes of the text.
		/// </summary>
		internal static byte[] Compress(string text)
		{
			byte[] buffer = Encoding.UTF8.GetBytes(text);
			MemoryStream memStream = new MemoryStream();
			using (GZipStream zip = new GZipStream(memStream, CompressionMode.Compress, true))
			{
				zip.Write(buffer, 0, buffer.Length);
			}
			return memStream.ToArray();
		}
	}
}
