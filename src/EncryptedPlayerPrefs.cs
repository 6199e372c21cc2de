using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/*
 *  Wrapper around PlayerPrefs that stores a hash next to every value,
 *  so that values changed outside of the game are detected and ignored.
 */

public sealed class EncryptedPlayerPrefs
{
	/// <summary>
	/// Convert.ToByte gives each member's ordinal as the stored tag byte (Float=0, Int32=1, Bool=2,
	/// String=3), so reordering members changes what new saves write.
	/// </summary>
	private enum ArrayType {Float, Int32, Bool, String};
	
#region Private
	/// <summary>
	/// Set by PrepareBytes: both 0 on little-endian hosts, 3 and 1 on big-endian ones, so the
	/// stored 4-byte blocks always use one byte order.
	/// </summary>
	private static int endianDiff1, endianDiff2;
	/// <summary>
	/// Shared cursor into the array payload. PrepareBytes resets it to 1 before every array encode
	/// or decode.
	/// </summary>
	private static int idx;
	private static byte[] byteBlock;
#endregion
	
#region Public
	/// <summary>
	/// Both strings go into every hash. Changing either makes every existing hash fail, so all
	/// values read back as defaults. The device identifier also makes values copied to another
	/// device fail the check.
	/// </summary>
	private static string privateKey = "PLACEHOLDER_PRIVATE_KEY", udi = UnityUtil.GetUniqueIdentifier();
	
	/// <summary>
	/// The hash lives under "&lt;key&gt;_" plus this suffix; changing it leaves every stored value
	/// without a hash.
	/// </summary>
	private static string encKeySuffix = "dbl_u5";
	
	/** 
	 * 	Check whether the key and its hash exist
    */
	public static bool HasKey(string _key)
	{
		// A value written straight through PlayerPrefs without its companion hash counts as
		// absent.
		return PlayerPrefs.HasKey(_key) && PlayerPrefs.HasKey(string.Format("{0}_{1}", _key, encKeySuffix));
	}
	
    /**
     *  Delete one field and its hash
     *  name: name of the field
    */
    public static void DeleteKey(string _key)  
    {
        PlayerPrefs.DeleteKey(_key);
        PlayerPrefs.DeleteKey(string.Format("{0}_{1}", _key, encKeySuffix));
    }
	
    /**
     *  Delete all fields
    */
    public static void DeleteAll()  
    {
        // Clears every PlayerPrefs entry, including ones not written through this class.
        PlayerPrefs.DeleteAll();
    }
	
	/** 
	 * 	Retrieve a string from the PlayerPrefs.
	 * 	If the key doesn't exist then an empty string is returned*/
	public static string GetString(string _key)
	{
		return GetString(_key, string.Empty);
	}
    /**
     *  Retrieve a string from the PlayerPrefs.
     *  If the key doesn't exist or the hash doesn't match then defaultValue is returned
     */
	public static string GetString(string _key, string _default)
	{
		if (!HasKey(_key)) {
			return _default;
		}
		string value = PlayerPrefs.GetString(_key);
		// The type name is part of the hash, so a value saved with SetInt never verifies here even
		// if its text matches.
		if (!CheckEncryption(_key, "string", value.ToString())) {
			return _default;
		}
		return value;
	}
	/** 
	 * 	Sets the value of the preference and its hash.*/
	public static string SetString(string _key, string _val)
	{
		PlayerPrefs.SetString(_key, _val);
		SaveEncryption(_key, "string", _val);
		return _val;
	}
	
	/** 
	 * 	Retrieve an int from the PlayerPrefs.
	 * 	If the key doesn't exist then Zero is returned
	 * */
	public static int GetInt(string _key)
	{
		return GetInt(_key, 0);
	}
    /**
     *  Retrieve an int from the PlayerPrefs.
     *  If the key doesn't exist or the hash doesn't match then defaultValue is returned
     */
	public static int GetInt(string _key, int _default)
	{
		if (!HasKey(_key)) {
			return _default;
		}
		int value = PlayerPrefs.GetInt(_key);
		if (!CheckEncryption(_key, "int", value.ToString())) {
			return _default;
		}
		return value;
	}
	/** 
	 * 	Sets the value of the preference and its hash.
	 * */
	public static int SetInt(string _key, int _val)
	{
		PlayerPrefs.SetInt(_key, _val);
		SaveEncryption(_key, "int", _val.ToString());
		return _val;
	}
	
