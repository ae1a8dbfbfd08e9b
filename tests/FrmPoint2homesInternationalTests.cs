using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ClosedXML.Excel;
using Newtonsoft.Json;
using Xunit;

namespace Obsalin.Tests
{
    /// <summary>
    /// Drives the window as a user does, against two listing pages served here through WEBVIEW2_ORIGIN:
    /// three cards with a next button, then two cards with the next item disabled.
    /// </summary>
    public class FrmPoint2homesInternationalTests : IDisposable
    {
        private static readonly List<string> Requests = new List<string>();
        private readonly string DataHome = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private FrmPoint2homesInternational Form;

        static FrmPoint2homesInternationalTests()
        {
            // Port 0 lets the OS pick a free loopback port. The probe is stopped so HttpListener
            // can take that same port.
            var Free = new TcpListener(IPAddress.Loopback, 0);
            Free.Start();
            string Origin = "http://127.0.0.1:" + ((IPEndPoint)Free.LocalEndpoint).Port + "/";
            Free.Stop();
            var Listener = new HttpListener();
            Listener.Prefixes.Add(Origin);
            Listener.Start();
            // GetContext blocks until a request arrives, so this loop serves every test in the
            // process for its whole life. Serve runs on this task, which is why Requests is
            // locked.
            Task.Run(() => { while (true) Serve(Listener.GetContext()); });
            Environment.SetEnvironmentVariable("WEBVIEW2_ORIGIN", Origin);
        }

        private static string Card(int N, string Phone) =>
            $"<div class='card-item'><a href='/listing/{N}'>House {N}</a><p class='address'>Street {N}</p><p class='price'>${N}00</p><a href='tel:{Phone}'></a></div>";

        private static void Serve(HttpListenerContext Context)
        {
            lock (Requests) Requests.Add(Context.Request.Url.PathAndQuery);
            // The first page's next button submits page=2, which selects the second page here.
            // Card 5 has no phone, for the phone rules.
            string Html = Context.Request.QueryString["page"] == "2"
                ? Card(4, "0813 444") + Card(5, "") + "</div></div></div><ul class='pagination'><li class='pagination__next disabled'><button>"
                : Card(1, "0812-111") + Card(2, "+62 821 222") + Card(3, "0813 333") + "</div></div></div><form><ul class='pagination'><li class='pagination__next'><button name='page' value='2'>";
            // Three wrappers are opened here and closed by each page fragment.
            var Bytes = Encoding.UTF8.GetBytes("<div class='content__wrap'><div><div>" + Html);
            Context.Response.OutputStream.Write(Bytes, 0, Bytes.Length);
            Context.Response.Close();
        }

        public FrmPoint2homesInternationalTests()
        {
            // A random folder per test keeps saved sessions and lead lists from reaching other
            // tests. Reopening within one test reuses it.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", DataHome);
            // Lets awaits in the window resume on this thread, where Pump runs DoEvents.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            lock (Requests) Requests.Clear();
        }

        public void Dispose() => Form?.Close();

        private static T Get<T>(object Owner, string Name) =>
            (T)Owner.GetType().GetField(Name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Owner);

        private static void Pump(Func<bool> Done, int Seconds = 30)
        {
            // Returns on success or after Seconds. Callers assert afterwards, so a timeout shows
            // as a failed assertion.
            for (var End = DateTime.Now.AddSeconds(Seconds); !Done() && DateTime.Now < End; Thread.Sleep(10))
                Application.DoEvents();
        }

        // The window as Program builds it, shown, with no waits between pages and cards.
        private void Open()
        {
            Form = new FrmPoint2homesInternational(Program.LoadSession());
            var Cfg = Form.Session.Cfg;
            // Zero intervals remove every wait between pages and cards.
            Cfg.IntervalListMin = Cfg.IntervalListMax = Cfg.IntervalDetailMin = Cfg.IntervalDetailMax = Cfg.IntervalNextPageMin = Cfg.IntervalNextPageMax = 0;
            Form.Show();
        }

