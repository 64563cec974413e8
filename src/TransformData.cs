/// <summary>
/// A picture's saved placement: the scale (a, d) and offset (tx, ty) of a 2D matrix on the
/// 520-unit canvas the server keeps.
/// </summary>
[System.Serializable]
public class TransformData
{
	public double a;
	public double d;
	public double tx;
	public double ty;

	public TransformData(double a, double d, double tx, double ty)
	{
		this.a = a;
		this.d = d;
		this.tx = tx;
		this.ty = ty;
	}
}
