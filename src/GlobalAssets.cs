using System;
using System.IO;
using System.Net;
using System.Threading;

[System.Serializable]
public class GlobalAssets
{
	[System.NonSerialized]
	public static NetWork netWork = new NetWork();

	/// <summary>
	/// Downloads one file at a time on a background thread. workMessage is "downLoadFileToLocal"
	/// while it runs; then errorMessage is "" on success, "404" when the file is not found,
	/// "中断下载" when the transfer is cut off and "错误发生" on any other error. The file is written
	/// only when the whole of it has arrived.
	/// </summary>
	public class NetWork
	{
		public volatile string workMessage = string.Empty;
		public volatile string errorMessage = string.Empty;
		public volatile float progress;

		public virtual void downLoadFileToLocal(string url, string path)
		{
			errorMessage = string.Empty;
			progress = 0;
			workMessage = "downLoadFileToLocal";
			Thread thread = new Thread(() => download(url, path));
			thread.IsBackground = true;
			thread.Start();
		}

		private void download(string url, string path)
		{
			byte[] bytes = null;
			try
			{
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
				request.Proxy = null;
				using (WebResponse response = request.GetResponse())
				using (Stream stream = response.GetResponseStream())
				using (MemoryStream data = new MemoryStream())
				{
					long length = response.ContentLength;
					byte[] buffer = new byte[65536];
					int count;
					while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
					{
						data.Write(buffer, 0, count);
						if (length > 0)
							progress = (float)data.Length / length;
					}
					bytes = data.ToArray();
				}
				FileUtil.write(path, bytes);
				progress = 1;
			}
			catch (WebException e)
			{
				HttpWebResponse response = e.Response as HttpWebResponse;
				errorMessage = response != null && response.StatusCode == HttpStatusCode.NotFound ? "404" : "错误发生";
			}
			catch (IOException) when (bytes == null)
			{
				errorMessage = "中断下载";
			}
			catch (Exception)
			{
				errorMessage = "错误发生";
			}
			workMessage = string.Empty;
		}
	}
}
