/*
 * Collects string and number conversions: speed scaling between km per hour and view units, MD5
 * hex digests, two Rijndael cipher pairs, and a web-safe Base64 form that swaps '+', '/' and '='
 * for '-', '_' and ','. Encode/Decode use a fixed key taken from ENC_SALT in ECB mode, so their
 * output is deterministic. Encrypt/Decrypt derive both key and IV from a password and a random
 * 8-byte salt, which is stored at the front of the payload. Each encoder's output must go to its
 * matching decoder, since only that decoder undoes the character swaps and the salt prefix.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using MiniJSON;

public sealed class ConvertUtil {
  public static readonly string ENC_PASS = "REPLACE_WITH_PASS";
  public static readonly byte[] ENC_SALT = System.Text.Encoding.UTF8.GetBytes("REPLACE_WITH_KEY");
  /// <summary>
  /// One MD5 instance is shared by every MD5 helper in this class.
  /// </summary>
  private static MD5 md5 = System.Security.Cryptography.MD5.Create();

  /// <summary>
  /// 한시간당 km  ---->  뷰상의 속도로 변경
  /// </summary>
  public static float ConvertSpeedH2M (float _kmsSpeed) {
    // The factor 4/120 = 1/30 maps 120 km/h to 4 view units, so 60 km/h gives 2.
    return _kmsSpeed * 4f / 120f;
  }

  /// <summary>
  /// 뷰상의 속도  ----->  한시간당 km로 변경
  /// </summary>
  public static float ConvertSpeedM2H (float _blockSpeed) {
    // Exact inverse of ConvertSpeedH2M: 2 view units give 60 km/h.
    return 120f * _blockSpeed / 4f;
  }

  public static string CreateNick (string pid) {//유니티에서 강제로 닉네임 만들어서 생성
    // Keeps the first 3 and last 4 characters of pid, so "1234567890" gives "User#1237890". pid
    // needs at least 4 characters or Substring throws; with fewer than 7 characters the two parts
    // overlap.
    return "User#" + pid.Substring(0, 3) + pid.Substring(pid.Length - 4);
  }

  public static string MD5 (Stream stream) {
    // Hashes the stream from its current position to the end. The result is 32 lowercase hex
    // digits, with BitConverter's dashes removed.
    return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty).ToLower();
  }

  public static string MD5 (string input) {
    return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", string.Empty).ToLower();
  }

  /// <summary>
  /// md5 encoding  (넘어온 값이 md5이랑 다른 값도 md5로 리턴)
  /// </summary>
  public static string MD5Sum (string input) {
    // Gives the same lowercase 32-digit hex as MD5(string), built byte by byte. PadLeft(2) keeps
    // bytes below 16 as two digits, so 0x0a becomes "0a".
    byte[] hashByte = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
    string hase_str = string.Empty;
    for (int i = 0; i < hashByte.Length; i++) {
      hase_str += Convert.ToString(hashByte[i], 16).PadLeft(2, '0');
    }
    return hase_str.PadLeft(32, '0');
  }

  public static string Encode (string input) {
    // A fresh cipher is built on each call. The key is ENC_SALT's UTF-8 bytes, so that string must
    // encode to a legal Rijndael key length (16, 24 or 32 bytes) for the Key assignment to
    // succeed.
    RijndaelManaged crypto = new RijndaelManaged();
    crypto.Mode = CipherMode.ECB;
    crypto.Padding = PaddingMode.PKCS7;
    crypto.KeySize = 256;
    // With 256-bit blocks, PKCS7 pads the UTF-8 input up to a multiple of 32 bytes. Decode must
    // use the same block size.
    crypto.BlockSize = 256;
    crypto.Key = ENC_SALT;

    ICryptoTransform encryptor = crypto.CreateEncryptor();
    byte[] bytes = Encoding.UTF8.GetBytes(input);
    byte[] encoded = encryptor.TransformFinalBlock(bytes, 0, bytes.Length);
    string retStr = (Convert.ToBase64String(encoded, 0, encoded.Length));
    // Web-safe form: '+' becomes '-', '/' becomes '_', and '=' becomes ','. Decode reverses these
    // swaps.
    return retStr.Replace("+", "-").Replace("/", "_").Replace("=", ",");
  }

  public static string Decode (string encoded) {
    RijndaelManaged crypto = new RijndaelManaged();
    crypto.Mode = CipherMode.ECB;
    crypto.Padding = PaddingMode.PKCS7;
    crypto.KeySize = 256;
    crypto.BlockSize = 256;
    crypto.Key = ENC_SALT;

    ICryptoTransform encryptor = crypto.CreateDecryptor();
    // The swaps must be undone before FromBase64String, which rejects '-', '_' and ','.
    encoded = encoded.Replace("-", "+").Replace("_", "/").Replace(",", "=");
    byte[] bytes = Convert.FromBase64String(encoded);
    byte[] decoded = encryptor.TransformFinalBlock(bytes, 0, bytes.Length);
    return Encoding.UTF8.GetString(decoded);
  }

  public static string Encrypt (string input, string password) {
    // Uses a random 8-byte salt. The IV and then the key are drawn in that order from the same
    // derived byte stream, and Decrypt repeats this order.
    Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(password, 8);
    Rijndael algorithm = Rijndael.Create();
    algorithm.IV = pdb.GetBytes(algorithm.BlockSize / 8);
    algorithm.Key = pdb.GetBytes(algorithm.KeySize / 8);
    byte[] bytes = Encoding.UTF8.GetBytes(input);

    using (var ms = new MemoryStream()) {
      using (var cs = new CryptoStream(ms, algorithm.CreateEncryptor(), CryptoStreamMode.Write)) {
        // The salt is written straight to the memory stream before any ciphertext, so the output
        // is the salt followed by the ciphertext.
        ms.Write(pdb.Salt, 0, pdb.Salt.Length);
        cs.Write(bytes, 0, bytes.Length);
        // Closing the crypto stream flushes the final padded block into ms; reading ms before this
        // would miss that block.
        cs.Close();
        byte[] encrypted = ms.ToArray();
        string rs = Convert.ToBase64String(encrypted);
        return rs.Replace("+", "-").Replace("/", "_").Replace("=", ",");
      }
    }
  }

  public static string Decrypt (string encrypted, string password) {
    encrypted = encrypted.Replace("-", "+").Replace("_", "/").Replace(",", "=");
    byte[] input = Convert.FromBase64String(encrypted);
    // The first 8 bytes are the salt written by Encrypt. Input shorter than 8 bytes throws here.
    byte[] salt = new byte[8];
    for (int i = 0; i < salt.Length; i++) {
      salt[i] = input[i];
    }

    Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(password, salt);
    Rijndael algorithm = Rijndael.Create();
    // Draws the IV and then the key, the same order as Encrypt, so the derived bytes line up. A
    // wrong password usually throws on padding during Close.
    algorithm.IV = pdb.GetBytes(algorithm.BlockSize / 8);
    algorithm.Key = pdb.GetBytes(algorithm.KeySize / 8);

    using (var ms = new MemoryStream()) {
      using (var cs = new CryptoStream(ms, algorithm.CreateDecryptor(), CryptoStreamMode.Write)) {
        // Skips the 8-byte salt prefix and decrypts only the rest.
        cs.Write(input, 8, input.Length - 8);
        cs.Close();
        byte[] decrypted = ms.ToArray();
        return Encoding.UTF8.GetString(decrypted);
      }
    }
  }

  public static string JsonToBase64 (Dictionary<string, object> json) {
    // Serializes with MiniJSON, then returns the UTF-8 bytes of that text in web-safe Base64.
    return StringToWebSafeBase64(Json.Serialize(json));
  }

  public static string StringToWebSafeBase64 (string input) {
    byte[] bytes = Encoding.UTF8.GetBytes(input);
    string str = Convert.ToBase64String(bytes, 0, bytes.Length);
    return str.Replace("+", "-").Replace("/", "_").Replace("=", ",");
  }

  public static string Base64ToWebSafeBase64 (string base64Encoded) {
    // Applies the same character swaps to text that is already standard Base64.
    return base64Encoded.Replace("+", "-").Replace("/", "_").Replace("=", ",");
  }
}
