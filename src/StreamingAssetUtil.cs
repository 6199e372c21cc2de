/*
 * Handles files under persistentDataPath. ReadText and ReadBytes prefer a persistent copy;
 * otherwise they load the same relative path from streamingAssets through WWW and cache it to the
 * persistent path. Each read blocks the calling thread until WWW finishes.
 */
using System.IO;

using UnityEngine;

public sealed class StreamingAssetUtil
{
    public static void CreateDirectory(string path)
    {
        string datapath = Path.Combine(Application.persistentDataPath, path);
        if(!Directory.Exists(datapath))
            Directory.CreateDirectory(datapath);
    }

    public static void RemoveFiles(string path)
    {
        // Deletes top-level files only and leaves subdirectories; Directory.GetFiles throws if the
        // directory is missing.
        var files = Directory.GetFiles(Path.Combine(Application.persistentDataPath, path));
        foreach (var file in files)
            File.Delete(file);
    }

    public static void RemoveFile(string filepath)
    {
        string datafile = Path.Combine(Application.persistentDataPath, filepath);
        if(File.Exists(datafile))
            File.Delete(datafile);
    }

    public static string ReadText(string filepath, bool clean = false)
    {
        string datafile = Path.Combine(Application.persistentDataPath, filepath);
        // clean deletes the cached copy first, forcing a fresh load from streamingAssets.
        if(clean && File.Exists(datafile))
            File.Delete(datafile);

        if(File.Exists(datafile))
            return File.ReadAllText(datafile);

        string streampath = Path.Combine(Application.streamingAssetsPath, filepath);
        var www = new WWW(streampath);
        // Spins until the load completes, so the method returns synchronously.
        while(!www.isDone) {}

        if(string.IsNullOrEmpty(www.error))
        {
            // The text is read before Dispose, which releases the request.
            string text = www.text;
            www.Dispose();
            try
            {
                // A failed cache write is ignored, and the loaded text is still returned.
                File.WriteAllText(datafile, text);
            }
            catch(System.Exception) {}
            return text;
        }
        www.Dispose();

        try
        {
            // Writes an empty file after a failed load, so later calls find it and return an empty
            // string without loading again.
            File.WriteAllText(datafile, string.Empty);
        }
        catch(System.Exception) {}
        return null;
    }

    public static byte[] ReadBytes(string filepath, bool clean = false)
    {
        string datafile = Path.Combine(Application.persistentDataPath, filepath);
        if(clean && File.Exists(datafile))
            File.Delete(datafile);

        if(File.Exists(datafile))
            return File.ReadAllBytes(datafile);

        string streampath = Path.Combine(Application.streamingAssetsPath, filepath);
        var www = new WWW(streampath);
        while(!www.isDone) {}

        if(string.IsNullOrEmpty(www.error))
        {
            byte[] bytes = www.bytes;
            www.Dispose();
            try
            {
                System.IO.File.WriteAllBytes(datafile, bytes);
            }
            catch(System.Exception) {}
            return bytes;
        }
        www.Dispose();

        try
        {
            // The same empty file makes later ReadBytes calls return a zero-length array.
            File.WriteAllText(datafile, string.Empty);
        }
        catch(System.Exception) {}
        return null;
    }
}