        private Button BtnProses => Get<Button>(Form, "BtnProses");
        private bool IsIdle => BtnProses.Enabled && BtnProses.Text == TranslationText.Current.Start;
        private List<Lead> Results => Get<GridView<Lead>>(Form, "Result").Datas;
        private List<Log> Logs => Get<LogView>(Form, "Log").Datas;

        private void Start(int Limit)
        {
            Get<ComboBox>(Form, "Category").SelectedItem = "일반매물";
            Get<ComboBox>(Form, "Country").SelectedItem = "Indonesia";
            Get<NumericUpDown>(Form, "LimitResults").Value = Limit;
            BtnProses.PerformClick();
        }

        private List<Lead> Run(int Limit)
        {
            Start(Limit);
            Pump(() => IsIdle);
            Assert.True(IsIdle);
            return Results;
        }

        [Fact]
        public void Window_OpensTranslatedWithItsListsAndStopsOnClose()
        {
            Open();
            var Text = TranslationText.Current;
            Assert.Equal(Text.Start, BtnProses.Text);
            Assert.Equal(Text.Category, Get<Label>(Form, "LblCategory").Text);
            Assert.Equal(new[] { Text.Process, Text.Results, Text.Logs }, Get<TabControl>(Form, "TabMain").TabPages.Cast<TabPage>().Select(x => x.Text));
            foreach (var (List, GetId, Count) in new[] { ("Category", "GetCategoryId", 3), ("Country", "GetCountryId", 202) })
            {
                var Items = Get<ComboBox>(Form, List).Items.Cast<string>().ToList();
                Assert.Equal(Count, Items.Count);
                Assert.All(Items, x => Assert.NotEqual("", Form.GetType().GetMethod(GetId, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, new[] { x })));
            }
            Form.Session.IsProcessing = true;
            Form.Close();
            Assert.False(Form.Session.IsProcessing);
        }

        [Fact]
        public void Run_CollectsTheLeadsOfBothPagesAndEndsIdle()
        {
            Open();
            bool Waited = false;
            var Debug = new StringWriter();
            Console.SetOut(Debug);
            Get<CheckBox>(Form, "IsDebug").Checked = true;
            Start(10);
            // The waiting panel may show only briefly, so seeing it is latched. Pumping then
            // continues until the window is idle.
            Pump(() => (Waited |= Get<Panel>(Form, "pnlWaiting").Visible) && IsIdle);
            Assert.True(Waited && IsIdle);
            Assert.Equal("/International/Real-Estate-Listings.html?CountryId=90&CategoryId=10", Requests[0]);
            Assert.Equal(new[] { "House 1", "House 2", "House 3", "House 4", "House 5" }, Results.Select(x => x.Name));
            // Only the digits of "0812-111" are kept.
            Assert.Equal(new[] { "/listing/1", "Street 1", "$100", "0812111" }, new[] { Results[0].Url, Results[0].Address, Results[0].Price, Results[0].Phone });
            Assert.Equal(5, Get<ProgressBar>(Form, "Progres").Value);
            Assert.Equal("House 5", Logs[4].Message);
            Assert.Contains("[Info] House 1 0812111", Debug.ToString());
            Assert.True(Get<Button>(Form, "BtnExportToExcel").Visible && Get<ComboBox>(Form, "Country").Enabled);
        }

        [Fact]
        public void Stop_EndsTheRunAtOnce()
        {
            Open();
            Start(10);
            Pump(() => BtnProses.Text == TranslationText.Current.Stop);
            BtnProses.PerformClick();
            Assert.True(IsIdle);
            // Four idle seconds show that no second page is fetched after the stop.
            Pump(() => false, 4);
            Assert.Equal(3, Results.Count);
            Assert.Single(Requests);
        }

