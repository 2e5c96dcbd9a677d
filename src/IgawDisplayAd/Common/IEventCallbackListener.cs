/*
 * Receives display-ad events: load success, load failure with code and message, and close.
 */
namespace IgawDisplayAd.Common
{
	internal interface IEventCallbackListener
	{
		void AdLoadSuccess();
		
		void AdLoadFailed(int errorCode, string errorMessage);
		
		void AdClose();
	}
}
