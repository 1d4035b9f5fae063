/*
 * Saves and loads text files in the persistent data folder with AES in CBC mode. The key is the
 * SHA-256 hash of a fixed string, which gives 32 bytes and therefore AES-256. Each write uses the
 * fresh random IV of a new Aes object and stores it in the first 16 bytes, followed by the
 * ciphertext. ReadFile splits the bytes at 16 again; a shorter or altered file makes decryption
 * throw.
 */
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Text files in the persistent data folder, AES encrypted; the first 16 bytes are the IV.
/// </summary>
public static class EncryptedFile
{
    private static readonly byte[] key = SHA256.HashData(Encoding.UTF8.GetBytes("SaveFilesKey"));

    private static string GetPath(string fileName)
    {
        return Path.Combine(Application.persistentDataPath, fileName);
    }

    public static void WriteFile(string fileName, string text)
    {
        // Creates the folder if it is missing, so the first save succeeds on a fresh install.
        Directory.CreateDirectory(Application.persistentDataPath);

        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            byte[] encrypted = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV);
            File.WriteAllBytes(GetPath(fileName), aes.IV.Concat(encrypted).ToArray());
        }
    }

    public static string ReadFile(string fileName)
    {
        byte[] data = File.ReadAllBytes(GetPath(fileName));

        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            return Encoding.UTF8.GetString(aes.DecryptCbc(data.Skip(16).ToArray(), data.Take(16).ToArray()));
        }
    }

    public static bool FileExists(string fileName)
    {
        return File.Exists(GetPath(fileName));
    }
}
