/*
 * Writes a byte array to a file path, first creating the parent folders named before the last
 * forward slash.
 */
using UnityEngine;
using System.IO;

public class FileUtil {
	public static void write(string fileUrl, byte[] data) {
		/* 获取文件上级目录 */
		int index = fileUrl.LastIndexOf("/");
		// A path with no forward slash gives an empty folder name, and no folder is created.
		string path = index >= 0 ? fileUrl.Substring(0, index) : string.Empty;
		if (!Directory.Exists(path) && path != null && !path.Equals(string.Empty)) {
			Directory.CreateDirectory(path);
		}

		/* 用URL里文件名字写入到新文件 */
		File.WriteAllBytes(fileUrl, data);
	}
}
