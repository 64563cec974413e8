/*
 * Performs blocking HTTP GET requests, returning the body as UTF-8 text or saving it through
 * FileUtil.write. Any failure is logged and replaced by a plain exception with a fixed message, so
 * callers lose the original exception type.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using UnityEngine;

public class NetUtil
{
    public static string doGetXml(string url)
    {
        Stream stream = null;
        StreamReader reader = null;
        HttpWebRequest request = null;
        WebResponse response = null;
        try
        {
            request = (HttpWebRequest)WebRequest.Create(url);
            // A null Proxy sends the request directly, without looking up a system proxy.
            request.Proxy = null;
            response = request.GetResponse();
            stream = response.GetResponseStream();
            reader = new StreamReader(stream, Encoding.GetEncoding("utf-8"));
            return reader.ReadToEnd();
        }
        catch (Exception e)
        {
            Debug.Log(e);
            throw new Exception("网络异常");
        }
        finally
        {
            if (stream != null)
            {
                stream.Close();
            }
            if (reader != null)
            {
                reader.Close();
            }
        }
    }
    /// <summary>
    /// Fetches a URL with GET into a local file, creating its folders; fails as doGetXml does.
    /// </summary>
    public static void doGetFile(string url, string localPath)
    {
        // Errors raised while writing the local file are also caught here and reported with the
        // same network message.
        try
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Proxy = null;
            using (WebResponse response = request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            using (MemoryStream data = new MemoryStream())
            {
                // The whole body is buffered in memory before writing, so a failed download never
                // leaves a partial file.
                stream.CopyTo(data);
                FileUtil.write(localPath, data.ToArray());
            }
        }
        catch (Exception e)
        {
            Debug.Log(e);
            throw new Exception("网络异常");
        }
    }
}
