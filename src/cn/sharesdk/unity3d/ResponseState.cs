/*
 * Numbered outcomes a response can carry: begin, success, failure, cancellation.
 */
namespace cn.sharesdk.unity3d
{
	public enum ResponseState
	{
		Begin = 0,
		Success = 1,
		Fail = 2,
		Cancel = 3
	}
}
