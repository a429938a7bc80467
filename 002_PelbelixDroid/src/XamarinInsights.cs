/*
 * Holds one string constant, ApiKey, for code in this assembly.
 */
namespace Pelbelix.Droid
{
	class XamarinInsights
	{
		public const string ApiKey = "YOUR_XAMARIN_INSIGHTS_API_KEY";
	}
}
