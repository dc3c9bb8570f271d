/// <summary>
/// 値の範囲（min～max）
/// </summary>
public class MyRangeAttribute : System.Attribute
{
	public readonly float min;
	public readonly float max;

	/// <summary>
	/// Keeps both bounds as given; nothing checks that min is at most max.
	/// </summary>
	public MyRangeAttribute(float min, float max)
	{
		this.min = min;
		this.max = max;
	}
}
