/*
 * Event data carrying a message for an ad that failed to load.
 */
namespace GoogleMobileAds.Api
{
    using System;

    public class AdFailedToLoadEventArgs : System.EventArgs
    {
        public string Message { get; set; }
    }
}
