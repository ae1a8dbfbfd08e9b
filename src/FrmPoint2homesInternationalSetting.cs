/*
 * A settings dialog that copies the session's configuration into its controls, keeps a
 * phone-prefix preview label in step with the edits, and writes the values back on OK. Load fills
 * the controls through SetCfg and only then sets IsLoaded, so the change handlers rebuild the
 * preview only after that first fill. The phone format, the save-only-with-phone box and the phone
 * initials go into Session.Cfg as they change. The interval and URL fields are stored only by
 * btnOK_Click. Reset refills the controls from a fresh AppSettings, so those change handlers can
 * push its defaults at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sunny.UI;
using System.Windows.Forms;
using Newtonsoft.Json;
using Z.ExtensionMethods;

namespace Obsalin
{
  public partial class FrmPoint2homesInternationalSetting : UIEditForm
  {
    private AppSession Session;
    /// <summary>
    /// Stays false while Load runs SetCfg, so the events raised by that fill do not rebuild the
    /// phone preview before every control holds its value.
    /// </summary>
    private bool IsLoaded = false;
    private System.ComponentModel.IContainer components = null;
    private UITabControl Tab1;
    private TabPage TabOptions;
    private TabPage TabFilters;
    private UITextBox FilterUrls;
    private UILabel LblFilterUrls;
    private UILabel LblSecond1;
    private UITextBox IntervalListMin;
    private UILabel LblIntervalList;
    private UILabel uiLabel11;
    private UITextBox IntervalListMax;
    private UILabel uiLabel7;
    private UITextBox IntervalNextPageMax;
    private UILabel LblSecond2;
    private UITextBox IntervalNextPageMin;
    private UILabel LblIntervalNextPage;
    private UILabel uiLabel1;
    private UITextBox IntervalDetailMax;
    private UILabel LblSecond3;
    private UITextBox IntervalDetailMin;
    private UILabel LblIntervalDetail;
    private UISymbolButton BtnReset;
    private UITextBox Password;
    private UILabel LblPassword;
    private UITextBox Username;
    private UILabel LblUsername;
    private UILabel LblLogin;
    private UILabel LblInterval;
    private UILabel LblOptions;
    private UICheckBox IsSaveOnlyHasPhone;
    private UILabel FilterPhoneInitialInfo;
    private UITextBox FilterPhoneInitial;
    private UILabel LblPhoneFormat;
    private UILabel LblFilterPhoneInitial;
    private UIComboBox PhoneFormat;

    public FrmPoint2homesInternationalSetting(AppSession session)
    {
      InitializeComponent();

      LblLogin.Enabled = false;
      LblPassword.Enabled = false;
      LblUsername.Enabled = false;
      Password.Enabled = false;
      Username.Enabled = false;
      Session = session;
      TabOptions.BackColor = BackColor;
      TabFilters.BackColor = BackColor;
      App.TranslateForms.Add(this);
      TranslateForm();
    }
    private void PhoneFormat_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Writes straight into the live configuration, even during the fill in Load and even if the
      // dialog is later cancelled.
      Session.Cfg.PhoneFormat = PhoneFormat.Text;
      if (IsLoaded) SetFilterPhoneInitial();
    }

    private void FrmPoint2homesInternationalSetting_Load(object sender,  EventArgs e)
    {
      SetCfg(Session.Cfg);
      IsLoaded = true;
      SetFilterPhoneInitial();
    }

    private void BtnReset_Click(object sender,  EventArgs e)
    {
      SetCfg(new AppSettings());
    }

    private void IsSaveOnlyHasPhone_CheckedChanged(object sender,  EventArgs e)
    {
      Session.Cfg.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone.Checked;
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
      // Records which phase was running so the debug log shows where a failure happened.
      int step = 0;
      try
      {
        step = 1;
        Session.Cfg.PhoneFormat = PhoneFormat.Text;
        Session.Cfg.FilterPhoneInitial = FilterPhoneInitial.Text;

        step = 2;
        // An empty box falls back to a default: list 10–30, next page 15–30, detail 5–20. Text
        // that is not a number is not replaced here, so Convert.ToInt32 throws in step 3.
        if (IntervalListMin.Text == "")
          IntervalListMin.Text = "10";
        if (IntervalListMax.Text == "")
          IntervalListMax.Text = "30";

        if (IntervalNextPageMin.Text == "")
          IntervalNextPageMin.Text = "15";
        if (IntervalNextPageMax.Text == "")
          IntervalNextPageMax.Text = "30";

        if (IntervalDetailMin.Text == "")
          IntervalDetailMin.Text = "5";
        if (IntervalDetailMax.Text == "")
          IntervalDetailMax.Text = "20";

        // Removes one trailing newline, so "a\nb\n" is stored as "a\nb".
        if (FilterUrls.Text.Right(1) == "\n")
          FilterUrls.Text = FilterUrls.Text.Left(FilterUrls.Text.Length - 1);

        step = 3;
        // The fields are assigned one by one, so any value set before a failing conversion stays
        // in Session.Cfg.
        Session.Cfg.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone.Checked;
        Session.Cfg.IntervalListMin = Convert.ToInt32(IntervalListMin.Text);
        Session.Cfg.IntervalListMax = Convert.ToInt32(IntervalListMax.Text);

        Session.Cfg.IntervalNextPageMin = Convert.ToInt32(IntervalNextPageMin.Text);
        Session.Cfg.IntervalNextPageMax = Convert.ToInt32(IntervalNextPageMax.Text);

        Session.Cfg.IntervalDetailMin = Convert.ToInt32(IntervalDetailMin.Text);
        Session.Cfg.IntervalDetailMax = Convert.ToInt32(IntervalDetailMax.Text);

        Session.Cfg.FilterUrls = FilterUrls.Text;


        // Stamped in UTC only when every assignment succeeded.
        Session.LastUpdate = DateTime.UtcNow;
      }
      catch(Exception ex)
      {
        App.Debug($"btnSave_Click: {step}  {ex.Message}", "btnSave_Click");
        MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        // Setting None cancels the close, so the dialog stays open for the user to correct the
        // input.
        DialogResult = DialogResult.None;
      }
    }

    private void FilterPhoneInitial_TextChanged(object sender, EventArgs e)
    {
      if(IsLoaded) SetFilterPhoneInitial();
    }

    public void SetCfg(AppSettings cfg)
    {
      FilterPhoneInitial.Text = cfg.FilterPhoneInitial;
      // FindStringExact returns -1 when the stored format is not in the list, which leaves nothing
      // selected.
      PhoneFormat.SelectedIndex = PhoneFormat.FindStringExact(cfg.PhoneFormat);
      IsSaveOnlyHasPhone.Checked = cfg.IsSaveOnlyHasPhone;
      IntervalListMin.Text = cfg.IntervalListMin.ToString();
      IntervalListMax.Text = cfg.IntervalListMax.ToString();
      IntervalNextPageMin.Text = cfg.IntervalNextPageMin.ToString();
      IntervalNextPageMax.Text = cfg.IntervalNextPageMax.ToString();
      IntervalDetailMin.Text = cfg.IntervalDetailMin.ToString();
      IntervalDetailMax.Text = cfg.IntervalDetailMax.ToString();
      FilterUrls.Text = cfg.FilterUrls;
    }

    public void TranslateForm()
    {
      var ct = BaseConfig<TranslationText>.Current;
      Text = ct.Options;
      TabOptions.Text = ct.Options;
      TabFilters.Text = ct.Filters;

      LblLogin.Text = ct.Login;
      LblUsername.Text = ct.Username;
      LblPassword.Text = ct.Password;


      LblOptions.Text = ct.Options;
      IsSaveOnlyHasPhone.Text = ct.IsSaveOnlyHasPhone;

      LblInterval.Text = ct.Interval;
      LblIntervalList.Text = ct.GetList;
      LblIntervalNextPage.Text = ct.NextPage;
      LblIntervalDetail.Text = ct.GetDetail;
      LblSecond1.Text = ct.Seconds;
      LblSecond2.Text = ct.Seconds;
      LblSecond3.Text = ct.Seconds;

      LblFilterUrls.Text = ct.FilterBlockedUrls;

      BtnReset.Text = ct.ResetDefault;
    }

    public void SetFilterPhoneInitial()
    {
      string result = "";
      try
      {
        // Turns "6; 7" into "6;7". Replacing Text moves the caret, so the next line puts it back
        // at the end.
        FilterPhoneInitial.Text = FilterPhoneInitial.Text.Replace("; ", ";");
        FilterPhoneInitial.SelectionStart = FilterPhoneInitial.Text.Length;
        Session.Cfg.FilterPhoneInitial = FilterPhoneInitial.Text;

        if (!string.IsNullOrEmpty(PhoneFormat.Text) && !string.IsNullOrEmpty(FilterPhoneInitial.Text))
        {
          // Takes the code between "(#" and ")" in the selected format. For example, a format
          // containing "(#33)" with initials "6;7" gives the preview "336*; 337*".
          string phoneCode = PhoneFormat.Text.GetBetween("(#", ")");
          if (!string.IsNullOrEmpty(FilterPhoneInitial.Text))
          {
            // StringSplitOptions.None keeps empty entries, so "6;" yields "336*; 33*".
            var initials = FilterPhoneInitial.Text.Split(";", StringSplitOptions.None).ToList();
            List<string> lst = new List<string>();
            foreach (var item in initials)
            {
              lst.Add($"{phoneCode}{item}*");
            }
            result = string.Join("; ", lst);
          }
        }
      }
      catch (Exception ex)
      {
        App.Debug("SetFilterPhoneInitial: " + ex.Message, "Exception");
      }
      // Always runs, even after an exception. When result is empty, the label starts with ", "
      // followed by the translated phrase.
      FilterPhoneInitialInfo.Text = $"{result}, {BaseConfig<TranslationText>.Current.PhoneInitial}";
    }

    protected override void Dispose(bool disposing)
    {
      // Disposes the designer-created components container only on an explicit dispose, then lets
      // the base form release the rest.
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
  }
}
