/*
 * Encrypts and decrypts the database file's bytes with AES in CBC mode. The key and IV are hashed
 * from the same constant, so both methods agree.
 */
using System.Security.Cryptography;
using System.Text;

// DBファイルの暗号化・復号
public class AesCryptography
{
    private const string AES_PASSWORD = "galretro";

    /// <summary>
    /// SHA-256 gives 32 bytes, an AES-256 key; MD5 gives 16 bytes, one AES block, as the IV needs.
    /// </summary>
    private byte[] Key()
    {
        return SHA256.HashData(Encoding.UTF8.GetBytes(AES_PASSWORD));
    }

    private byte[] IV()
    {
        return MD5.HashData(Encoding.UTF8.GetBytes(AES_PASSWORD));
    }

    public byte[] Encrypt(byte[] data)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = Key();
            return aes.EncryptCbc(data, IV());
        }
    }

    public byte[] Decrypt(byte[] data)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = Key();
            return aes.DecryptCbc(data, IV());
        }
    }
}
