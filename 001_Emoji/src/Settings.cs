/*
 * Holds the app's static helpers for licensing, stored settings and launch-count prompts. Whether
 * the build is Pro, and so whether ads show, comes from the Title attribute of the packaged
 * manifest, cached in APP_TITLE, combined with the store trial flag. Typed reads and writes go
 * through the application's isolated storage settings, and every write is saved at once. Each
 * PerformCheck call shows or hides the ad control, counts one launch, and then picks between a
 * rating prompt and an ad prompt, whose answers are recorded under the same storage keys.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;
using System.Windows.Controls;
using System.IO.IsolatedStorage;
using System.Xml;
using Coding4Fun.Phone.Controls;
using Microsoft.Phone.Tasks;
using Microsoft.Phone.Marketplace;
using Microsoft.Phone.Info;
using Microsoft.Phone.Shell;
using Tomers.Phone.Controls;

namespace Emoji
{
    public class Settings
    {
        // The isolated storage settings object.
        static IsolatedStorageSettings myIsolatedSettings = IsolatedStorageSettings.ApplicationSettings;

        #region Trial Mode Detection

        /// <summary>
        /// Asks the store license on every read, so the answer follows a purchase made while the
        /// app runs.
        /// </summary>
        public static bool IsInTrialMode
        {
            get
            {
                LicenseInformation licInfo = new LicenseInformation();
                return licInfo.IsTrial();
            }
        }

        /// <summary>
        /// Cache shared by IsApplicationPro and IsShowAds; an empty value means the manifest has
        /// not been read yet.
        /// </summary>
        public static string APP_TITLE = "";

        /// <summary>
        /// Check if this is the paid version of the app
        /// </summary>
        public static bool IsApplicationPro
        {
            get
            {
                try
                {
                    if (String.IsNullOrEmpty(APP_TITLE))
                    {
                        APP_TITLE = GetAppAttribute("Title");
                    }
                }
                catch(Exception)
                {
                }
                // Pro means the manifest title ends in "Pro", compared case-sensitively.
                return APP_TITLE.EndsWith("Pro");
            }
        }

        public static bool IsShowAds
        {
            get
            {
                try
                {
                    if (String.IsNullOrEmpty(APP_TITLE))
                    {
                        APP_TITLE = GetAppAttribute("Title");
                    }
                }
                catch (Exception)
                {
                }
                // Ads show for any non-Pro title, and also for a Pro title still running as a
                // trial.
                return !APP_TITLE.EndsWith("Pro") || IsInTrialMode;
            }
        }

        /// <summary>
        /// Reads the packaged manifest from the XAP and returns the named attribute of its first
        /// App element, or null when the attribute is absent. It throws FormatException when no App
        /// element exists, and the callers above swallow that.
        /// </summary>
        private static string GetAppAttribute(string attributeName)
        {
            // Load the app manifest
            string uriString = "WMAppManifest.xml";

            string elementName = "App";

            // Load the app manifest
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.XmlResolver = new XmlXapResolver();
            using (XmlReader r = XmlReader.Create(uriString, settings))
            {
                // Leaves the reader on the first App start tag if one exists; otherwise
                // IsStartElement below is false.
                r.ReadToDescendant(elementName);
                if (!r.IsStartElement())
                    throw new FormatException(uriString + " is missing " + elementName);
                return r.GetAttribute(attributeName);
            }
        }

        // Check if the app is installed and not running on emulator
        public static bool IsAppInstalled
        {
            get
            {
                bool appInstalled = false;

                // Any failure to open the header file, such as it not being packaged, leaves the
                // result false.
                try
                {
                    // assume that the presence of the 'WMAppPRHeader.xml' file (containing some statistics included in the standard
                    // app template in Visual Studio 2010) achieves this.
                    string uriPrHeaderString = "WMAppPRHeader.xml";
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.XmlResolver = new XmlXapResolver();
                    // Opening the file successfully is the whole test; its contents are never
                    // read.
                    using (XmlReader r = XmlReader.Create(uriPrHeaderString, settings))
                    { 
                        // if the PR header was found, then this is a deployed XAP rather than one running in the IDE.
                        appInstalled = true;
                        r.Close();
                    }
                }
                catch (Exception)
                {
                }

                return appInstalled;
            }
        }

        public static bool IsXmlPresent
        {
            get
            {
                bool xmlFound = false;

                try
                {
                    // Same open-only test as IsAppInstalled, against a different file name.
                    string uriPrHeaderString = "WPInteropManifest.xml";
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.XmlResolver = new XmlXapResolver();
                    using (XmlReader r = XmlReader.Create(uriPrHeaderString, settings))
                    {
                        xmlFound = true;
                        r.Close();
                    }
                }
                catch (Exception)
                {
                }

                return xmlFound;
            }
        }

        public static bool IsJpgPresent
        {
            get
            {
                bool jpgFound = false;

                try
                {
                    // The image counts as present when a non-null resource stream info comes back;
                    // a thrown exception also leaves the result false.
                    var file = Application.GetResourceStream(new Uri("BatteryIcon.jpg", UriKind.Relative));
                    if (file != null)
                    {
                        jpgFound = true;
                    }
                }
                catch (Exception)
                {
                }

                return jpgFound;
            }
        }

        #endregion

        #region Isolated Storage Setings

        /// <summary>
        /// The stored value is first overwritten with null, then the entry is removed and storage
        /// saved. It returns Remove's result, which is false when the key did not exist.
        /// </summary>
        public static bool Delete(string key)
        {
            if (myIsolatedSettings.Contains(key))
                myIsolatedSettings[key] = null;
            bool removeResult = myIsolatedSettings.Remove(key);
            myIsolatedSettings.Save();
            return removeResult;
        }

        // Get the value of the setting with the specified key. Return default value, if no setting is found.
        public static bool GetValue<T>(string key, out T value, T defaultValue)
        {
            // The type test also rejects a stored null, so an entry holding null falls back to
            // defaultValue. Example: an int stored under the key, read as bool, returns false with
            // the default.
            if (myIsolatedSettings.Contains(key) && myIsolatedSettings[key] is T)
            {
                value = (T)myIsolatedSettings[key];
                return true;
            }
            else
            {
                value = defaultValue;
                return false;
            }
        }
        /// <summary>
        /// Same lookup without the found flag, for callers that only need the value.
        /// </summary>
        public static T GetValue<T>(string key, T defaultValue)
        {
            if (myIsolatedSettings.Contains(key) && myIsolatedSettings[key] is T)
            {
                return (T)myIsolatedSettings[key];
            }
            else
            {
                return defaultValue;
            }
        }

        // Save a setting value for the specified key.
        public static void SetValue<T>(string key, T value)
        {
            // Updates an existing entry, or adds a new one when the key is new.
            if (myIsolatedSettings.Contains(key))
            {
                myIsolatedSettings[key] = value;
            }
            else
            {
                myIsolatedSettings.Add(key, value);
            }

            // Saving on every write persists the value immediately instead of waiting for the app
            // to exit.
            myIsolatedSettings.Save();
        }

        #endregion

        #region Isolated Storage

        public static void CleanStorageRoot(int waitSeconds)
        {
        }

        #endregion
     
        #region Contact Support

        // Send an email message to the developer
        public static void SendEmail(string to, string subject, string body)
        {
            // Show opens the phone's mail composer prefilled with the three values; the user still
            // has to send it.
            var emailComposeTask = new EmailComposeTask();

            emailComposeTask.To = to;
            emailComposeTask.Body = body;
            emailComposeTask.Subject = subject;
            emailComposeTask.Show();
        }

        // Get a String of the hardware ID concatenated with the software version
        public static string DeviceInfo
        {
            get
            {
                try
                {
                    // Yields text like "Maker Model, HW:x, FW:y" from the phone's device status
                    // properties.
                    return String.Format("{0} {1}, HW:{2}, FW:{3}",
                        DeviceStatus.DeviceManufacturer,
                        DeviceStatus.DeviceName,
                        DeviceStatus.DeviceHardwareVersion,
                        DeviceStatus.DeviceFirmwareVersion);
                }
                catch (Exception)
                {
                    // Any failure reading device status gives an empty string rather than an
                    // exception.
                    return String.Empty;
                }
            }
        }

        public static string DeviceKey
        {
            get
            {
                try
                {
                    // Only manufacturer and model, without hardware or firmware versions.
                    return String.Format("{0} {1}",
                        DeviceStatus.DeviceManufacturer,
                        DeviceStatus.DeviceName);
                }
                catch (Exception)
                {
                    return String.Empty;
                }
            }
        }

        #endregion

        #region Rating

        /// <summary>
        /// Storage keys for the prompt logic: launch counter, next rating and ad thresholds, answer
        /// markers, and the launch count at the last ad click.
        /// </summary>
        const string NumberOfAppLaunchesKey = "Rating_numAppLaunches";
        const string RatingNumberNextPromptKey = "Rating_numNextRatingPrompt";
        const string AdNumberNextPromptKey = "Rating_numNextAdPrompt";
        const string RatingMsgPromptKey = "Rating_MsgPrompt";
        const string AdMsgPromptKey = "Ad_MsgPrompt";
        const string AdlastClickedKey = "Adlast_Clicked";

        /// <summary>
        /// Rating starts at 5 launches, and the gap added afterwards is capped at 50; ad prompts
        /// start 15 launches after the last recorded click.
        /// </summary>
        const int PROMT_INTERVAL = 5;
        const int MAX_PROMT_INTERVAL = 50;

        const int AD_PROMT_INTERVAL = 15;


        /// <summary>
        /// Records the current launch count, so the ad countdown restarts from this launch.
        /// </summary>
        public static void AdClicked()
        {
            int numberAppLaunches = 0;
            GetValue<int>(NumberOfAppLaunchesKey, out numberAppLaunches, 0);

            // The value stored is a launch count, not a time.
            SetValue<int>(AdlastClickedKey, numberAppLaunches);
        }

        public static void RateClicked()
        {
            SetValue<bool>(RatingMsgPromptKey, true);
        }

        public static void PerformCheck(UIElement adControl, IApplicationBar applicationBar)
        {
            // Ad visibility is set before any counting, so it applies even on launches that show
            // no prompt.
            Settings.CheckTrialMode(adControl, applicationBar);

            // Defaults apply on the first run: count 0, rating at 5, no click yet, ad gap 15.
            var numberAppLaunches = GetValue<int>(NumberOfAppLaunchesKey, 0);
            var ratingNextPrompt = GetValue<int>(RatingNumberNextPromptKey, PROMT_INTERVAL);
            var lastAdClicked = GetValue<int>(AdlastClickedKey, 0);
            var NextPromptAd = GetValue<int>(AdNumberNextPromptKey, AD_PROMT_INTERVAL);

            // The increment is saved before any prompt shows, so the first call stores 1.
            numberAppLaunches++;
            SetValue<int>(NumberOfAppLaunchesKey, numberAppLaunches);

            // Once RatingMsgPromptKey exists (set by RateClicked), the rating prompt never
            // returns.
            bool showRating = numberAppLaunches >= ratingNextPrompt && !myIsolatedSettings.Contains(Settings.RatingMsgPromptKey);
            // Counts launches since the last ad click, not in total. Example: click at launch 10
            // with gap 15 makes launch 25 the first eligible one.
            bool showAd = (numberAppLaunches - lastAdClicked >= NextPromptAd) && !myIsolatedSettings.Contains(Settings.AdMsgPromptKey) && Settings.IsShowAds;

            string message;
            if (showRating)
            {
                // The threshold doubles until the added step reaches 50: 5, 10, 20, 40, 80, then
                // 130, 180 and on.
                ratingNextPrompt += Math.Min(ratingNextPrompt, MAX_PROMT_INTERVAL);
                SetValue<int>(RatingNumberNextPromptKey, ratingNextPrompt);

                message = "Would you like to rate and review this app now?";

                // The else-if below means at most one prompt per launch, and rating wins when both
                // are due.
                NotificationBox.ShowAgain("Rating", message, "Ask me later", false, (Surpressed) => { }, "Rating_MsgPrompt__1",
                    new NotificationBoxCommand("Yes", () =>
                    {
                        // Accepting a rating also counts as an ad click, which pushes the next ad
                        // prompt back.
                        RateClicked();
                        AdClicked();
                        new MarketplaceReviewTask().Show();
                    }),
                    new NotificationBoxCommand("No", () =>
                    {
                        // Declining removes any rating marker, so the prompt returns when the next
                        // threshold is reached.
                        Delete(RatingMsgPromptKey);
                    }));
            }
            else if (showAd)
            {
                // The ad gap doubles up to 65 launches: 15, 30, 60, 65.
                NextPromptAd = Math.Min(NextPromptAd*2, AD_PROMT_INTERVAL*4+5);
                SetValue<int>(AdNumberNextPromptKey, NextPromptAd);

                message = "If you like the app, please support us by clicking ads once in a while. Thanks!";

                NotificationBox.ShowAgain("Enjoying the app?", message, "Remind me later", false, (Surpressed) => { }, "Ad_MsgPrompt__1",
                    new NotificationBoxCommand("Yes", () =>
                    {
                        // Storing any value under this key stops later ad prompts, since showAd
                        // only checks that the key exists.
                        SetValue<bool>(AdMsgPromptKey, false);
                    }),
                    new NotificationBoxCommand("No", () =>
                    {
                        // This branch restarts the ad count from now, resets the gap to 15 and
                        // removes the marker, so prompts keep coming.
                        AdClicked();
                        SetValue<int>(AdNumberNextPromptKey, AD_PROMT_INTERVAL);
                        Delete(AdMsgPromptKey);
                    }));
            }
        }

        /// <summary>
        /// Needs both arguments non-null; applicationBar is only used when ads are hidden.
        /// </summary>
        private static void CheckTrialMode(UIElement adControl, IApplicationBar applicationBar)
        {   // hide Ad and remove RemoveAds-AppBar in Pro version
            if (IsShowAds)
            {
                adControl.Visibility = Visibility.Visible;
            }
            else
            {
                adControl.Visibility = Visibility.Collapsed;

                // Every menu item is cast to ApplicationBarMenuItem, and only the first whose text
                // contains "remove ads" is removed.
                foreach (var item in applicationBar.MenuItems)
                {
                    if (((ApplicationBarMenuItem)item).Text.Contains("remove ads"))
                    {
                        applicationBar.MenuItems.Remove(item);
                        // Stops the loop right after the removal, so enumeration never continues
                        // over the changed collection.
                        break;
                    }
                }
            } // end else
        }

        #endregion
    }
}
