/*
 * Runs a scraping session for international listings in a WebView2 browser. The process button
 * copies the form's choices into Session, opens the search page for the chosen country and
 * category, and creates a DevTools context once. It then puts the form into its running state and
 * starts GetDetail. Clicking the same button while it reads Stop returns the form to idle, which
 * merges the results into the chosen list file and writes the session to disk. While processing,
 * two timers repeat those saves, and the phone helpers normalise and filter numbers using the
 * dialling code taken from PhoneFormat.
 */
using AngleSharp;
using AngleSharp.Html.Parser;
using ClosedXML.Excel;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Timers;
using System.Windows.Forms;
using WebView2.DevTools.Dom;
using Z.ExtensionMethods;

namespace Obsalin
{
    public partial class FrmPoint2homesInternational : FrmWithCallBack
    {
        private void UpdateControlStates()
        {
            BtnContinue.Visible = false;
            // The start sequence runs only when no previous process is recorded; otherwise
            // BtnProses stays disabled from the click handler and only the continue button is
            // hidden.
            if (Session.LastProcess == "")
            {
                Category.Enabled = false;
                Country.Enabled = false;
                LimitResults.Enabled = false;
                SaveToList.Enabled = false;
                BtnOtherOptions.Enabled = false;
                BtnActions.Enabled = false;
                Progres.Visible = true;
                BtnExportToExcel.Visible = false;
                Session.IsProcessing = true;
                Session.IsStopScroll = true;
                BtnProses.Text = TranslationText.Current.Stop;
                BtnProses.Enabled = true;
                timerSaveSetting.Enabled = true;
                timerSaveToDb.Enabled = true;
                GetDetail();
            }
        }

        private void HideWaitingIndicator()
        {
            TimerWaiting.Stop();
            Waiting.Visible = false;
        }

        private void ApplyFilterUrls()
        {
            if (!string.IsNullOrEmpty(Session.Cfg.FilterUrls))
            {
                // Splits on the separator returned by Module1.SERT, keeping empty entries, and
                // passes every pattern to the browser filter for all resource kinds.
                string[] filter = Session.Cfg.FilterUrls.Split(Module1.SERT("姄", 546920888), StringSplitOptions.None);
                Browser.InitFilterUrl(filter, CoreWebView2WebResourceContext.All);
            }
        }

        private void SetIdleState()
        {
            Session.IsStopScroll = true;
            Session.IsProcessing = false;
            Category.Enabled = true;
            Country.Enabled = true;
            LimitResults.Enabled = true;
            SaveToList.Enabled = true;
            BtnAddList.Enabled = true;
            BtnRefreshList.Enabled = true;
            BtnOtherOptions.Enabled = true;
            BtnActions.Enabled = true;
            BtnProses.Text = TranslationText.Current.Start;
            BtnProses.Enabled = true;
            Progres.Visible = false;
            BtnExportToExcel.Visible = Result.Datas.Count > 0;
            timerSaveSetting.Enabled = false;
            timerSaveToDb.Enabled = false;
            // LastUpdate is stamped before the unconditional save, so SavedUpdate equals it
            // afterwards and the next checked save skips until something changes it again.
            Session.LastUpdate = DateTime.UtcNow;
            SaveToDb();
            SaveSession(false);
        }

        private void IncrementProgress()
        {
           Progres.Value = Progres.Value + 1;
        }

