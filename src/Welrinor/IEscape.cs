namespace Welrinor
{
	/// <summary>
	/// Something the back key closes; it registers with WelrinorEscape while shown.
	/// </summary>
	public interface IEscape
	{
		void Escaped();
	}
}
