/*
 * Adjust SDK operations: start with a config, pause, resume, enable, go offline, track events, and
 * read device identifiers, with the Google ad ID delivered through a callback.
 */
using System;

namespace com.adjust.sdk
{
    public interface IAdjust
    {
        bool isEnabled();
        void onPause();
        void onResume();
        void setEnabled(bool enabled);        
        void setOfflineMode(bool enabled);
        void start(AdjustConfig adjustConfig);
        void trackEvent(AdjustEvent adjustEvent);
        void setDeviceToken(string deviceToken);
        string getIdfa();
        void setReferrer(string referrer);
        void getGoogleAdId(Action<string> onDeviceIdsRead);
    }
}