        /// <summary>
        /// Without a format, phones stay local and House 5 is dropped for having none.
        /// </summary>
        [Theory]
        [InlineData(true, "", new[] { "0812111", "62821222", "0813333", "0813444" })]
        [InlineData(false, "813", new[] { "62813333", "62813444" })]
        public void PhoneRules_KeepOnlyTheLeadsTheyAllow(bool IsSaveOnlyHasPhone, string FilterPhoneInitial, string[] Phones)
        {
            Open();
            Form.Session.Cfg.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone;
            Form.Session.Cfg.FilterPhoneInitial = FilterPhoneInitial;
            if (FilterPhoneInitial != "")
                Form.Session.Cfg.PhoneFormat = "Indonesia (#62)";
            Assert.Equal(Phones, Run(10).Select(x => x.Phone));
        }

        [Fact]
        public void FilterUrl_RefusesTheNextPageAndEndsTheRunAfterPageOne()
        {
            Open();
            // The wildcard matches the second page's address, so the run ends after page one.
            Form.Session.Cfg.FilterUrls = "https://www.point2homes.com/*page=2*";
            Assert.Equal(3, Run(10).Count);
            Assert.Single(Requests);
        }

        [Fact]
        public void Limit_EndsTheRun_AndTheSessionIsRestoredAtTheNextStart()
        {
            Open();
            // The limit ends the run at four leads: three from page one and one from page two.
            Assert.Equal(4, Run(4).Count);
            int LogCount = Logs.Count;
            Form.Close();

            // Reopening in the same folder restores results, logs, country and limit from the
            // saved session.
            Open();
            Assert.Equal(new[] { "House 1", "House 2", "House 3", "House 4" }, Results.Select(x => x.Name));
            Assert.Equal(LogCount, Logs.Count);
            Assert.Equal("Indonesia", Get<ComboBox>(Form, "Country").Text);
            Assert.Equal(4, Get<NumericUpDown>(Form, "LimitResults").Value);
        }

        // Once a visible form that Find picks is up, lets Answer fill and close it.
        private static void WhenShown(Func<Form, bool> Find, Action<Form> Answer)
        {
            // A WinForms timer ticks on the UI thread inside the modal dialog's message loop. That
            // is the only way to reach the dialog while PerformClick is still blocked.
            var Timer = new System.Windows.Forms.Timer { Interval = 100 };
            Timer.Tick += (s, e) =>
            {
                var Shown = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && Find(x));
                if (Shown == null) return;
                // Stopped before Answer so a dialog that is slow to close is not answered twice.
                Timer.Stop();
                Answer(Shown);
            };
            Timer.Start();
        }

        // Presses Other options and, once the dialog is up, lets Answer fill and close it.
        private void Options(Action<FrmPoint2homesInternationalSetting> Answer)
        {
            WhenShown(x => x is FrmPoint2homesInternationalSetting, x => Answer((FrmPoint2homesInternationalSetting)x));
            // PerformClick returns only after the dialog closes, so the handler must be armed
            // before the click.
            Get<Button>(Form, "BtnOtherOptions").PerformClick();
        }

