using System.Security.Cryptography;

namespace Cryptware.NCryptoki
{
    /// <summary>
    /// AES on single 16-byte blocks (ECB, no padding), handed on to the framework's AES.
    /// </summary>
    internal sealed class AesCipher
    {
        private ICryptoTransform transform;

        internal void SetKey(bool forEncryption, byte[] key)
        {
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.ECB;
            aes.Padding = PaddingMode.None;
            aes.Key = key;
            transform = forEncryption ? aes.CreateEncryptor() : aes.CreateDecryptor();
        }

        internal void Decrypt(byte[] input, int inOff, byte[] output, int outOff)
        {
            transform.TransformBlock(input, inOff, 16, output, outOff);
        }
    }
}