	/** 
	 * 	Retrieve a float from the PlayerPrefs.
	 * 	If the key doesn't exist then Zero is returned
	 * */
	public static float GetFloat(string _key)
	{
		return GetFloat(_key, 0.0F);
	}
    /**
     *  Retrieve a float from the PlayerPrefs.
     *  If the key doesn't exist or the hash doesn't match then defaultValue is returned
     */
	public static float GetFloat(string _key, float _default)
	{
		if (!HasKey(_key)) {
			return _default;
		}
		float value = PlayerPrefs.GetFloat(_key);
		// The hash covers the value's text in the invariant culture, the same on every device.
		if (!CheckEncryption(_key, "float", value.ToString(System.Globalization.CultureInfo.InvariantCulture))) {
			return _default;
		}
		return value;
	}
	/** 
	 * 	Sets the value of the preference and its hash.
	 * */
	public static float SetFloat(string _key, float _val)
	{
		PlayerPrefs.SetFloat(_key, _val);
		SaveEncryption(_key, "float", _val.ToString(System.Globalization.CultureInfo.InvariantCulture));
		return _val;
	}
	
	/** 
	 * 	Retrieve a bool from the PlayerPrefs.
	 * 	If the key doesn't exist then false is returned
	 * */
	public static bool GetBool(string _key)
	{
		return GetBool(_key, false);
	}	
	
    /**
     *  Retrieve a bool from the PlayerPrefs.
     *  If the key doesn't exist then defaultValue is returned
     */
	public static bool GetBool(string _key, bool _default)
	{
		if (!HasKey(_key)) {
			return _default;
		}
		// Stored as an int; only 1 reads as true. A failed hash returns the default, mapped to 1
		// or 0, so the default survives the comparison.
		return GetInt(_key, _default ? 1 : 0) == 1;
	}
	/**
     *  Sets the value of the preference and its hash.
     */
	public static bool SetBool(string _key, bool _val)
	{
		SetInt(_key, _val ? 1 : 0);	return _val;
	}
	
	/** 
	 * Retrieve a string array from the PlayerPrefs.*/
	public static string[] GetStringArray(string _key)
	{
		// Stored layout: base64(tag byte + four length bytes per string), then '|', then all strings
		// concatenated.
		if(HasKey(_key)){// Split string|bytes
			string content = GetString(_key);
			// Base64 of at least one byte is 4 characters long. Base64 never contains '|', so the
			// first '|' is always the separator even if the strings contain one.
			int posSeperation = content.IndexOf('|');// Pointer only ≥ 4(Byte size) possible
			if(posSeperation < 4) {
				Debug.LogError(string.Format("[QUALETRO::EncryptedPlayerPrefs] {0}:: Corrupt preference file for {1}", "GetStringArray", _key));
				return new string[0];
			}
			
			byte[] lengths = Convert.FromBase64String(content.Substring(0, posSeperation));
			
			//Get string lengths
			PrepareBytes();
			// Byte 0 is the type tag, so the string count is the decoded length less one, over four.
			int len = (lengths.Length-1) / 4;
			string[] arr = new string[len];
			int currentString = posSeperation+1;
			for(int i=0; i<len; ++i){
				int strLength = ConvertBytesToInt32(lengths);
				// Stops when a recorded length would run past the end of the stored text.
				if( ((currentString+strLength)-1) >= content.Length){
					Debug.LogError(string.Format("[QUALETRO::EncryptedPlayerPrefs] {0}:: Corrupt preference file for {1}", "GetStringArray", _key));
					return new string[0];
				}
				
				arr[i] = content.Substring(currentString, strLength);
				currentString += strLength;
			}
			return arr;
			
		}
		return new string[0];
	}	
	