        [Fact]
        public void Options_OkStoresTheFieldsWithDefaultIntervals_AndABadIntervalOrCancelKeepsTheSession()
        {
            Open();
            string Preview = null;
            Options(Dialog =>
            {
                foreach (var Name in new[] { "IntervalListMin", "IntervalListMax", "IntervalNextPageMin", "IntervalNextPageMax", "IntervalDetailMin", "IntervalDetailMax" })
                    Get<TextBox>(Dialog, Name).Text = "";
                Get<ComboBox>(Dialog, "PhoneFormat").SelectedItem = "Indonesia (#62)";
                // Stored as "81;82". The preview shows each prefix with the country code and a
                // wildcard.
                Get<TextBox>(Dialog, "FilterPhoneInitial").Text = "81; 82";
                Preview = Get<Label>(Dialog, "FilterPhoneInitialInfo").Text;
                Dialog.AcceptButton.PerformClick();
            });
            var Cfg = Form.Session.Cfg;
            Assert.StartsWith("6281*; 6282*", Preview);
            Assert.Equal(new[] { 10, 30, 15, 30, 5, 20 }, new[] { Cfg.IntervalListMin, Cfg.IntervalListMax, Cfg.IntervalNextPageMin, Cfg.IntervalNextPageMax, Cfg.IntervalDetailMin, Cfg.IntervalDetailMax });
            // LoadSession reads the saved file, proving OK persisted the setting.
            Assert.Equal("81;82", Program.LoadSession().Cfg.FilterPhoneInitial);

            Form Message = null;
            Options(Dialog =>
            {
                Get<TextBox>(Dialog, "IntervalListMin").Text = "7";
                Get<TextBox>(Dialog, "IntervalListMax").Text = "abc";
                // The message is the form that is neither the window nor the dialog.
                WhenShown(x => x != Form && x != Dialog, x => { Message = x; x.Close(); });
                Dialog.AcceptButton.PerformClick();
            });
            Assert.NotNull(Message);
            // A non-numeric maximum rejects the whole entry, so 7 is neither applied nor saved.
            Assert.Equal(new[] { 10, 10 }, new[] { Form.Session.Cfg.IntervalListMin, Program.LoadSession().Cfg.IntervalListMin });

            Options(Dialog =>
            {
                Get<Button>(Dialog, "BtnReset").PerformClick();
                // Cancel discards the reset, so the earlier settings remain.
                Dialog.CancelButton.PerformClick();
            });
            Assert.Equal(new[] { "Indonesia (#62)", "81;82" }, new[] { Form.Session.Cfg.PhoneFormat, Form.Session.Cfg.FilterPhoneInitial });
        }

        [Fact]
        public void Export_WritesARowForEachLead()
        {
            Open();
            Run(2);
            string FileName = Path.Combine(DataHome, "leads.xlsx");
            Form.ExportToExcel(FileName);
            using (var Book = new XLWorkbook(FileName))
            {
                var Rows = Book.Worksheet(1).RangeUsed().RowsUsed().Select(x => x.Cells().Select(c => c.GetString())).ToList();
                // A header row and the two leads allowed by the limit.
                Assert.Equal(3, Rows.Count);
                Assert.Equal(new[] { "Name", "Address", "Price", "Phone", "Url" }, Rows[0]);
                Assert.Equal(new[] { "House 2", "Street 2", "$200", "62821222", "/listing/2" }, Rows[2]);
            }
        }

        [Fact]
        public void LeadList_TakesTheRunsLeads_AndASecondRunCountsThemIgnoredOrUpdated()
        {
            Open();
            var SaveToList = Get<ComboBox>(Form, "SaveToList");
            SaveToList.Text = "Buyers";
            Get<Button>(Form, "BtnAddList").PerformClick();
            Assert.Contains("Buyers", SaveToList.Items.Cast<string>());
            Run(10);
            // Lists are stored under the config home in Obsalin/Lists/<name>.json.
            string FileName = Path.Combine(DataHome, "Obsalin", "Lists", "Buyers.json");
            var Leads = JsonConvert.DeserializeObject<List<Lead>>(File.ReadAllText(FileName));
            Assert.Equal(5, Leads.Count);

            // Only this lead now differs from what the run scrapes, so the next run updates it and
            // ignores the other four.
            Leads[0].Price = "$1";
            File.WriteAllText(FileName, JsonConvert.SerializeObject(Leads));
            Run(10);
            Assert.Equal("Buyers: 0 inserted, 1 updated, 4 ignored", Logs.Last().Message);
            Assert.Equal("$100", JsonConvert.DeserializeObject<List<Lead>>(File.ReadAllText(FileName))[0].Price);
        }
    }
}
