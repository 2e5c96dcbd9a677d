/*
 * Receives two popup events: a popup click and a cancel-button click.
 */
namespace IgaworksUnityAOS.IgawLiveOpsPopupEventManager
{
	internal interface IgawLiveOpsPopupUnityEventListener
	{
		void onPopupClick ();
		void onCancelPopupBtnClick ();
	}
}
