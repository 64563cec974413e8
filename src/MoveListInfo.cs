/// <summary>
/// Holds one file's name, a streaming-assets URL and a persistent-data path, all set by the
/// constructor.
/// </summary>
public class MoveListInfo {

	public string fileName;
	public string streamingAssetsUrl;
	public string persistentDataPath;

	public MoveListInfo(string fileName, string streamingAssetsUrl, string persistentDataPath) {
		this.fileName = fileName;
		this.streamingAssetsUrl = streamingAssetsUrl;
		this.persistentDataPath = persistentDataPath;
	}
}
