/*
 * Lists every scheduled notification the phone's ScheduledActionService holds.
 */
using System.Linq;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Scheduler;

namespace FIT
{
    /// <summary>
    /// Úkoly: naplánovaná upozornění, která počítá dlaždice Úkoly.
    /// </summary>
    public partial class ReminderFIT : PhoneApplicationPage
    {
        public ReminderFIT()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            // The list reloads on each visit, so reminders added or removed elsewhere show on
            // return; ToList takes a snapshot.
            reminderList.ItemsSource = ScheduledActionService.GetActions<ScheduledNotification>().ToList();
        }
    }
}