        private async void BtnProses_Click(object sender, EventArgs e)
        {
            // The button's caption doubles as the run state, so Stop means a session is active and
            // a click ends it.
            if (BtnProses.Text == TranslationText.Current.Stop)
            {
                SetIdleState();
                return;
            }
            Session.Category = Category.Text;
            Session.Country = Country.Text;
            Session.TargetLimit = (int)LimitResults.Value;
            Session.IsDebug = IsDebug.Checked;
            Session.IsLoadImage = IsLoadImages.Checked;
            BtnProses.Enabled = false;
            Progres.Maximum = Session.TargetLimit;
            Progres.Value = 0;

            await Browser.EnsureCoreWebView2Async();
            ApplyFilterUrls();
            // When images are off, a wildcard filter for image requests is added on top of the
            // configured URL filters.
            if (!Session.IsLoadImage)
                Browser.InitFilterUrl(new[] { "*" }, CoreWebView2WebResourceContext.Image);
            Waiting.Visible = true;
            TimerWaiting.Start();
            await Browser.OpenUrl($"https://www.point2homes.com/International/Real-Estate-Listings.html?CountryId={GetCountryId(Session.Country)}&CategoryId={GetCategoryId(Session.Category)}");
            // The waiting indicator is hidden by whichever comes first: the page finishing opening
            // or TimerWaiting ticking.
            HideWaitingIndicator();
            // The DevTools context is created on the first run only and reused by later runs.
            Driver = Driver ?? await Browser.CoreWebView2.CreateDevToolsContextAsync();
            UpdateControlStates();
        }

        private void TimerWaiting_Tick(object sender, EventArgs e)
        {
            HideWaitingIndicator();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Counts down one second per tick through ShowWaiting while processing. When the count
            // reaches one or processing has stopped, it restores the main panel and, if still
            // running, moves on with ScrollAndNextPage.
            if (WaitingSeconds > 1 && Session.IsProcessing)
            {
                ShowWaiting(WaitingSeconds - 1);
                return;
            }
            timer1.Stop();
            pnlWaiting.Visible = false;
            pnlMain.Enabled = true;
            radialMenu1.Visible = true;
            if (Session.IsProcessing)
                ScrollAndNextPage();
        }

        // Digits only; a leading 0 becomes the dialling code of the phone format.
        private string FormatPhone(string Phone)
        {
            // With PhoneCode "62", "0812-345" gives digits "0812345" and then "62812345". With an
            // empty PhoneCode, the leading 0 is kept.
            string Digits = new string(Phone.Where(char.IsDigit).ToArray());
            return Digits.StartsWith("0") && PhoneCode != "" ? PhoneCode + Digits.Substring(1) : Digits;
        }

        private bool IsPhoneAllowed(string Phone)
        {
            // A blank number is rejected only when IsSaveOnlyHasPhone is set; otherwise it goes on
            // to the prefix check.
            if (Session.Cfg.IsSaveOnlyHasPhone && Phone == "")
                return false;
            // FilterPhoneInitial is a semicolon list of prefixes, each checked after PhoneCode.
            // For example, "8; 21" with code "62" accepts numbers starting "628" or "6221". The
            // input is therefore expected to be already formatted.
            return string.IsNullOrEmpty(Session.Cfg.FilterPhoneInitial)
                || Session.Cfg.FilterPhoneInitial.Split(';').Any(x => Phone.StartsWith(PhoneCode + x.Trim()));
        }

        /// <summary>
        /// Takes the text between "(#" and ")" in PhoneFormat; for example, "(#62)" yields "62".
        /// </summary>
        private string PhoneCode => Session.Cfg.PhoneFormat.GetBetween("(#", ")");

        private void BtnOtherOptions_Click(object sender, EventArgs e)
        {
            // The settings are snapshotted as JSON because the dialog edits the shared Session. On
            // cancel the snapshot is restored; on OK the session is saved.
            string Cfg = JsonConvert.SerializeObject(Session.Cfg);
            using (var Frm = new FrmPoint2homesInternationalSetting(Session))
            {
                if (Frm.ShowDialog(this) == DialogResult.OK)
                    SaveSession(false);
                else
                    Session.Cfg = JsonConvert.DeserializeObject<AppSettings>(Cfg);
            }
        }

        private void BtnActions_Click(object sender, EventArgs e)
        {
            MnActions.Show(BtnActions, 0, BtnActions.Height);
        }

        /// <summary>
        /// Holds the LastUpdate value present at the last write of the session file.
        /// </summary>
        private DateTime SavedUpdate;

