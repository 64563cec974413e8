/// <summary>
/// Pairs a file name with a file URL, both set by the constructor.
/// </summary>
public class UpdateInfo {
	public string fileName;
	public string fileUrl;

	public UpdateInfo(string fileName, string fileUrl) {
		this.fileName = fileName;
		this.fileUrl = fileUrl;
	}
}
