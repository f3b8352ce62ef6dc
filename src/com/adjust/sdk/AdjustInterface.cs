/*
 * Declares the Adjust SDK's environment and log-level enums, the IAdjust interface that platform
 * bindings implement for lifecycle, event tracking and attribution, and a tag enum for binary JSON
 * nodes.
 */
using System;

namespace com.adjust.sdk
{
    public enum AdjustEnvironment
    {
        Sandbox,
        Production
    }

    public enum AdjustLogLevel
    {
        /// <summary>
        /// Levels rise in severity from Verbose to Assert, and Suppress has the highest value.
        /// </summary>
        Verbose = 1,
        Debug = 2,
        Info = 3,
        Warn = 4,
        Error = 5,
        Assert = 6,
        Suppress = 7
    }

    public interface IAdjust
    {
        // lifecycle functions
        bool isEnabled();
        void onPause();
        void onResume();
        void sendFirstPackages();
        void setEnabled(bool enabled);
        void setOfflineMode(bool enabled);
        void setDeviceToken(string deviceToken);

        // activity functions
        void start(AdjustConfig adjustConfig);
        void trackEvent(AdjustEvent adjustEvent);

        // attribution functions
        string getIdfa();
        void setReferrer(string referrer);
        void getGoogleAdId(Action<string> onDeviceIdsRead);
    }

    public enum JSONBinaryTag
    {
        Array = 1,
        Class = 2,
        Value = 3,
        IntValue = 4,
        DoubleValue = 5,
        BoolValue = 6,
        FloatValue = 7,
    }
}