    /**
     * Retrieve a string array from the PlayerPrefs.
     * If the key doesn't exist then an array with the given size and default value is returned */
	public static string[] GetStringArray(string _key, string _default, int _size)
	{
		if(HasKey(_key))
			return GetStringArray(_key);
		string[] default_array = new string[_size];
		for(int i=0; i<_size; ++i)default_array[i] = _default;
		return default_array;
	}
	/**
     * Sets the value of the preference and its hash.
     */
	public static string[] SetStringArray(string _key, string[] _val)
	{
		byte[] lengths = new byte[ 4 * _val.Length + 1 ];
		lengths[0] = Convert.ToByte(ArrayType.String); //Add type tag
		
		PrepareBytes();
		for(int i=0; i<_val.Length; i++){
			
			// Null entries are replaced by "" in the caller's array itself.
			if(string.IsNullOrEmpty(_val[i])) _val[i] = ""; // Seems useless but prevent bugs
			
			// Four bytes per string, as in the int arrays, so any length is kept.
			ConvertInt32ToBytes(_val[i].Length, lengths);
		}
		
		SetString(_key, string.Format("{0}|{1}", Convert.ToBase64String(lengths), string.Join("", _val)));
		return _val;
	}
	
	/** 
	 * Retrieve a int array from the PlayerPrefs.*/
	public static int[] GetIntArray(string _key)
	{
		if(HasKey(_key)){
			// Layout: a tag byte, then 4 bytes per int. Anything but 1 + 4n bytes is treated as
			// corrupt.
			byte[] bytes = Convert.FromBase64String(GetString(_key));
			int nbByte = 1;
			if( ((bytes.Length)-1) % (nbByte*4) != 0 ){
				Debug.LogError(string.Format("[QUALETRO::EncryptedPlayerPrefs] {0}:: Corrupt preference file for {1}", "GetIntArray", _key));
				return new int[0];
			}
			
			PrepareBytes();
			// For example, 3 ints give 13 bytes, and (13 - 1) / 4 = 3.
			int nb = (bytes.Length-1) / (nbByte*4);
			List<int> lst = new List<int>();
			for(int i=0; i<nb; ++i){
				// Each call reads the next 4 bytes and advances the cursor, starting after the
				// tag.
				lst.Add(ConvertBytesToInt32(bytes));
			}
			return lst.ToArray();
		}
		return new int[0];
	}		
	/**
     * Retrieve an int array from the PlayerPrefs.
     * If the key doesn't exist then an array with the given size and default value is returned */
	public static int[] GetIntArray(string _key, int _default, int _size)
	{
		if(HasKey(_key))
			return GetIntArray(_key);
		int[] default_array = new int[_size];
		for(int i=0; i<_size; ++i)default_array[i] = _default;
		return default_array;
	}
	/**
     * Sets the value of the preference and its hash.
     */
	public static int[] SetIntArray(string _key, int[] _val)
	{
		int nbByte = 1;
		// For example, 3 values need 4 * 3 + 1 = 13 bytes.
		byte[] bytes = new byte[ 4 * (_val.Length * nbByte) + 1];
		bytes[0] = Convert.ToByte(ArrayType.Int32); //Add type tag
		
		PrepareBytes();
		for(int i=0; i<_val.Length; i++){
			ConvertInt32ToBytes(_val[i], bytes);
		}
		
		SaveBytes(_key, bytes);
		return _val;
	}
	
