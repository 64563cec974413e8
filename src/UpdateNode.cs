/// <summary>
/// Holds a version string and an untyped list that starts out empty.
/// </summary>
public class UpdateNode {
	public string version;
	public System.Collections.ArrayList arr;

	public UpdateNode(string version) {
		this.version = version;
		this.arr = new System.Collections.ArrayList();
	}
}
