using AngleSharp;
using AngleSharp.Html.Parser;
using MapsterMapper;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using Serenity.Services;
using Sunny.UI;
using System;
using System.Linq;
using System.Timers;
using System.Windows.Forms;
using Z.ExtensionMethods;

namespace Obsalin
{
    public partial class FrmPoint2homesInternational : FrmWithCallBack
    {
        private void UpdateControlStates()
        {
            BtnContinue.Visible = false;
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
            BtnExportToExcel.Visible = Result.Datas.Count > 0 ? true : false;
            timerSaveSetting.Enabled = false;
            timerSaveToDb.Enabled = false;
            Session.LastUpdate = DateTime.Now;
            SaveSession(false);
        }

        private void IncrementProgress()
        {
           Progres.Value = Progres.Value + 1;
        }
    }
}
