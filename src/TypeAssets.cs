/*
 * Keeps a disk cache of pictures as PNG files under the persistent data path, plus a separate
 * folder for preview images. loadTextrueFromCache returns a cached texture or null on a miss;
 * setPicToLocal stores a texture, first deleting the oldest file once 20 are cached. The preview
 * folder has no limit and is emptied by delPrePic.
 */
using System.IO;

[System.Serializable]
public class TypeAssets
{
    [System.NonSerialized]
    public static System.Collections.ArrayList arr = new System.Collections.ArrayList();

    [System.NonSerialized]
    public static UnityEngine.WWW www;

    public static bool cacheCheck(string path, string fileName)
    {
        // Creates the folder if needed, then matches fileName exactly against the text after each
        // path's last '/'.
        Directory.CreateDirectory(path);
        string[] files = Directory.GetFiles(path);
        for (int index = 0; index < files.Length; index++)
            if (files[index].Split('/')[files[index].Split('/').Length - 1].Equals(fileName))
                return true;
        return false;
    }

    public static byte[] loadFromCache(string path)
    {
        return File.ReadAllBytes(path);
    }

    public static UnityEngine.Texture2D loadTextrueFromCache(string url, string picName)
    {
        if (cacheCheck(UnityEngine.Application.persistentDataPath + "/cache/pic", picName))
        {
            UnityEngine.Debug.Log("从缓存中加载文件");
            // The 4x4 size is a placeholder; LoadImage resizes the texture to the image.
            UnityEngine.Texture2D texture2D = new UnityEngine.Texture2D(4, 4, UnityEngine.TextureFormat.RGBA32, false);
            // A file that can't be read counts as a miss, so the picture is downloaded again.
            if (!texture2D.LoadImage(loadFromCache(UnityEngine.Application.persistentDataPath + "/cache/pic/" + picName)))
                return null;
            return texture2D;
        }
        else
        {
            UnityEngine.Debug.Log("需要从网络中进行加载");
            return null;
        }
    }

    public static bool cacheCheckIsFull()
    {
        string[] files = Directory.GetFiles(UnityEngine.Application.persistentDataPath + "/cache/pic/");
        if (files.Length < 20)
            return false;
        else
            return true;
    }

    public static void buildPNG(UnityEngine.Texture2D tex, string name)
    {
        // Any exception while encoding or writing is logged, not thrown, so the picture is simply
        // not cached.
        try
        {
            byte[] bytes = tex.EncodeToPNG();
            File.WriteAllBytes(UnityEngine.Application.persistentDataPath
            + "/cache/pic/" + name, bytes);
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.Log("磁盘空间已满");
            UnityEngine.Debug.Log(e);
        }
    }

    public static void setPicToLocal(UnityEngine.Texture2D tex, string name)
    {

        if (cacheCheckIsFull())
        {
            // Picks the file with the earliest creation time, keeping the first listed on ties
            // since the comparison is strict, and removes just that one before writing.
            string[] files = Directory.GetFiles(UnityEngine.Application.persistentDataPath + "/cache/pic/");
            System.DateTime time = File.GetCreationTime(files[0]);
            string deletePath = files[0];
            for (int index = 0; index < files.Length; index++)
            {
                if (System.DateTime.Compare(time, File.GetCreationTime(files[index])) > 0)
                {
                    time = File.GetCreationTime(files[index]);
                    deletePath = files[index];
                }
            }
            File.Delete(deletePath);
        }
        buildPNG(tex, name);
    }


    public static void delPrePic()
    {
        // Ensures the preview folder exists, then deletes every file in it; subfolders are left
        // alone.
        if (!Directory.Exists(UnityEngine.Application.persistentDataPath + "/web/img/preimg"))
            Directory.CreateDirectory(UnityEngine.Application.persistentDataPath + "/web/img/preimg");
        string[] files = Directory.GetFiles(UnityEngine.Application.persistentDataPath + "/web/img/preimg/");
        for (int index = 0; index < files.Length; index++)
        {
            string deletePath = files[index];
            File.Delete(deletePath);
        }
    }

    public static void setPrePicToLocal(UnityEngine.Texture2D tex, string name)
    {
        // Writes the texture as PNG into the preview folder, replacing a file of the same name;
        // unlike buildPNG, errors here are not caught.
        byte[] bytes = tex.EncodeToPNG();
        File.WriteAllBytes(UnityEngine.Application.persistentDataPath
                               + "/web/img/preimg/" + name, bytes);
    }

}
