namespace Detector_Tools
{
	/// <summary>
	/// Helpers for strings and the byte arrays they are read from.
	/// </summary>
	internal class CustomStrings
	{
		/// <summary>
		/// The length of the data in the array without the zero fill behind it, kept to whole
		/// UTF-16 characters, since the decrypted data is mostly Unicode text.
		/// </summary>
		internal static int GetArrayLengthWithNoEnd(byte[] data)
		{
			int nLength = data.Length;
			while (nLength > 0 && data[nLength - 1] == 0)
				nLength--;
			return nLength + nLength % 2;
		}
	}
}
