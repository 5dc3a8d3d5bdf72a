namespace Quadato.Core.Api.Worksheet
{
	/// <summary>
	/// Quantities an element is ordered in.
	/// </summary>
	public static class QuantityTypes
	{
		public const int Single = 1;
	}
}
