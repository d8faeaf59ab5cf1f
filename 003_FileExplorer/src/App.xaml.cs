/*
 * Creates the phone frame at startup and waits for its first navigation before making it the
 * application's root visual. The four lifecycle handlers are empty.
 */
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace FileExplorer
{
    public partial class App : Application
    {
        /// <summary>
        /// The root frame of the Phone Application.
        /// </summary>
        public static PhoneApplicationFrame RootFrame { get; private set; }

        public App()
        {
            InitializeComponent();

            // The frame is kept in the static RootFrame so other code can reach it, but nothing is
            // shown until it has navigated once.
            RootFrame = new PhoneApplicationFrame();
            RootFrame.Navigated += CompleteInitializePhoneApplication;
        }

        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
        }

        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
        }

        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
        }

        private void Application_Closing(object sender, ClosingEventArgs e)
        {
        }

        // Set the root visual once the first page is there
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            RootVisual = RootFrame;
            // Unsubscribing makes this a one-time step, so later page navigations never reassign
            // RootVisual.
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }
    }
}
