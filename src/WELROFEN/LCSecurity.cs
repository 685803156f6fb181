using System;
using System.Security.Cryptography;
using System.Text;

namespace WELROFEN
{
  /// <summary>
  /// The save files' format: a marker, a random IV, then the bytes under AES-256-CBC. The marker
  /// tells these files from plain CSV or XML, which never start with it.
  /// </summary>
  public class LCSecurity
  {
    private LCSecurity(){ }

    private static readonly byte[] MARKER = Encoding.ASCII.GetBytes("LCAES1");
    private const int IV_LENGTH = 16;
    private static readonly byte[] KEY = SHA256.HashData(Encoding.UTF8.GetBytes("WELROFEN.LCSecurity.Storage"));

    public static bool IsEncryptedByLCAES(byte[] bytes)
    {
      if(bytes == null || bytes.Length < MARKER.Length + IV_LENGTH + 16) return false;
      if((bytes.Length - MARKER.Length - IV_LENGTH) % 16 != 0) return false;

      for(int i = 0; i < MARKER.Length; i++)
      {
        if(bytes[i] != MARKER[i]) return false;
      }
      return true;
    }

    public static byte[] EncryptBytesByLCAES(byte[] plainBytes)
    {
      using(Aes aes = Aes.Create())
      {
        aes.Key = KEY;
        aes.GenerateIV();
        byte[] cipher = aes.EncryptCbc(plainBytes, aes.IV);

        byte[] result = new byte[MARKER.Length + IV_LENGTH + cipher.Length];
        Buffer.BlockCopy(MARKER, 0, result, 0, MARKER.Length);
        Buffer.BlockCopy(aes.IV, 0, result, MARKER.Length, IV_LENGTH);
        Buffer.BlockCopy(cipher, 0, result, MARKER.Length + IV_LENGTH, cipher.Length);
        return result;
      }
    }

    /// <summary>
    /// Plain bytes come back as they are; bytes that don't decrypt come back empty, which the
    /// loaders treat as a missing file.
    /// </summary>
    public static byte[] DecryptBytesByLCAES(byte[] encryptedBytes)
    {
      if(!IsEncryptedByLCAES(encryptedBytes)) return encryptedBytes;

      using(Aes aes = Aes.Create())
      {
        aes.Key = KEY;
        byte[] iv = new byte[IV_LENGTH];
        Buffer.BlockCopy(encryptedBytes, MARKER.Length, iv, 0, IV_LENGTH);
        int offset = MARKER.Length + IV_LENGTH;
        try
        {
          return aes.DecryptCbc(new ReadOnlySpan<byte>(encryptedBytes, offset, encryptedBytes.Length - offset), iv);
        }
        catch(CryptographicException)
        {
          LCDebug.CoreLogError("LCSecurity.DecryptBytesByLCAES : broken data");
          return new byte[0];
        }
      }
    }
  }
}
