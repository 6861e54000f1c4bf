namespace Lantaro.MyChild.School
{
	/// <summary>
	/// A request whose fields go in the URL query, "?" included.
	/// </summary>
	public interface IGetParamsConvertible
	{
		string ToParamURLString();
	}
}
