/*
 * Fetches text or textures for a URL through RequestManager, with a file cache keyed by the URL's
 * MD5. Text and Texture each try three sources in order: the url itself when it is an existing
 * non-http local file, then the cache file, then an HTTP GET whose result is written to the cache
 * before the callback runs. Callbacks get null or false on HTTP errors or a missing file, and
 * texture results are also assigned to the given UITexture.
 */
using System;
using System.IO;
using UnityEngine;

public sealed class RequestUtil
{
    /* Util */
	
    public static string GetCacheFilepath(string url, string path = "")
    {
        // An empty path means Application.persistentDataPath, and the slash is added so the MD5
        // name becomes a child, e.g. "/data" becomes "/data/" followed by the hash.
        if (string.IsNullOrEmpty(path))
        {
            path = Application.persistentDataPath;
        }
        if (!path.EndsWith("/"))
        {
            path += "/";
        }

        return path + ConvertUtil.MD5(url);
    }

    public static bool IsCached(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return false;
        }
        // Only http URLs can have a cache entry here, and only the default cache location is
        // checked, not a custom cacheFilepath passed to Text or Texture.
        if (!url.StartsWith("http"))
        {
            return false;
        }

        return File.Exists(RequestUtil.GetCacheFilepath(url, string.Empty));
    }
    
	/* Text */

    public static void Text(string url, Action<string> callback = null)
    {
        RequestUtil.Text(url, GetCacheFilepath(url, string.Empty), callback);
    }

    public static void Text(string url, string cacheFilepath, Action<string> callback = null)
    {
        // A non-http url naming an existing file is read directly; an empty cacheFilepath skips
        // both the cache read and the later cache write.
        if (!url.StartsWith("http") && File.Exists(url))
        {
            _Text_LoadCache(url, callback);
        }
        else if (!string.IsNullOrEmpty(cacheFilepath) && File.Exists(cacheFilepath))
        {
            _Text_LoadCache(cacheFilepath, callback);
        }
        else
        {
            _Text_RequestAndMakeCache(url, cacheFilepath, callback);
        }
    }

    /// <summary>
    /// Plain GET that neither reads nor writes a cache; an HTTP error is reported as a null result.
    /// </summary>
    static void _Text_Request(string url, Action<string> callback = null)
    {
        Action<Request.HttpError> onError = (Request.HttpError error) =>
        {
            if (callback != null)
            {
                callback(null);
            }
        };
        Action<string> onLoaded = (string data) =>
        {
            if (callback != null)
            {
                callback(data);
            }
        };

        RequestManager.GetText(Request.HttpMethod.Get, url, onLoaded, onError, null);
    }

    static void _Text_RequestAndMakeCache(string url, string filepath, Action<string> callback = null)
    {
        Action<Request.HttpError> onError = (Request.HttpError error) =>
        {
            if (callback != null)
            {
                callback(null);
            }
        };
        Action<string> onLoaded = (string data) =>
        {
            // Write errors are swallowed so the caller still receives the downloaded text even
            // when the cache file cannot be saved.
            try
            {
                if (!string.IsNullOrEmpty(filepath))
                {
                    File.WriteAllText(filepath, data);
                }
            }
            catch (Exception)
            {
                /*noop*/
            }

            if (callback != null)
            {
                callback(data);
            }
        };

        RequestManager.GetText(Request.HttpMethod.Get, url, onLoaded, onError, null);
    }

    static void _Text_LoadCache(string filepath, Action<string> callback = null)
    {
        // A missing file yields a null result rather than an exception from ReadAllText.
        if (!File.Exists(filepath))
        {
            if (callback != null)
            {
                callback(null);
            }
            return;
        }

        string text = File.ReadAllText(filepath);
        if (callback != null)
        {
            callback(text);
        }
    }

	/* Texture */

    public static void Texture(string url, UITexture uiTexture, Action<bool> callback = null)
    {
        RequestUtil.Texture(url, GetCacheFilepath(url, string.Empty), uiTexture, callback);
    }

    public static void Texture(string url, string cacheFilepath, UITexture uiTexture, Action<bool> callback = null)
    {
        if (!url.StartsWith("http") && File.Exists(url))
        {
            _Texture_LoadCache(url, uiTexture, callback);
        }
        else if (!string.IsNullOrEmpty(cacheFilepath) && File.Exists(cacheFilepath))
        {
            _Texture_LoadCache(cacheFilepath, uiTexture, callback);
        }
        else
        {
            _Texture_RequestAndMakeCache(url, cacheFilepath, uiTexture, callback);
        }
    }

    /// <summary>
    /// Downloads into uiTexture without any cache; the bool callback reports success or an HTTP
    /// error.
    /// </summary>
    static void _Texture_Request(string url, UITexture uiTexture, Action<bool> callback = null)
    {
        Action<Request.HttpError> onError = (Request.HttpError error) =>
        {
            if (callback != null)
            {
                callback(false);
            }
        };
        Action<Texture2D> onLoaded = (Texture2D texture) =>
        {
            uiTexture.mainTexture = texture;

            if (callback != null)
            {
                callback(true);
            }
        };

        RequestManager.GetTexture(Request.HttpMethod.Get, url, onLoaded, onError, null);
    }

    static void _Texture_RequestAndMakeCache(string url, string filepath, UITexture uiTexture, Action<bool> callback = null)
    {
        Action<Request.HttpError> onError = (Request.HttpError error) =>
        {
            if (callback != null)
            {
                callback(false);
            }
        };
        Action<Texture2D> onLoaded = (Texture2D texture) =>
        {
            // The texture is shown before caching, and the cache stores it re-encoded as PNG
            // whatever format was downloaded.
            uiTexture.mainTexture = texture;

            try
            {
                if (!string.IsNullOrEmpty(filepath))
                {
                    File.WriteAllBytes(filepath, texture.EncodeToPNG());
                }
            }
            catch (Exception)
            {
                /*noop*/
            }

            if (callback != null)
            {
                callback(true);
            }
        };

        RequestManager.GetTexture(Request.HttpMethod.Get, url, onLoaded, onError, null);
    }

    static void _Texture_LoadCache(string filepath, UITexture uiTexture, Action<bool> callback = null)
    {
        if (!File.Exists(filepath))
        {
            if (callback != null)
            {
                callback(false);
            }
            return;
        }

        // The 2x2 size is only a placeholder: LoadImage replaces the texture's size and pixels
        // with those of the image bytes read from the file.
        Texture2D texture = new Texture2D(2, 2);
        texture.LoadImage(File.ReadAllBytes(filepath));

        uiTexture.mainTexture = texture;

        if (callback != null)
        {
            callback(true);
        }
    }
}
