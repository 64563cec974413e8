using System.IO;
using System.IO.Compression;

public class ZipUtil
{
	/// <summary>
	/// Extracts a zip, overwriting files already there, into folder, or into the zip's own folder
	/// when folder is empty.
	/// </summary>
	public static void unZipFile(string zipFile, string folder)
	{
		if (folder == null || folder.Equals(string.Empty))
			folder = Path.GetDirectoryName(zipFile);
		ZipFile.ExtractToDirectory(zipFile, folder, true);
	}
}
