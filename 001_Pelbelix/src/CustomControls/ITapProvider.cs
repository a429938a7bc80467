/*
 * Declares a contract for controls that expose a settable image source string.
 */
namespace Pelbelix.CustomControls
{
	public interface ITapProvider
	{
		string ImageSource { get; set;}
	}
}