	/** 
	 * Retrieve a float array from the PlayerPrefs.*/
	public static float[] GetFloatArray(string _key)
	{
		if(HasKey(_key)){
			byte[] bytes = Convert.FromBase64String(GetString(_key));
			int nbByte = 1;
			if( ((bytes.Length)-1) % (nbByte*4) != 0 ){
				Debug.LogError(string.Format("[QUALETRO::EncryptedPlayerPrefs] {0}:: Corrupt preference file for {1}", "GetFloatArray", _key));
				return new float[0];
			}
			
			PrepareBytes();
			int nb = (bytes.Length-1) / (nbByte*4);
			List<float> lst = new List<float>();
			for(int i=0; i<nb; ++i){
				lst.Add(ConvertBytesToFloat(bytes));
			}
			return lst.ToArray();
		}
		return new float[0];
	}		
	/**
     * Retrieve a float array from the PlayerPrefs.
     * If the key doesn't exist then an array with the given size and default value is returned */
	public static float[] GetFloatArray(string _key, float _default, int _size)
	{
		if(HasKey(_key))
			return GetFloatArray(_key);
		float[] default_array = new float[_size];
		for(int i=0; i<_size; ++i)default_array[i] = _default;
		return default_array;
	}
	/** 
	 * Sets the value of the preference and its hash.
	 * */
	public static float[] SetFloatArray(string _key, float[] _val)
	{
		int nbByte = 1;
		byte[] bytes = new byte[ 4 * (_val.Length * nbByte) + 1];
		bytes[0] = Convert.ToByte(ArrayType.Float); //Add type tag
		
		PrepareBytes();
		for(int i=0; i<_val.Length; i++){
			ConvertFloatToBytes(_val[i], bytes);
		}
		
		SaveBytes(_key, bytes);
		return _val;
	}
	
	/** 
	 * Retrieve a bool array from the PlayerPrefs.
	 * If the key doesn't exist then an empty bool array is returned
	 * */
	public static bool[] GetBoolArray(string _key)
	{
		if(HasKey(_key)){
			byte[] bytes = Convert.FromBase64String(GetString(_key));
			// Layout: tag byte, 4-byte element count, then the bits packed 8 per byte. An empty
			// array is exactly 5 bytes.
			if( (bytes.Length) < 5 ){
				Debug.LogError(string.Format("[QUALETRO::EncryptedPlayerPrefs] {0}:: Corrupt preference file for {1}", "GetBoolArray", _key));
				return new bool[0];
			}
			
			PrepareBytes();
			byte[] bits = new byte[bytes.Length-5];
			Array.Copy(bytes, 5, bits, 0, bits.Length);
			
			BitArray bArray = new BitArray(bits);
			// Reads bytes 1–4 (the cursor starts at 1) and trims padding bits. For example, 10
			// bools are stored in 2 bytes = 16 bits, trimmed back to 10.
			bArray.Length = ConvertBytesToInt32(bytes);// Clip unused bit
			bool[] arr = new bool[bArray.Count];
			bArray.CopyTo(arr, 0);
			
			return arr;
		}
		return new bool[0];
	}
	/**
	 * 	Retrieve a bool array from the PlayerPrefs.
	 * 	If the key doesn't exist then an array with the given size and default value is returned 
	 * */
	public static bool[] GetBoolArray(string _key, bool _default, int _size)
	{
		if(HasKey(_key))
			return GetBoolArray(_key);
		bool[] default_array = new bool[_size];
		for(int i=0; i<_size; ++i)default_array[i] = _default;
		return default_array;
	}
	/** 
	 * Sets the value of the preference and its hash.
	 * */
	public static bool[] SetBoolArray(string _key, bool[] _val)
	{
		// For example, 10 bools give (10 + 7) / 8 = 2 bit bytes, plus 5 = 7 bytes.
		byte[] bits = new byte[ ((_val.Length+7) / 8) + 5]; // +7 to ceil calc
		bits[0] = Convert.ToByte(ArrayType.Bool); //Add type tag
		
		BitArray bArray = new BitArray(_val);
		// The bits go from index 5 and the count into bytes 1–4. The regions don't overlap, but
		// PrepareBytes must run before the count is written so the cursor is at 1.
		bArray.CopyTo(bits, 5);
		PrepareBytes();
		ConvertInt32ToBytes(_val.Length, bits);// Store the former length
		
		SaveBytes(_key, bits);
		return _val;
	}
#endregion
	
#region Private Utility Functions	
	/// <summary>
	/// Returns 32 lowercase hex characters. PadLeft(2) keeps each byte at two digits, for example
	/// 0x0a gives "0a".
	/// </summary>
	private static string Md5(string _str){
		UTF8Encoding ue = new UTF8Encoding();
		byte[] bytes = ue.GetBytes(_str);
		
		MD5CryptoServiceProvider sp = new MD5CryptoServiceProvider();
		byte[] hashBytes = sp.ComputeHash(bytes);
		
		string h = string.Empty;
		
		for (int i = 0; i < hashBytes.Length; i++)
		{
			h += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}
		return h.PadLeft(32, '0');	
	}
	
