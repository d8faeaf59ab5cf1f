/*
 * Drives an emoji keyboard page for writing a text message. A 5 by 10 grid of text cells is filled
 * either from a base64 byte table cut into 4-byte UTF-8 slots per page, or from the frequently
 * used keys that Favorities keeps, and page buttons labelled F, 1, 2 and so on switch between
 * them. Tapping a cell inserts its text into Body at the caret and records it as used. App bar
 * handlers pass the message to SMS, clipboard, mail and store tasks. LoadEmojis must run first
 * because it builds the cells, page buttons and statusText that the other methods index, and
 * currentpage tracks which button is highlighted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;
using System.Text;
using Microsoft.Advertising;

namespace Emoji
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// The grid has 50 cells, and they are the first 50 children of Emojis in row-major order,
        /// so cell (i, j) is at index i * NUM_COLS + j.
        /// </summary>
        private const int NUM_ROWS = 5;
        private const int NUM_COLS = 10;

        /// <summary>
        /// LoadEmojis reads this byte table, taking 50 slots of 4 bytes for each page.
        /// </summary>
        String allstr = "8J+YhPCfmIrwn5iDAOKYuvCfmInwn5iN8J+YmPCfmJrwn5iz8J+YjPCfmIHwn5ic8J+YnfCfmJLwn5iP8J+Yk/CfmJTwn5ie8J+YlvCfmKXwn5iw8J+YqPCfmKPwn5ii8J+YrfCfmILwn5iy8J+YsfCfmKDwn5ih8J+YqvCfmLfwn5G/8J+RvfCfkpvwn5KU8J+Sk/CfkpgA4pyo8J+Mn/CfkqIA4p2VAOKdlPCfkqTwn5Ko8J+SpvCfjrbwn4618J+UpfCfkqnwn5GN8J+RjvCfkYzwn5GKAOKcigDinIzwn5GLAOKci/CfkZDwn5GG8J+Rh/CfkYnwn5GI8J+ZjPCfmY8A4pid8J+Rj/Cfkqrwn5q28J+Pg/Cfkavwn5KD8J+Rr/CfmYbwn5mF8J+SgfCfmYfwn5KP8J+SkfCfkobwn5KH8J+ShfCfkabwn5Gn8J+RqfCfkajwn5G28J+RtfCfkbTwn5Gx8J+RsvCfkbPwn5G38J+RrvCfkbzwn5G48J+SgvCfkoDwn5Gj8J+Si/CfkYTwn5GC8J+RgPCfkYPwn46N8J+SnfCfjo7wn46S8J+Ok/Cfjo/wn46G8J+Oh/CfjpDwn46R8J+Og/CfjoXwn46E8J+OgfCflJTwn46J8J+OiPCfkr/wn5OA8J+Tt/CfjqXwn5K78J+TuvCfk7Hwn5OgAOKYjvCfk6Lwn5Oj8J+Tu/Cfk6EA4p6/8J+UjfCflJPwn5SS8J+UkQDinILwn5So8J+SofCfk7Lwn5uA8J+avfCfkrrwn5Kw8J+UsfCfmqzwn5Kj8J+Uq/Cfkorwn5KJ8J+PiPCfj4Dwn46+AOKbs/CfjrHwn4+K8J+PhPCfjr/wn4+G8J+RvvCfjq/wn4CE8J+OrPCfk53wn5OW8J+OqPCfjqTwn46n8J+OuvCfjrfwn4648J+Rn/CfkaHwn5Gg8J+RovCfkZXwn5GU8J+Rl/CfkZjwn5GZ8J+OgPCfjqnwn5GR8J+RkvCfjILwn5K88J+RnPCfkoTwn5KN8J+SjgDimJXwn4218J+NuvCfjbvwn4248J+NtvCfjbTwn42U8J+Nn/CfjZ3wn42b8J+NsfCfjaPwn42Y8J+NmfCfjZjwn42a8J+NnPCfjbLwn42e8J+Ns/CfjaLwn42h8J+NpvCfjafwn46C8J+NsPCfjY7wn42K8J+NifCfjZPwn42G8J+NhfCfj6Dwn4+r8J+PovCfj6Pwn4+l8J+PpvCfj6rwn4+p8J+PqPCfkpIA4puq8J+PrPCfjIfwn4yG8J+Pp/Cfj6/wn4+wAOKbuvCfj63wn5e88J+Xu/CfjITwn4yF8J+Mg/Cfl73wn4yI8J+OoQDim7Lwn46i8J+aovCfmqQA4pu1AOKciPCfmoDwn5qy8J+amfCfmpfwn5qV8J+ajPCfmpPwn5qS8J+akfCfmprwn5qD8J+aifCfmoTwn5qF8J+OqwDim73wn5qlAOKaoPCfmqfwn5Sw8J+OsPCfmo/wn5KIAOKZqPCfj4Hwn46M8J+Gl/CfhpXwn5Sd8J+GmfCfhpLwn46m8J+IgfCfk7bwn4i18J+Is/CfiZDwn4i58J+Ir/CfiLrwn4i28J+ImvCfiLfwn4i48J+IgvCfmrvwn5q58J+auvCfmrzwn5qt8J+FvwDimb/wn5qH8J+avgDjipnwn5Se8J+GlADinLMA4py08J+Sn/Cfhprwn5Oz8J+TtPCfkrnwn5Kx8J+Ur/CfhbDwn4Wx8J+GjvCfhb7wn5Sy8J+UtPCflLPwn5Wb8J+VkPCflZHwn5WS8J+Vk/CflZTwn5WV8J+VlvCflZfwn5WY8J+VmfCflZo=";

        // actual pages: big + normal
        private ScaleTransform big = new ScaleTransform();
        /// <summary>
        /// A new ScaleTransform has scale 1, so assigning it returns a cell to normal size. big is
        /// shared by all cells, and its centre is moved to whichever cell is pressed.
        /// </summary>
        private ScaleTransform normal = new ScaleTransform();

        Random random = new Random();

        Favorities favorities = new Favorities();

        /// <summary>
        /// Index in Pages.Children of the highlighted button: 0 is the favourites button, and n
        /// shows emoji page n - 1.
        /// </summary>
        int currentpage = 1;
        /// <summary>
        /// Set once LoadEmojis has built the grid, the buttons and the hint, so that later calls
        /// only refill the cell texts.
        /// </summary>
        bool layoutadded;

        /// <summary>
        /// Limits Settings.PerformCheck to the first Loaded event of this page instance.
        /// </summary>
        bool checkPerformed;

        TextBlock statusText;

        public MainPage()
        {
            InitializeComponent();
            LoadUIComponents();
        }

        /// <summary>
        /// The first emoji page is loaded before the favourites so that the cells exist. If any key
        /// has reached the use threshold, the favourites page replaces it and becomes current;
        /// otherwise page button 1 stays highlighted.
        /// </summary>
        private void LoadUIComponents()
        {
            LoadEmojis(allstr, 0);
            favorities.LoadFavorities();
            List<String> favs = favorities.GetFreqUseds();
            if (favs.Count > 0)
            {
                ApplyFavorities(favs);
                currentpage = 0;
            }
            (this.Pages.Children[currentpage] as Button).Foreground = Application.Current.Resources["PhoneAccentBrush"] as Brush;
        }

        private void LoadEmojis(string emojistr, int page)
        {
            byte[] emojis = System.Convert.FromBase64String(emojistr);
            int CELLSPERPAGE = NUM_ROWS * NUM_COLS;
            // One slot is 4 bytes.
            int numemojis = (emojis.Length / 4);

            // Marks the first call, which is the only one that also creates the hint and sizes
            // big.
            bool emptyfavs = false;
            if (!this.layoutadded)
            {
                layoutadded = true;
                emptyfavs = true;

                // The recipient box gets a numeric keyboard because it holds phone numbers.
                var inputScope = new InputScope();
                var inputScopeName = new InputScopeName();
                inputScopeName.NameValue = InputScopeNameValue.Number;
                inputScope.Names.Add(inputScopeName);
                To.InputScope = inputScope;

                //----------  rows
                for (int i = 0; i < NUM_ROWS; i++)
                    this.Emojis.RowDefinitions.Add(new RowDefinition());

                //----------  columns
                for (int i = 0; i < NUM_COLS; i++)
                    this.Emojis.ColumnDefinitions.Add(new ColumnDefinition());

                //----------  pages

                int numpages = numemojis / CELLSPERPAGE;
                // The page count rounds up. For example, 123 slots give two full pages and one
                // partial page, so 3 pages, and the loop below adds one more button for
                // favourites, 4 in all.
                if (numemojis % CELLSPERPAGE > 0)
                    numpages++;

                for (int i = 0; i < numpages + 1; i++)
                {
                    this.Pages.ColumnDefinitions.Add(new ColumnDefinition());
                    Button btn = new Button();
                    btn.Padding = new Thickness(0);
                    btn.Margin = new Thickness(0);
                    btn.BorderThickness = new Thickness(0, 0, 0, 1);
                    // Button 0 shows F and the others show their index, which page_element_Click
                    // parses back into a page number.
                    btn.Content = (i == 0) ? "F" : "" + i;
                    btn.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
                    btn.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                    btn.FontSize = 26;
                    Grid.SetRow(btn, 0);
                    Grid.SetColumn(btn, i);
                    btn.Click += new RoutedEventHandler(page_element_Click);
                    this.Pages.Children.Add(btn);
                }

                //-----------  create struct
                for (int i = 0; i < NUM_ROWS; i++)
                {
                    for (int j = 0; j < NUM_COLS; j++)
                    {
                        TextBlock text = new TextBlock();
                        text.Padding = new Thickness(0);
                        text.Margin = new Thickness(0);
                        text.Text = "";
                        text.FontSize = 40;
                        Grid.SetRow(text, i);
                        Grid.SetColumn(text, j);

                        // Pressing a cell or moving onto it enlarges it, and releasing it or
                        // leaving it shrinks it. Only release inserts the text.
                        text.MouseLeftButtonDown += new MouseButtonEventHandler(element_MouseLeftButtonDown);
                        text.MouseLeftButtonUp += new MouseButtonEventHandler(element_MouseLeftButtonUp);
                        text.MouseEnter += new MouseEventHandler(element_MouseEnter);
                        text.MouseLeave += new MouseEventHandler(element_MouseLeave);
                        
                        this.Emojis.Children.Add(text);
                    }
                }
            }

            // Byte offset of the page, at 50 slots of 4 bytes per page, so page index 1 starts at
            // byte 200.
            int offset = page * CELLSPERPAGE * 4;

            int start, end;
            String str = "";
            // With an empty table string, str stays empty for every cell, which is how
            // ApplyFavorities blanks the grid.
            bool isNullOrEmpty = String.IsNullOrEmpty(emojistr);
            for (int i = 0; i < NUM_ROWS; i++)
            {
                for (int j = 0; j < NUM_COLS; j++)
                {
                    if (!isNullOrEmpty)
                    {
                        // Example: page index 1, row 1, column 3 gives start = 200 + 13 * 4 = 252
                        // and end = 256.
                        start = offset + (i * NUM_COLS + j) * 4;
                        end = start + 4;
                        // Slots past the end of the table, which can happen on a last partial
                        // page, show nothing.
                        if (start >= emojis.Length)
                            str = "";
                        else
                        {
                            // Leading zero bytes in a slot are skipped, so a slot holding fewer
                            // than 4 bytes of text decodes only those bytes.
                            while (emojis[start] == 0)
                            {
                                start++;
                            }

                            str = Encoding.UTF8.GetString(emojis, start, end - start);
                        }
                    }

                    TextBlock t = this.Emojis.Children[i * NUM_COLS + j] as TextBlock;
                    t.Text = str;
                }
            }

            // The hint spans rows 1 and 2 across all columns and starts hidden; ApplyFavorities
            // shows it when there are no favourites. It is added after the 50 cells, so the cells
            // keep indices 0 to 49.
            if (emptyfavs)
            {
                TextBlock t = new TextBlock();
                t.Padding = new Thickness(0);
                t.Margin = new Thickness(0);
                t.Text = "Your favorites will start appearing here based on usage if you use them more than 2 times.";
                t.FontSize = 24;
                t.TextWrapping = TextWrapping.Wrap;
                Grid.SetRow(t, 1);
                Grid.SetRowSpan(t, 2);
                Grid.SetColumnSpan(t, this.Emojis.ColumnDefinitions.Count);

                t.Visibility = Visibility.Collapsed;
                this.Emojis.Children.Add(t);

                TextBlock el = this.Emojis.Children[0] as TextBlock;
                // Measured during construction, before layout, so the sizes read here may still be
                // zero; a press measures the pressed cell again.
                big.CenterX = el.ActualWidth / 2;
                big.CenterY = el.ActualHeight / 2;
                big.ScaleX = 2;
                big.ScaleY = 2;

                this.statusText = t;
            }
        }

        void favorities_ListChangedEvent(object sender, EventArgs e)
        {
        }

        void element_MouseLeave(object sender, MouseEventArgs e)
        {
            TextBlock element = sender as TextBlock;
            element.RenderTransform = normal;
        }

        /// <summary>
        /// The centre is set to half the cell's rendered size, so a 48 by 56 cell scales around
        /// (24, 28) and grows in place rather than from its top-left corner.
        /// </summary>
        void element_MouseEnter(object sender, MouseEventArgs e)
        {
            TextBlock element = sender as TextBlock;
            big.CenterX = element.ActualWidth / 2;
            big.CenterY = element.ActualHeight / 2;
            element.RenderTransform = big;
        }

        /// <summary>
        /// Gives the same enlargement as on entry, for a press that starts on the cell.
        /// </summary>
        void element_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBlock element = sender as TextBlock;
            big.CenterX = element.ActualWidth / 2;
            big.CenterY = element.ActualHeight / 2;
            element.RenderTransform = big;
        }

        /// <summary>
        /// Release undoes the enlargement, inserts the cell's text and counts it as used, which can
        /// move it up the favourites order.
        /// </summary>
        void element_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            TextBlock element = sender as TextBlock;
            element.RenderTransform = normal;

            InsterText(element.Text);

            this.favorities.EmoUsed(element.Text);
        }

        /// <summary>
        /// A caret at position 0, as in an empty box, appends the text at the end and scrolls to
        /// the bottom. Any other caret position splices the text in at the caret.
        /// </summary>
        private void InsterText(string text)
        {
            if (!String.IsNullOrEmpty(text))
            {
                // start inserting
                if (this.Body.SelectionStart == 0)
                {
                    this.Body.Text += text;
                    BodyScroll.ScrollToVerticalOffset(Body.ActualHeight);
                }
                else
                {
                    // Setting Text resets the caret, so it is put back after the inserted text and
                    // the next tap goes in after this one.
                    int start = this.Body.SelectionStart;
                    this.Body.Text = (this.Body.Text.Substring(0, this.Body.SelectionStart) + text + this.Body.Text.Substring(this.Body.SelectionStart));
                    this.Body.SelectionStart = start + text.Length;
                }
            }
        }

        /// <summary>
        /// Every call saves the usage counts first. With favourites, the first 50 keys fill cells 0
        /// to 49 in count order and the rest are blanked: 3 keys set cells 0 to 2 and clear cells 3
        /// to 49, and keys past the fiftieth are not shown. The hint at index 50 lies beyond both
        /// loops.
        /// </summary>
        private void ApplyFavorities(List<String> list)
        {
            favorities.SaveFavorities();
            if (list.Count == 0)
            {
                // Blanks every cell by passing LoadEmojis an empty table, then shows the hint.
                LoadEmojis("", 0);
                statusText.Visibility = Visibility.Visible;
            }
            else
            {
                statusText.Visibility = Visibility.Collapsed;
                // staring overriding items
                int i = 0;
                foreach (String str in list)
                {
                    if (i < NUM_COLS * NUM_ROWS)
                    {
                        TextBlock t = this.Emojis.Children[i] as TextBlock;
                        t.Text = str;
                        i++;
                    }
                }
                while (i < NUM_COLS * NUM_ROWS)
                {
                    TextBlock t = this.Emojis.Children[i] as TextBlock;
                    t.Text = "";
                    i++;
                }
            }
        }

        /// <summary>
        /// The label F maps to 0, and a label n maps to emoji page index n - 1. Clicking the
        /// current page's button does nothing. Otherwise the page is loaded, the old button goes
        /// back to the normal foreground, the new one takes the accent colour, and currentpage is
        /// updated last, because the line that resets the old colour still reads the old value.
        /// </summary>
        private void page_element_Click(Object sender, RoutedEventArgs e)
        {
            Button page = sender as Button;
            int pageno = 0; // 0 for fav

            if (page.Content.ToString() != "F")
                pageno = int.Parse(page.Content.ToString());

            if (pageno == currentpage)
                return;

            if (pageno > 0)
            {
                // The hint is hidden because an emoji page fills the grid.
                this.statusText.Visibility = Visibility.Collapsed;
                LoadEmojis(allstr, pageno - 1);
            }
            else
            {
                List<String> favs = favorities.GetFreqUseds();
                ApplyFavorities(favs);
            }

            (this.Pages.Children[currentpage] as Button).Foreground = Application.Current.Resources["PhoneForegroundBrush"] as Brush;
            page.Foreground = Application.Current.Resources["PhoneAccentBrush"] as Brush;

            currentpage = pageno;
        }

        private void RoundButton_Click(object sender, RoutedEventArgs e)
        {
            PhoneNumberChooserTask pnt = new PhoneNumberChooserTask();
            pnt.Completed += new EventHandler<PhoneNumberResult>(pnt_Completed);
            pnt.Show();
        }

        /// <summary>
        /// Each chosen number is appended with a "; " separator, so several numbers can be picked
        /// in turn.
        /// </summary>
        void pnt_Completed(object sender, PhoneNumberResult e)
        {
            if (e.TaskResult == TaskResult.OK)
            {
                if (String.IsNullOrEmpty(this.To.Text))
                    this.To.Text = e.PhoneNumber + "; ";
                else
                    this.To.Text = this.To.Text + e.PhoneNumber + "; ";
            }
        }

        private void Body_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Length counts UTF-16 code units, so an emoji stored as a surrogate pair adds 2.
            CharCount.Text = "Count: " + (Body.Text.Length);
        }

        private void ApplicationBarSend__Click(object sender, EventArgs e)
        {
            SmsComposeTask smsComposeTask = new SmsComposeTask();

            smsComposeTask.Body = this.Body.Text;
            smsComposeTask.To = this.To.Text;

            smsComposeTask.Show();
        }

        private void ApplicationBarCopy_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(this.Body.Text);
        }

        private void ApplicationBarHide_Click(object sender, EventArgs e)
        {
            Focus();
        }

        private void ApplicationBarRate_Click(object sender, EventArgs e)
        {
            Settings.RateClicked();
            MarketplaceReviewTask marketplaceReviewTask = new MarketplaceReviewTask();
            marketplaceReviewTask.Show();
        }

        private void ApplicationBarSendFeedback_Click(object sender, EventArgs e)
        {
            SendEmail("Feedback about", true);
        }

        void Email_Click(object sender, RoutedEventArgs e)
        {
            SendEmail("Error in", false);
        }

        private void SendEmail(string subjectprefix, bool ask)
        {
            // Three blank lines leave room to write above the device details.
            string body = "\n\n\n" + Settings.DeviceInfo;

            string subject = subjectprefix + " Emoji " + App.APP_VERSION;
            Settings.SendEmail(App.APP_EMAIL, subject, body);
        }

        private void ApplicationBarClear_Click(object sender, EventArgs e)
        {
            this.Body.Text = "";
            this.BodyScroll.ScrollToVerticalOffset(0);
        }

        private void ApplicationBarShareApp_Click(object sender, EventArgs e)
        {
            // share
            ShareLinkTask shareLinkTask = new ShareLinkTask();
            // Settings.IsApplicationPro chooses which store entry the shared link points to.
            bool isaPro = Settings.IsApplicationPro;
            shareLinkTask.Message = "Check out the app " + Settings.APP_TITLE + " for WP7";
            if (isaPro)
            {
                shareLinkTask.LinkUri = new Uri("http://windowsphone.com/s?appid=PRO_APP_ID");
            }
            else
            {
                shareLinkTask.LinkUri = new Uri("http://windowsphone.com/s?appid=FREE_APP_ID");
            }
            shareLinkTask.Show();
        }

        private void ApplicationBarColorify_Click(object sender, EventArgs e)
        {
            // Colorify
            MarketplaceDetailTask marketplaceDetailTask = new MarketplaceDetailTask();

            marketplaceDetailTask.ContentType = MarketplaceContentType.Applications;
            marketplaceDetailTask.ContentIdentifier = "COLORIFY_APP_ID";
            marketplaceDetailTask.Show();
        }

        private void ApplicationBarFlashlight_Click(object sender, EventArgs e)
        {
            // Flashlight
            MarketplaceDetailTask marketplaceDetailTask = new MarketplaceDetailTask();

            marketplaceDetailTask.ContentType = MarketplaceContentType.Applications;
            marketplaceDetailTask.ContentIdentifier = "FLASHLIGHT_APP_ID";
            marketplaceDetailTask.Show();
        }

        private void ApplicationBarAboutApplication_Click(object sender, EventArgs e)
        {
            // About Application
            MarketplaceDetailTask marketplaceDetailTask = new MarketplaceDetailTask();

            marketplaceDetailTask.ContentType = MarketplaceContentType.Applications;
            if (Settings.IsApplicationPro)
                marketplaceDetailTask.ContentIdentifier = "PRO_APP_ID";
            else
                marketplaceDetailTask.ContentIdentifier = "FREE_APP_ID";
            marketplaceDetailTask.Show();
        }

        private void ApplicationBarRemoveAds_Click(object sender, EventArgs e)
        {
            // RemoveAds
            MarketplaceDetailTask marketplaceDetailTask = new MarketplaceDetailTask();

            marketplaceDetailTask.ContentType = MarketplaceContentType.Applications;
            marketplaceDetailTask.ContentIdentifier = "PRO_APP_ID";
            marketplaceDetailTask.Show();
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            if (!this.checkPerformed)
            {
                this.checkPerformed = true;
                Settings.PerformCheck(this.adControl, this.ApplicationBar);
            }
        }

        private void Back_Click(object sender, RoutedEventArgs e)
        {
            if (!String.IsNullOrEmpty(Body.Text))
            {
                int start = Body.SelectionStart;
                int length = Body.SelectionLength;
                // With no selection, deletes from the end of the text, not at the caret.
                if (length != 0)
                {
                    // A selection is cut out whole: start 2 and length 3 in "abcdefg" leave
                    // "abfg".
                    int end = start + length;
                    Body.Text = Body.Text.Substring(0, start) + (end < Body.Text.Length ? Body.Text.Substring(end) : "");
                }
                else
                {
                    start = Body.Text.Length - 1;
                    // Letters, digits and whitespace are removed one char at a time. Otherwise, if
                    // the char before the last is a high surrogate, both halves of the pair go, so
                    // "a" followed by an emoji stored as two code units becomes "a".
                    if (char.IsLetterOrDigit(Body.Text[start]) || char.IsWhiteSpace(Body.Text[start]))
                    {
                        Body.Text = Body.Text.Substring(0, start);
                    }
                    else if (start - 1 >= 0 && char.IsHighSurrogate(Body.Text[start - 1]))
                    {
                        Body.Text = Body.Text.Substring(0, start - 1);
                    }
                    else
                        Body.Text = Body.Text.Substring(0, start);
                }
            }
        }

        private void Space_Click(object sender, RoutedEventArgs e)
        {
            InsterText(" ");
        }

        private void Enter_Click(object sender, RoutedEventArgs e)
        {
            InsterText("\n");
        }

        public void SaveFavorities()
        {
            this.favorities.SaveFavorities();
        }

        void adControl_ErrorOccurred(object sender, AdErrorEventArgs e)
        {
            
        }

        private void ApplicationBarClearFavs_Click(object sender, EventArgs e)
        {
            // Clears both the counts in memory and the stored string.
            favorities.ClearFavorities();

            // An empty list shows the favourites hint and blanks the grid, even when another page
            // is shown; the favourites page then becomes the current one, so that page's button
            // loads it again.
            ApplyFavorities(new List<string>());
            page_element_Click(this.Pages.Children[0], null);
        }
    }
}
