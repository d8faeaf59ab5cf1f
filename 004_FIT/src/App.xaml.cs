using System.Diagnostics;
using System.Resources;
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Net.NetworkInformation;
namespace FIT
{
    public partial class App : Application
    {
        /// <summary>
        /// Obdrží RootFrame z aplikace!
        /// </summary>
        public PhoneApplicationFrame RootFrame { get; private set; }

        /// <summary>
        /// Konstruktor třídy App.
        /// </summary>
        public App()
        {
            // Obsluha neočekávaných výjimek.
            UnhandledException += Application_UnhandledException;

            // Inicializace standardních komponent Silverlight v aplikaci.
            InitializeComponent();

            // Inicializace telefonní aplikace (včetně grafického nastavení).
            InitializePhoneApplication();

            // Nastavení platformně závislé mřížky pro profilování.
            if (Debugger.IsAttached)
            {
                // Zobrazení informace  aktuálním počtu snímků v jedné sekundě.
                Current.Host.Settings.EnableFrameRateCounter = true;

                // Vypnutí automatického zamknutí obrazovky během ladění.
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }
        }

        // Kód prováděný při spuštění aplikace.
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {

        }

        // Kód prováděný při aktivaci aplikace.
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {

        }

        // Kód prováděný při deaktivaci aplikace.
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {

        }

        // Kód prováděný při ukončení aplikace.
        private void Application_Closing(object sender, ClosingEventArgs e)
        {

        }

        // Kód prováděný při selhání navigace.
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
           // Breaks only with a debugger attached. Otherwise the failure is left unhandled.
           if (Debugger.IsAttached)
            {
                // Při selhání navigace se zastaví ladicí program.
                Debugger.Break();
            }
        }

        // Kód prováděný při výskytu neočekávaných chyb.
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // e.Handled is never set, so outside the debugger the exception still ends the
            // application.
            if (Debugger.IsAttached)
            {
                // Při neošetřené výjimce se zastaví ladicí program.
                Debugger.Break();
            }
        }

        #region Inicializace telefonní aplikace

        // Zabránění dvojí inicializaci.
        private bool phoneApplicationInitialized = false;

        // Do této metody nepřidávejte další kód.
        private void InitializePhoneApplication()
        {
            // Repeated calls do nothing, so the frame and its handlers are set up only once.
            if (phoneApplicationInitialized)
                return;

            // Vytvoření Frame, ale zatím se nenastaví jako RootVisual. Tím se umožní 
            // pozastavení obrazovky se spouštějící obrazovkou, dokud se aplikace nenačte.
            RootFrame = new TransitionFrame();
            // Toolkit page transitions, such as the one AddSchedule sets, play only inside a
            // TransitionFrame. The frame becomes RootVisual only after its first navigation, so
            // the splash screen stays visible until the first page has loaded.
            RootFrame.Navigated += CompleteInitializePhoneApplication;
            // Zajištění změny navigace v případě chyb.
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

         
            // Dokončení inicializace.
            phoneApplicationInitialized = true;
        }

        // Do této metody nepřidávejte další kód.
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // Nastavení Frame jako RootVisual.
            //Aktivace garbage collectoru před spuštěním jen pro jistotu :-)
            System.GC.Collect();
            // Blocks until all pending finalizers have run, before the frame is shown.
            System.GC.WaitForPendingFinalizers();

            // The handler unsubscribes itself below, so this assignment happens only on the first
            // navigation.
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Uvolnění RootFrame pro obsluhu událostí
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }
        #endregion
        
        private void Button_Click(object sender, RoutedEventArgs e)
        {

        }

        
    }
}
