using System;
using System.Diagnostics;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Emoji
{
    public partial class App : Application
    {
        #region trial support
        public static string APP_EMAIL = "support@apps.example";
        public static string APP_VERSION = "v1.0";
        #endregion

        /// <summary>
        /// Provides easy access to the root frame of the Phone Application.
        /// </summary>
        /// <returns>The root frame of the Phone Application.</returns>
        public PhoneApplicationFrame RootFrame { get; private set; }

        /// <summary>
        /// Constructor for the Application object.
        /// </summary>
        public App()
        {
            // Global handler for uncaught exceptions. 
            UnhandledException += Application_UnhandledException;

            // Standard Silverlight initialization
            InitializeComponent();

            // Phone-specific initialization
            InitializePhoneApplication();

            // Show graphics profiling information while debugging.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                // Prevent the screen from turning off while under the debugger by disabling
                // the application's idle detection.
                // Caution:- Use this under debug mode only. Application that disables user idle detection will continue to run
                // and consume battery power when the user is not using the phone.
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }

        }

        // Code to execute when the application is launching (eg, from Start)
        // This code will not execute when the application is reactivated
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
        }

        // Code to execute when the application is activated (brought to foreground)
        // This code will not execute when the application is first launched
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
        }

        // Code to execute when the application is deactivated (sent to background)
        // This code will not execute when the application is closing
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
        }

        // Code to execute when the application is closing (eg, user hit Back)
        // This code will not execute when the application is deactivated
        private void Application_Closing(object sender, ClosingEventArgs e)
        {
            // Assumes the frame's current content is MainPage; closing while on another page makes
            // this cast throw.
            var page = ((PhoneApplicationFrame)Application.Current.RootVisual).Content;
            ((MainPage)page).SaveFavorities();
        }

        // Code to execute if a navigation fails
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            // A failing main page is left to the unhandled-exception handler: going back to it
            // would fail again, over and over.
            if (e.Uri.OriginalString == "/MainPage.xaml")
                return;
            // Marking the failure handled and going back to the main page keeps a bad navigation
            // from ending the app.
            e.Handled = true;
            ((PhoneApplicationFrame)sender).Navigate(new Uri("/MainPage.xaml", UriKind.RelativeOrAbsolute));
        }

        //Processing of exceptions that are not caught
        void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // The exception is marked handled so the app stays alive while the user decides
            // whether to report it.
            e.Handled = true;
            // The prompt is queued on the dispatcher so the message box and e-mail task open on
            // the UI thread after the handler returns.
            RootFrame.Dispatcher.BeginInvoke(delegate
            {
                string shortMessage =string.Format("There has been an unexpected error.\n"+ ":( Do you want to report it?");
                MessageBoxResult result = MessageBox.Show(shortMessage, "Caution: Terrain", MessageBoxButton.OKCancel);
                if (result == MessageBoxResult.OK)
                {
                    // The body starts with blank lines so the user can describe what happened
                    // above the diagnostic details.
                    string message = string.Format("Please explain how this happened...\n\n\n\nApp version: {0}\nDevice: {1}\nError information: {2}\n{3}\n\n", APP_VERSION, Settings.DeviceInfo, e.ExceptionObject.Message, e.ExceptionObject.StackTrace);
                    string subject = string.Format("{0} {1} {2}", "Emoti", e.ExceptionObject.GetType().Name, APP_VERSION);
                    Settings.SendEmail(APP_EMAIL, subject, message);
                }
            });
        }

        #region Phone application initialization

        // Avoid double-initialization
        private bool phoneApplicationInitialized = false;

        // Do not add any additional code to this method
        private void InitializePhoneApplication()
        {
            // This guard makes repeat calls do nothing, so the frame and its handlers are created
            // only once.
            if (phoneApplicationInitialized)
                return;

            // Create the frame but don't set it as RootVisual yet; this allows the splash
            // screen to remain active until the application is ready to render.
            RootFrame = new PhoneApplicationFrame();
            // RootVisual is set only after the first navigation completes, so the splash screen
            // stays up until then.
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // Handle navigation failures
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            // Ensure we don't initialize again
            phoneApplicationInitialized = true;
        }

        // Do not add any additional code to this method
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // Set the root visual to allow the application to render
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Remove this handler since it is no longer needed
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        #endregion
    }
}