	private static void SaveEncryption(string _key, string _type, string _val)
	{
		// Hash input is key_type_privateKey_udi_value. Changing this format invalidates every
		// stored hash.
		string p = Md5(string.Format("{0}_{1}_{2}_{3}_{4}", _key, _type, privateKey, udi, _val));
		PlayerPrefs.SetString(string.Format("{0}_{1}", _key, encKeySuffix), p);
	}
	private static bool CheckEncryption(string _key, string _type, string _val)
	{
		string k = string.Format("{0}_{1}", _key, encKeySuffix);
		string p = Md5(string.Format("{0}_{1}_{2}_{3}_{4}", _key, _type, privateKey, udi, _val));
		
		// A missing hash always fails the check.
		if (!PlayerPrefs.HasKey(k))
			return false;
		
		string h = PlayerPrefs.GetString(k);
		
		return h == p;
	}
	
	/// <summary>
	/// Must be called before each array encode or decode: it sets the byte-order offsets, makes
	/// sure byteBlock exists, and resets the cursor.
	/// </summary>
	private static void PrepareBytes(){
		if(BitConverter.IsLittleEndian){
			endianDiff1 = 0;
			endianDiff2 = 0;
		}else{
			endianDiff1 = 3;
			endianDiff2 = 1;
		}
		if(byteBlock == null)
			byteBlock = new byte[4];
		idx = 1; // Start after the type tag byte.
	}
	
	private static void SaveBytes(string _key, byte[] _val)
	{
		SetString(_key, Convert.ToBase64String(_val));
	}
	
	private static void ConvertTo4Bytes(byte[] _bytes)
	{
		// Little-endian hosts copy the block as is. Big-endian ones take indices 3, 2, 1, 0,
		// reversing it.
		_bytes[idx] = byteBlock[0+endianDiff1];
		_bytes[idx+1] = byteBlock[1+endianDiff2];
		_bytes[idx+2] = byteBlock[2-endianDiff2];
		_bytes[idx+3] = byteBlock[3-endianDiff1];
		idx+=4;
	}
	
	private static void ConvertFrom4Bytes(byte[] _bytes)
	{
		byteBlock[0+endianDiff1] = _bytes[idx];
		byteBlock[1+endianDiff2] = _bytes[idx+1];
		byteBlock[2-endianDiff2] = _bytes[idx+2];
		byteBlock[3-endianDiff1] = _bytes[idx+3];
		idx+=4;
	}
	
	private static void ConvertFloatToBytes(float _v, byte[] _bytes)
	{
		// Replaces byteBlock with a fresh 4-byte array for this value.
		byteBlock = BitConverter.GetBytes(_v);
		ConvertTo4Bytes(_bytes);
	}
	
	private static float ConvertBytesToFloat(byte[] _bytes)
	{
		ConvertFrom4Bytes(_bytes);
		return BitConverter.ToSingle(byteBlock, 0);
	}
	
	private static void ConvertInt32ToBytes(int _v, byte[] _bytes)
	{
		byteBlock = BitConverter.GetBytes(_v);
		ConvertTo4Bytes(_bytes);
	}
	
	private static int ConvertBytesToInt32(byte[] _bytes)
	{
		ConvertFrom4Bytes(_bytes);
		return BitConverter.ToInt32(byteBlock, 0);
	}
#endregion
	
}
