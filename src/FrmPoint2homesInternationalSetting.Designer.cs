using System;
using System.Drawing;
using System.Windows.Forms;
using Sunny.UI;

namespace Obsalin
{
  partial class FrmPoint2homesInternationalSetting
  {
    private void InitializeComponent()
    {
      UILabel Label(int Width = 150) => new UILabel { Size = new Size(Width, 29), TextAlign = ContentAlignment.MiddleLeft };
      UITextBox Seconds() => new UITextBox { Width = 50 };
      components = new System.ComponentModel.Container();
      LblLogin = Label();
      LblUsername = Label();
      Username = new UITextBox { Width = 200 };
      LblPassword = Label();
      Password = new UITextBox { Width = 200, UseSystemPasswordChar = true };
      LblOptions = Label();
      IsSaveOnlyHasPhone = new UICheckBox { Width = 400 };
      LblPhoneFormat = Label();
      LblPhoneFormat.Text = "Phone format";
      PhoneFormat = new UIComboBox { Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
      PhoneFormat.Items.AddRange((
        "Australia (#61)|Brazil (#55)|Canada (#1)|China (#86)|France (#33)|Germany (#49)|India (#91)|Indonesia (#62)|" +
        "Italy (#39)|Japan (#81)|Malaysia (#60)|Mexico (#52)|Philippines (#63)|Singapore (#65)|South-Korea (#82)|" +
        "Spain (#34)|Thailand (#66)|United-Arab-Emirates (#971)|United-Kingdom (#44)|United-States (#1)|Vietnam (#84)").Split('|'));
      LblFilterPhoneInitial = Label();
      LblFilterPhoneInitial.Text = "Phone initials";
      FilterPhoneInitial = new UITextBox { Width = 200 };
      FilterPhoneInitialInfo = Label(400);
      LblInterval = Label();
      LblIntervalList = Label();
      IntervalListMin = Seconds();
      uiLabel11 = Label(16);
      IntervalListMax = Seconds();
      LblSecond1 = Label(80);
      LblIntervalNextPage = Label();
      IntervalNextPageMin = Seconds();
      uiLabel7 = Label(16);
      IntervalNextPageMax = Seconds();
      LblSecond2 = Label(80);
      LblIntervalDetail = Label();
      IntervalDetailMin = Seconds();
      uiLabel1 = Label(16);
      IntervalDetailMax = Seconds();
      LblSecond3 = Label(80);
      uiLabel11.Text = uiLabel7.Text = uiLabel1.Text = "-";
      BtnReset = new UISymbolButton { Size = new Size(130, 29) };

      var PnlOptions = new FlowLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(8) };
      PnlOptions.Controls.AddRange(new Control[] { LblLogin, LblUsername, Username, LblPassword, Password, LblOptions, IsSaveOnlyHasPhone,
        LblPhoneFormat, PhoneFormat, LblFilterPhoneInitial, FilterPhoneInitial, Label(), FilterPhoneInitialInfo, LblInterval,
        LblIntervalList, IntervalListMin, uiLabel11, IntervalListMax, LblSecond1, LblIntervalNextPage, IntervalNextPageMin, uiLabel7, IntervalNextPageMax, LblSecond2,
        LblIntervalDetail, IntervalDetailMin, uiLabel1, IntervalDetailMax, LblSecond3, BtnReset });
      foreach (var Last in new Control[] { LblLogin, Username, Password, LblOptions, IsSaveOnlyHasPhone, PhoneFormat, FilterPhoneInitial, FilterPhoneInitialInfo, LblInterval, LblSecond1, LblSecond2, LblSecond3 })
        PnlOptions.SetFlowBreak(Last, true);
      TabOptions = new TabPage();
      TabOptions.Controls.Add(PnlOptions);
      LblFilterUrls = new UILabel { Dock = DockStyle.Top, Height = 24 };
      FilterUrls = new UITextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical };
      TabFilters = new TabPage();
      TabFilters.Controls.AddRange(new Control[] { FilterUrls, LblFilterUrls });
      Tab1 = new UITabControl { Dock = DockStyle.Fill };
      Tab1.TabPages.AddRange(new[] { TabOptions, TabFilters });

      PhoneFormat.SelectedIndexChanged += new EventHandler(PhoneFormat_SelectedIndexChanged);
      FilterPhoneInitial.TextChanged += new EventHandler(FilterPhoneInitial_TextChanged);
      IsSaveOnlyHasPhone.CheckedChanged += new EventHandler(IsSaveOnlyHasPhone_CheckedChanged);
      BtnReset.Click += new EventHandler(BtnReset_Click);
      btnOK.Click += new EventHandler(btnOK_Click);
      Load += new EventHandler(FrmPoint2homesInternationalSetting_Load);

      ClientSize = new Size(600, 520);
      StartPosition = FormStartPosition.CenterParent;
      Controls.Add(Tab1);
      Tab1.BringToFront();
    }
  }
}
