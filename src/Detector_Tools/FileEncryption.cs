/*
 * Encrypts and decrypts byte arrays, Unicode strings and files with Rijndael in the default
 * RijndaelManaged settings, using either a caller-supplied key and IV or a password. Password
 * overloads build one PasswordDeriveBytes over the class-wide Salt and take the key first and the
 * IV second, so encryption and decryption rebuild the same pair only if that order is kept.
 * DecryptFile uses its own local salt, so it does not read output of the Encrypt overloads here.
 * No method lets an exception escape: failures go through HandleException to ErrorLogger and the
 * method returns an empty, zero or placeholder result instead.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

namespace Detector_Tools
{
	/// <summary>
	/// Used for encryption of serial numbers and file contents.
	/// </summary>
	internal class FileEncryption
	{
        /// <summary>
        /// Passed to HandleException so logged errors name this class.
        /// </summary>
        private const string ModuleName = "FileEncryption";
        /// <summary>
        /// Shared salt for every password overload except DecryptFile; changing it makes all
        /// earlier ciphertext from these overloads undecryptable.
        /// </summary>
        private static byte[] Salt = Encoding.ASCII.GetBytes("SALT_PLACEHOLDER");

        /// <summary>
		/// Encrypts the bytes into an encrypted array of bytes. 
		/// </summary>
		/// <param name="clearData">The serial number clear text to be encrypted</param>
		/// <returns>Encrypted serial number</returns>
		internal byte[] Encrypt(byte[] clearData, byte[] Key, byte[] IV)
		{
			// Stays empty if anything below throws, so a failure reaches the caller as a
			// zero-length array.
			byte[] bytesOut = new byte[0];


			try
			{
				RijndaelManaged Sym = new System.Security.Cryptography.RijndaelManaged();

				MemoryStream memStream = new System.IO.MemoryStream();
				// Key and IV go straight to the encryptor, so they must be valid Rijndael sizes (a
				// 16, 24 or 32 byte key and a 16 byte IV with the default block), or
				// CreateEncryptor throws and the empty array is returned.
				CryptoStream Cypher = new System.Security.Cryptography.CryptoStream(memStream, Sym.CreateEncryptor(Key, IV), System.Security.Cryptography.CryptoStreamMode.Write);
				Cypher.Write(clearData, 0, clearData.Length);
					
					
				// Closing the CryptoStream flushes the final padded block into memStream; taking
				// the array before this would lose the last block.
				Cypher.Close();
					
				// Padding rounds up to whole 16 byte blocks, for example 20 clear bytes become 32
				// cipher bytes.
				bytesOut = memStream.ToArray();
				memStream.Close();
				memStream = null;

			}
			catch (Exception e)
			{
				FileEncryption.HandleException(ModuleName, e);
			}

			return bytesOut;
		}

        /// <summary>
		/// Encrypts the unicode text string into a base 64 encoded string. 
		/// </summary>
		/// <param name="clearText">The serial number clear text to be encrypted</param>
		/// <returns>Encrypted serial number</returns>
		internal string Encrypt(string clearText, string Password)
		{
			
			string sRet = "";
			
			try
			{
				// UTF-16 doubles the length: "ABC" becomes 6 bytes, which pad to one 16 byte block
				// and then 24 Base64 characters.
				byte[] clearBytes = Encoding.Unicode.GetBytes(clearText);
				PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, Salt);
				
				RijndaelManaged Sym = new System.Security.Cryptography.RijndaelManaged();

				MemoryStream memStream = new System.IO.MemoryStream();
				// Key bytes are drawn from the derivation before the IV bytes; every password
				// decrypt overload repeats this order.
				CryptoStream Cypher = new System.Security.Cryptography.CryptoStream(memStream, 
					Sym.CreateEncryptor(pdb.GetBytes(Sym.KeySize / 8), 
					pdb.GetBytes(Sym.BlockSize / 8)), 
					System.Security.Cryptography.CryptoStreamMode.Write);
				Cypher.Write(clearBytes, 0, clearBytes.Length);
					
				Cypher.Close();
					
				byte[] cypherBytes = memStream.ToArray();
				memStream.Close();
				memStream = null;

				// Base64 lets the ciphertext be kept as text; Decrypt(string, string) reverses it
				// with FromBase64String.
				sRet = Convert.ToBase64String(cypherBytes, 0, cypherBytes.Length);
			}
			catch (Exception e)
			{
				FileEncryption.HandleException(ModuleName, e);
			}

			return sRet;
		}


		/// <summary>
		/// Encrypts the array of bytes into a memory array. 
		/// </summary>
		internal byte[] Encrypt(byte[] clearData, string Password)
		{
			byte[] bytesOut = new byte[0];


			try
			{
				PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, Salt);

				RijndaelManaged Sym = new System.Security.Cryptography.RijndaelManaged();

				MemoryStream memStream = new System.IO.MemoryStream();
				CryptoStream Cypher = new System.Security.Cryptography.CryptoStream(memStream, 
					Sym.CreateEncryptor(pdb.GetBytes(Sym.KeySize / 8), 
					pdb.GetBytes(Sym.BlockSize / 8)), 
					System.Security.Cryptography.CryptoStreamMode.Write);
				Cypher.Write(clearData, 0, clearData.Length);
					
					
				Cypher.Close();
					
				bytesOut = memStream.ToArray();
				memStream.Close();
				memStream = null;

			}
			catch (Exception e)
			{
				FileEncryption.HandleException(ModuleName, e);
			}

			return bytesOut;
		}


		/// <summary>
		/// Encrypts the contents of a file.
		/// </summary>
		internal void Encrypt(string fileIn, string fileOut, string Password)
		{
			try
			{
				byte[] Data = null;

				
				// A missing input file returns silently and fileOut is not created.
				if(System.IO.File.Exists(fileIn))
				{
					FileStream sourceFileStream = new FileStream(fileIn, FileMode.Open);
					Data = new byte[sourceFileStream.Length];
					sourceFileStream.Read(Data,0,Data.Length);
					sourceFileStream.Close();
				}
				else
				{
					return;
				}

				PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, Salt);
				RijndaelManaged Sym = new System.Security.Cryptography.RijndaelManaged();

				// FileMode.Create replaces any existing fileOut.
				FileStream streamOut = new FileStream(fileOut, FileMode.Create);
	
				CryptoStream Cypher = new System.Security.Cryptography.CryptoStream(streamOut, 
					                             Sym.CreateEncryptor(pdb.GetBytes(Sym.KeySize / 8), 
					                                               pdb.GetBytes(Sym.BlockSize / 8)), 
					                                               System.Security.Cryptography.CryptoStreamMode.Write);
				Cypher.Write(Data, 0, Data.Length);
				Cypher.Close();
				streamOut.Close();
			

			}
			catch (Exception e)
			{
                FileEncryption.HandleException(ModuleName, e);
			}

		
		}

        /// <summary>
		/// Encrypts the contents of a file.
		/// </summary>
		internal void Encrypt(byte[] Data, string fileOut, string Password)
		{
			// Same as the file-to-file overload, except the clear bytes come from the caller, so
			// there is no existence check.
			try
			{

				
				PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, Salt);
				RijndaelManaged Sym = new System.Security.Cryptography.RijndaelManaged();

				FileStream streamOut = new FileStream(fileOut, FileMode.Create);
	
				CryptoStream Cypher = new System.Security.Cryptography.CryptoStream(streamOut, 
					                             Sym.CreateEncryptor(pdb.GetBytes(Sym.KeySize / 8), 
					                                               pdb.GetBytes(Sym.BlockSize / 8)), 
					                                               System.Security.Cryptography.CryptoStreamMode.Write);
				Cypher.Write(Data, 0, Data.Length);
				Cypher.Close();
				streamOut.Close();
			

			}
			catch (Exception e)
			{
				FileEncryption.HandleException(ModuleName, e);
			}

		
		}

		/// <summary>
		/// Method to derypt serial number into a human readable form. 
		/// </summary>
		/// <param name="cipherData">The cipher data to decrypt</param>
		/// <returns>Decrypted serial number</returns>
		internal byte[] Decrypt(byte[] cipherData, byte[] Key, byte[] IV)
		{
			byte[] bytesCl = new byte[0];

			
			try
			{
					
				RijndaelManaged Sym = new System.Security.Cryptography.RijndaelManaged();
					
				MemoryStream memStream = new System.IO.MemoryStream(cipherData);

				CryptoStream Decypher = new System.Security.Cryptography.CryptoStream(memStream, 
					                             Sym.CreateDecryptor(Key, 
					                                               IV), System.Security.Cryptography.CryptoStreamMode.Read);
					
				byte[] tempBuff = new byte[cipherData.Length];
				// The buffer is as long as the ciphertext, which is never shorter than the
				// plaintext, and any bytes not filled by the read stay zero.
				Decypher.Read(tempBuff, 0, cipherData.Length);
				// The kept length comes from CustomStrings.GetArrayLengthWithNoEnd applied to the
				// zero-filled buffer, and it is computed again for the copy.
				bytesCl = new byte[CustomStrings.GetArrayLengthWithNoEnd(tempBuff)];
				Array.Copy(tempBuff, bytesCl, CustomStrings.GetArrayLengthWithNoEnd(tempBuff));
				
				Decypher.Close();
				memStream.Close();


			}

			catch (Exception e)
			{
				FileEncryption.HandleException(ModuleName, e);
			}

			return bytesCl;
						
		}

        /// <summary>
		/// Method to derypt serial number into a human readable form. 
		/// </summary>
		/// <param name="cipherText">The cipher string to decrypt</param>
		/// <returns>Decrypted serial number</returns>
		internal string Decrypt(string cipherText, string Password)
		{
            string strRet = "";
			
			try
			{
				// Text that is not valid Base64 throws here, which is logged and yields an empty
				// string.
				byte[] cipherBytes = Convert.FromBase64String(cipherText);
				PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, Salt);

				RijndaelManaged Sym = new System.Security.Cryptography.RijndaelManaged();
					
				MemoryStream memStream = new System.IO.MemoryStream(cipherBytes);

				CryptoStream Decypher = new System.Security.Cryptography.CryptoStream(memStream, 
					Sym.CreateDecryptor(pdb.GetBytes(Sym.KeySize / 8),
					pdb.GetBytes(Sym.BlockSize / 8)), System.Security.Cryptography.CryptoStreamMode.Read);
					
				byte[] clearBytes = new byte[cipherBytes.Length];
				Decypher.Read(clearBytes, 0, cipherBytes.Length);
				byte[] tempBytes = new byte[CustomStrings.GetArrayLengthWithNoEnd(clearBytes)];
				Array.Copy(clearBytes, tempBytes, CustomStrings.GetArrayLengthWithNoEnd(clearBytes));
				
				Decypher.Close();
				memStream.Close();

				// Decoded as UTF-16 to match Encrypt(string, string).
				strRet = Encoding.Unicode.GetString(tempBytes);

			}

			catch (Exception e)
			{
				FileEncryption.HandleException(ModuleName, e);
			}

			return strRet;
						
		}


		/// <summary>
		/// Method to derypt serial number into a human readable form. 
		/// </summary>
		/// <param name="cipherData">The cipher data to decrypt</param>
		/// <returns>Decrypted serial number</returns>
		internal byte[] Decrypt(byte[] cipherData, string Password)
		{
			byte[] bytesCl = new byte[0];
			
			try
			{
				PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, Salt);

				RijndaelManaged Sym = new System.Security.Cryptography.RijndaelManaged();
					
				MemoryStream memStream = new System.IO.MemoryStream(cipherData);

				CryptoStream Decypher = new System.Security.Cryptography.CryptoStream(memStream, 
					Sym.CreateDecryptor(pdb.GetBytes(Sym.KeySize / 8),
					pdb.GetBytes(Sym.BlockSize / 8)), System.Security.Cryptography.CryptoStreamMode.Read);
					
				byte[] tempBuff = new byte[cipherData.Length];
				Decypher.Read(tempBuff, 0, cipherData.Length);
				bytesCl = new byte[CustomStrings.GetArrayLengthWithNoEnd(tempBuff)];
				Array.Copy(tempBuff, bytesCl, CustomStrings.GetArrayLengthWithNoEnd(tempBuff));
				
				Decypher.Close();
				memStream.Close();


			}

			catch (Exception e)
			{
				FileEncryption.HandleException(ModuleName, e);
			}

			return bytesCl;
						
		}

        /// <summary>
		/// Method to decrypt the contents of a file.
		/// </summary>
		internal void Decrypt(string fileIn, string fileOut, string Password)
		{
			try
			{
				byte[] cipherBytes = null;
				if(File.Exists(fileIn))
				{
					FileStream sourceFileStream = new FileStream(fileIn, FileMode.Open);
					cipherBytes = new byte[sourceFileStream.Length];
					sourceFileStream.Read(cipherBytes,0,cipherBytes.Length);
					sourceFileStream.Close();
				}
				else
				{
					return;
				}

				PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, Salt);
				RijndaelManaged Sym = new System.Security.Cryptography.RijndaelManaged();

				MemoryStream memStream = new System.IO.MemoryStream(cipherBytes);


				CryptoStream Decypher = new System.Security.Cryptography.CryptoStream(memStream, 
					Sym.CreateDecryptor(pdb.GetBytes(Sym.KeySize / 8),
					pdb.GetBytes(Sym.BlockSize / 8)), System.Security.Cryptography.CryptoStreamMode.Read);


				byte[] clearBytes = new byte[cipherBytes.Length];

                // Adds a fixed 20 ms pause to every call before the in-memory read.
                System.Threading.Thread.Sleep(20);
                Decypher.Read(clearBytes, 0, cipherBytes.Length);
               

				byte[] tempBytes = new byte[CustomStrings.GetArrayLengthWithNoEnd(clearBytes)];
				Array.Copy(clearBytes, tempBytes, CustomStrings.GetArrayLengthWithNoEnd(clearBytes));
				
				Decypher.Close();
				memStream.Close();

				// StreamWriter writes UTF-8 by default and replaces fileOut, so the file holds the
				// UTF-16 plaintext re-encoded as text rather than the decrypted bytes themselves.
				StreamWriter writer = new StreamWriter(fileOut);
				writer.Write(Encoding.Unicode.GetString(tempBytes));
				writer.Close();
			}
			catch (Exception e)
			{
                FileEncryption.HandleException(ModuleName, e);
			}
		}

        /// <summary>
		/// Method to decrypt the contents of a file.
		/// </summary>
		internal int Decrypt(string fileIn, ref byte[] bytesOut, int maxBytes, string Password)
        {
            // Result: -1 when fileIn is missing, 0 after any exception, and otherwise the full
            // plaintext length, even when it exceeds maxBytes.
            int nRetVal = 0;
            try
            {
                byte[] cipherBytes = null;
                if (File.Exists(fileIn))
                {
                    FileStream sourceFileStream = new FileStream(fileIn, FileMode.Open);
                    cipherBytes = new byte[sourceFileStream.Length];
                    sourceFileStream.Read(cipherBytes, 0, cipherBytes.Length);
                    sourceFileStream.Close();
                }
                else
                {
                    return -1;
                }

                PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, Salt);
                RijndaelManaged Sym = new System.Security.Cryptography.RijndaelManaged();

                MemoryStream memStream = new System.IO.MemoryStream(cipherBytes);


                CryptoStream Decypher = new System.Security.Cryptography.CryptoStream(memStream, Sym.CreateDecryptor(pdb.GetBytes(Sym.KeySize / 8), pdb.GetBytes(Sym.BlockSize / 8)), System.Security.Cryptography.CryptoStreamMode.Read);


                byte[] tempBytes;

                byte[] tempBuff;
                int nRead;
                MemoryStream tempStream = new MemoryStream();

                // Reads in 10,000,000 byte chunks until Read returns 0, so plaintext of any length
                // is gathered without relying on one Read; a fresh chunk buffer is allocated on
                // each pass.
                do
                {
                    tempBuff = new byte[10000000];
                    nRead = Decypher.Read(tempBuff, 0, tempBuff.Length);
                    if (nRead != 0)
                    {
                        tempStream.Write(tempBuff, 0, nRead);
                    }
                }
                while (nRead > 0);

                tempBytes = tempStream.ToArray();
                tempStream.Close();


                nRetVal = tempBytes.Length;
                // Example: with maxBytes 1000 and 1500 plaintext bytes, 1500 is returned and
                // bytesOut keeps its old contents, so callers compare the result with maxBytes.
                if (tempBytes.Length > maxBytes)
                {
                    return nRetVal;
                }

                // Array.Copy needs a non-null bytesOut at least tempBytes.Length long or it throws
                // and 0 is returned; the next line then swaps in the exact-length array.
                Array.Copy(tempBytes, bytesOut, tempBytes.Length);
                bytesOut = tempBytes;

                Decypher.Close();
                memStream.Close();



            }
            catch (Exception e)
            {
                // Zero is indistinguishable from an empty plaintext, so callers cannot tell those
                // two apart.
                nRetVal = 0;
                FileEncryption.HandleException(ModuleName, e);
            }

            return nRetVal;

        }

		/// <summary>
		/// Method to decrypt the contents of a file.
		/// </summary>
		internal byte[] Decrypt(string fileIn, string Password, bool NotUsed)
		{
			
			// The bool parameter is never read; it only gives this overload a signature distinct
			// from Decrypt(string, string).
			try
			{
				byte[] cipherBytes = null;
				if(File.Exists(fileIn))
				{
					FileStream sourceFileStream = new FileStream(fileIn, FileMode.Open);
					cipherBytes = new byte[sourceFileStream.Length];
					sourceFileStream.Read(cipherBytes,0,cipherBytes.Length);
					sourceFileStream.Close();
				}
				else
				{
					// A missing file returns a compressed empty string and the catch returns a
					// compressed "0", instead of decrypted bytes.
					return StringCompressor.StringCompressor.Compress("");
				}

				PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, Salt);
				RijndaelManaged Sym = new System.Security.Cryptography.RijndaelManaged();

				MemoryStream memStream = new System.IO.MemoryStream(cipherBytes);


				CryptoStream Decypher = new System.Security.Cryptography.CryptoStream(memStream, 
					Sym.CreateDecryptor(pdb.GetBytes(Sym.KeySize / 8),
					pdb.GetBytes(Sym.BlockSize / 8)), System.Security.Cryptography.CryptoStreamMode.Read);


				byte[] clearBytes = new byte[cipherBytes.Length];

                System.Threading.Thread.Sleep(20);
                Decypher.Read(clearBytes, 0, cipherBytes.Length);
				

				byte[] tempBytes = new byte[CustomStrings.GetArrayLengthWithNoEnd(clearBytes)];
				Array.Copy(clearBytes, tempBytes, CustomStrings.GetArrayLengthWithNoEnd(clearBytes));
				
				Decypher.Close();
				memStream.Close();

				return tempBytes;
			}
			catch (Exception e)
			{
                FileEncryption.HandleException(ModuleName, e);
				return StringCompressor.StringCompressor.Compress("0");
			}
		}

		/// <summary>
		/// Compares lengths first, then each byte, returning false at the first difference; two
		/// empty arrays compare equal.
		/// </summary>
		private static bool CheckByteArrays(byte[] b1, byte[] b2)
	
			{
				if (b1.Length != b2.Length) return false;
		
				for (int i=0; i<b1.Length; i++)
				{
					if (b1[i] != b2[i]) return false;
				}
		
				return true;
			} // end of CheckByteArrays


			/// <summary>
			/// Decrypts the contents of a file into a buffer.
			/// </summary>
			internal int DecryptFile(
							string file,
							ref byte[] buff,
							string Password)
			{
				// Declared outside the try so the catch can close the file on failure.
				System.IO.FileStream fs = null;
				try
				{
					// This local salt shadows the class Salt, so only data encrypted with this
					// salt and the same password decrypts correctly here.
					byte[] Salt = new System.Text.ASCIIEncoding().GetBytes("FILE_SALT_PLACEHOLDER");

					fs = new System.IO.FileStream(file, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    
					if (fs == null)
						throw new Exception("File.Decrypt: Unable to open " + file);
					// Rijndael.Create gives a default 256-bit key and 128-bit block, which produce
					// the 32 and 16 byte lengths below.
					System.Security.Cryptography.Rijndael Csp = System.Security.Cryptography.Rijndael.Create();

					byte[] buf = new byte[fs.Length];
					long size = fs.Length; // bytes to decrypt
					int n = 0;   // number of bytes decrypted

					// Decrypt from file.

					PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, Salt);
					byte[] key = pdb.GetBytes(Csp.KeySize/8);  // 32 bytes for the key
					byte[] IV = pdb.GetBytes(Csp.BlockSize/8); // 16 bytes for the IV


					// Decrypts straight from the file stream, without an in-memory copy of the
					// ciphertext.
					System.Security.Cryptography.CryptoStream cStr = 
						new System.Security.Cryptography.CryptoStream(fs,
						Csp.CreateDecryptor(key, IV),
						System.Security.Cryptography.CryptoStreamMode.Read);
					// n counts the plaintext bytes returned after padding is removed, so a 32 byte
					// file that encrypted 20 bytes yields at most 20.
					n = cStr.Read(buf, 0, (int)size);
					fs.Close();
					Csp.Clear();

					// buff is replaced only here, with exactly n bytes; on failure it keeps its
					// old value and 0 is returned.
					byte[] arr = new byte[n]; // the right size
					Array.Copy(buf, arr, n);
					buff = arr;
					return (n);

				}
				catch (Exception ex)
				{
					if (fs != null)
						fs.Close();
                    FileEncryption.HandleException("DecryptFile", ex);
					return 0;
				}
			} // end of DecryptFile


			
        /// <summary>
        /// Logs through ErrorLogger.LogEx and swallows any exception from logging itself, so the
        /// catch blocks above never throw.
        /// </summary>
        public static void HandleException(string moduleName, Exception e)
        {
            try
            {
                ErrorLogger.LogEx(e, moduleName);
            }
            catch
            {
            }
        }
	}
}