        // With IsCheckUpdate, only when LastUpdate has moved since the last save.
        public void SaveSession(bool IsCheckUpdate)
        {
            if (IsCheckUpdate && Session.LastUpdate == SavedUpdate)
                return;
            // Results and log are copied into the session first, so the file holds them together
            // with the settings.
            Session.SetData(Result.Datas, Log.Datas);
            SavedUpdate = Session.LastUpdate;
            File.WriteAllText(Program.SessionFile, JsonConvert.SerializeObject(Session, Formatting.Indented));
        }

        private void timerSaveSetting_Tick(object sender, EventArgs e)
        {
            SaveSession(true);
        }

        private void BtnExportToExcel_Click(object sender, EventArgs e)
        {
            SaveExcel.FileName = ToolName + ".xlsx";
            if (SaveExcel.ShowDialog(this) == DialogResult.OK)
                ExportToExcel(SaveExcel.FileName);
        }

        public void ExportToExcel(string FileName)
        {
            using (var Book = new XLWorkbook())
            {
                // Writes all results as a table starting at A1 on a sheet named after the tool.
                Book.AddWorksheet(ToolName).Cell(1, 1).InsertTable(Result.Datas);
                Book.SaveAs(FileName);
            }
        }

        private static string ListFile(string Name)
        {
            // Creates the Lists folder under DataFolder if needed on every call. Calling
            // ListFile("") is how the refresh handler finds that folder.
            return Path.Combine(Directory.CreateDirectory(Path.Combine(App.DataFolder, "Lists")).FullName, Name + ".json");
        }

        private void BtnAddList_Click(object sender, EventArgs e)
        {
            // A new list starts as an empty JSON array; an existing file with the same name is
            // left untouched.
            if (SaveToList.Text != "" && !File.Exists(ListFile(SaveToList.Text)))
                File.WriteAllText(ListFile(SaveToList.Text), "[]");
            BtnRefreshList_Click(sender, e);
        }

        private void BtnRefreshList_Click(object sender, EventArgs e)
        {
            // The typed name is kept across the reload of the file list.
            string Name = SaveToList.Text;
            SaveToList.Items.Clear();
            SaveToList.Items.AddRange(Directory.GetFiles(Path.GetDirectoryName(ListFile("")), "*.json").Select(Path.GetFileNameWithoutExtension).ToArray());
            SaveToList.Text = Name;
        }

        // Merges the results into the chosen list by Url.
        private void SaveToDb()
        {
            if (SaveToList.Text == "")
                return;
            string FileName = ListFile(SaveToList.Text);
            var Leads = File.Exists(FileName) ? JsonConvert.DeserializeObject<List<Lead>>(File.ReadAllText(FileName)) : new List<Lead>();
            // Counters are reset on each merge and every result is merged again each time. As a
            // result, items saved in an earlier pass count as ignored in later passes.
            Session.JmlInsert = Session.JmlUpdate = Session.JmlIgnored = 0;
            foreach (var Item in Result.Datas)
            {
                // Leads are matched by Url. A match whose JSON differs is replaced, and an
                // identical one is ignored. A Url that appears twice in the results is added the
                // first time and compared the second time.
                int Index = Leads.FindIndex(x => x.Url == Item.Url);
                if (Index < 0)
                {
                    Leads.Add(Item);
                    Session.JmlInsert++;
                }
                else if (JsonConvert.SerializeObject(Leads[Index]) != JsonConvert.SerializeObject(Item))
                {
                    Leads[Index] = Item;
                    Session.JmlUpdate++;
                }
                else
                    Session.JmlIgnored++;
            }
            File.WriteAllText(FileName, JsonConvert.SerializeObject(Leads, Formatting.Indented));
            AddLog($"{SaveToList.Text}: {Session.JmlInsert} inserted, {Session.JmlUpdate} updated, {Session.JmlIgnored} ignored");
        }

        private void timerSaveToDb_Tick(object sender, EventArgs e)
        {
            SaveToDb();
        }

        private void FrmPoint2homesInternational_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing the form stops any running session.
            Stop();
        }
    }
}
