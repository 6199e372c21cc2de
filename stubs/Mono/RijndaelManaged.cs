// Stand-in for the RijndaelManaged of Unity's Mono runtime, which takes 256-bit blocks as well as
// 128-bit ones (.NET's takes only 128). ConvertUtil.Encode/Decode use it with 256-bit blocks in
// ECB mode; the cipher itself is handed to the BouncyCastle package. Declared in the global
// namespace, so the game's code finds it before System.Security.Cryptography's.
using System;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

public class RijndaelManaged
{
    public CipherMode Mode = CipherMode.CBC;
    public PaddingMode Padding = PaddingMode.PKCS7;
    public int KeySize = 256;
    public int BlockSize = 128;
    public byte[] Key;

    public ICryptoTransform CreateEncryptor()
    {
        return new Transform(this, true);
    }

    public ICryptoTransform CreateDecryptor()
    {
        return new Transform(this, false);
    }

    // ECB with PKCS7 padding, the one form the game asks for.
    class Transform : ICryptoTransform
    {
        readonly PaddedBufferedBlockCipher cipher;

        public Transform(RijndaelManaged owner, bool encrypt)
        {
            if (owner.Mode != CipherMode.ECB || owner.Padding != PaddingMode.PKCS7)
            {
                throw new CryptographicException("Only ECB with PKCS7 padding is supported.");
            }
            cipher = new PaddedBufferedBlockCipher(new RijndaelEngine(owner.BlockSize), new Pkcs7Padding());
            cipher.Init(encrypt, new KeyParameter(owner.Key));
        }

        public bool CanReuseTransform { get { return false; } }
        public bool CanTransformMultipleBlocks { get { return true; } }
        public int InputBlockSize { get { return cipher.GetBlockSize(); } }
        public int OutputBlockSize { get { return cipher.GetBlockSize(); } }

        public int TransformBlock(byte[] input, int offset, int count, byte[] output, int outputOffset)
        {
            return cipher.ProcessBytes(input, offset, count, output, outputOffset);
        }

        public byte[] TransformFinalBlock(byte[] input, int offset, int count)
        {
            return cipher.DoFinal(input, offset, count);
        }

        public void Dispose()
        {
        }
    }
}
