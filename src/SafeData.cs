/*
 * Reads and writes int, float and bool values through EncryptedPlayerPrefs, in a mode chosen on
 * each call. With None, nothing touches storage: Get returns the caller's default and Set does
 * nothing. Normal uses the typed getters and setters directly. Encrypt turns the value into text,
 * passes it through ConvertUtil.Encrypt with ConvertUtil.ENC_PASS and saves it as a string, and
 * Get reverses those steps.
 */
using System;

public static class SafeData
{
    public enum SyncMode
    {
        None,
        Normal,
        Encrypt
    }

    #region Get

    public static Int32 Get(String key, Int32 value, SyncMode mode)
    {
        switch (mode)
        {
            case SyncMode.Normal:
                return EncryptedPlayerPrefs.GetInt(key, value);
            case SyncMode.Encrypt:
                // An empty stored string counts as nothing saved, so the default's own text is
                // parsed instead.
                String sData = EncryptedPlayerPrefs.GetString(key, String.Empty);
                String sValue = value.ToString();
                // A decrypt failure is swallowed and leaves sValue as the default's text. Only
                // Int32.Parse can still throw, for example when the decrypted text is not a
                // number.
                try
                {
                    if (!String.IsNullOrEmpty(sData))
                    {
                        sValue = ConvertUtil.Decrypt(sData, ConvertUtil.ENC_PASS);
                    }
                }
                catch (Exception)
                {
                }
                return Int32.Parse(sValue);
            default:
                return value;
        }
    }

    public static Single Get(String key, Single value, SyncMode mode)
    {
        switch (mode)
        {
            case SyncMode.Normal:
                return EncryptedPlayerPrefs.GetFloat(key, value);
            case SyncMode.Encrypt:
                String sData = EncryptedPlayerPrefs.GetString(key, String.Empty);
                // Uses the same fallback as the int overload. Both the default's text and the
                // parse follow Single's culture-sensitive ToString and Parse.
                String sValue = value.ToString();
                try
                {
                    if (!String.IsNullOrEmpty(sData))
                    {
                        sValue = ConvertUtil.Decrypt(sData, ConvertUtil.ENC_PASS);
                    }
                }
                catch (Exception)
                {
                }
                return Single.Parse(sValue);
            default:
                return value;
        }
    }

    public static Boolean Get(String key, Boolean value, SyncMode mode)
    {
        switch (mode)
        {
            case SyncMode.Normal:
                // In Normal mode, both storage and falling back to the default are left to
                // EncryptedPlayerPrefs.
                return EncryptedPlayerPrefs.GetBool(key, value);
            case SyncMode.Encrypt:
                String sData = EncryptedPlayerPrefs.GetString(key, String.Empty);
                // Bools are encoded as "1" or "0", matching the Boolean Set overload.
                String sValue = value ? "1" : "0";
                try
                {
                    if (!String.IsNullOrEmpty(sData))
                    {
                        sValue = ConvertUtil.Decrypt(sData, ConvertUtil.ENC_PASS);
                    }
                }
                catch (Exception)
                {
                }
                // Any stored number other than 1 reads as false.
                return Int32.Parse(sValue) == 1;
            default:
                return value;
        }
    }

    #endregion Get

    #region Set

    public static void Set(String key, Int32 value, SyncMode mode)
    {
        // There is no case for None, so nothing is written.
        switch (mode)
        {
            case SyncMode.Normal:
                EncryptedPlayerPrefs.SetInt(key, value);
                break;
            case SyncMode.Encrypt:
                try
                {
                    // If encryption throws, an empty string is written instead, which the matching
                    // Get treats as nothing saved and answers with its default.
                    EncryptedPlayerPrefs.SetString(key, ConvertUtil.Encrypt(value.ToString(), ConvertUtil.ENC_PASS));
                }
                catch (Exception)
                {
                    EncryptedPlayerPrefs.SetString(key, String.Empty);
                }
                break;
        }
    }

    public static void Set(String key, Single value, SyncMode mode)
    {
        switch (mode)
        {
            case SyncMode.Normal:
                EncryptedPlayerPrefs.SetFloat(key, value);
                break;
            case SyncMode.Encrypt:
                try
                {
                    EncryptedPlayerPrefs.SetString(key, ConvertUtil.Encrypt(value.ToString(), ConvertUtil.ENC_PASS));
                }
                catch (Exception)
                {
                    EncryptedPlayerPrefs.SetString(key, String.Empty);
                }
                break;
        }
    }

    public static void Set(String key, Boolean value, SyncMode mode)
    {
        switch (mode)
        {
            case SyncMode.Normal:
                EncryptedPlayerPrefs.SetBool(key, value);
                break;
            case SyncMode.Encrypt:
                try
                {
                    EncryptedPlayerPrefs.SetString(key, ConvertUtil.Encrypt(value ? "1" : "0", ConvertUtil.ENC_PASS));
                }
                catch (Exception)
                {
                    EncryptedPlayerPrefs.SetString(key, String.Empty);
                }
                break;
        }
    }

    #endregion Set
}
