using System;
using System.Drawing;
using System.Windows.Forms;
using Obsalin.AdvanceScraper;
using Sunny.UI;

namespace Obsalin
{
    partial class FrmPoint2homesInternational
    {
        private System.ComponentModel.IContainer components = null;
        private UILabel LblData;
        private UILabel LblCategory;
        private UIComboBox Category;
        private UIComboBox Country;
        private UILabel LblLimitResults;
        private UIIntegerUpDown LimitResults;
        private UILabel LblSaveToList;
        private UIComboBox SaveToList;
        private UISymbolButton BtnAddList;
        private UISymbolButton BtnRefreshList;
        private UILabel LblOptions;
        private UICheckBox IsDebug;
        private UICheckBox IsLoadImages;
        private UISymbolButton BtnOtherOptions;
        private UISymbolButton BtnActions;
        private ContextMenuStrip MnActions;
        private ToolStripMenuItem MnClearCache;
        private ToolStripMenuItem MnTest;
        private UISymbolButton BtnProses;
        private UISymbolButton BtnContinue;
        private UISymbolButton BtnExportToExcel;
        private UIProcessBar Progres;
        private UITabControl TabMain;
        private TabPage TabProcess;
        private TabPage TabResult;
        private TabPage TabLogs;
        private Panel pnlMain;
        private ScraperBrowser Browser;
        private ProgressBar Waiting;
        private Panel radialMenu1;
        private Panel pnlWaiting;
        private UILabel WaitingDescription;
        private GridView<Lead> Result;
        private LogView Log;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Timer TimerWaiting;
        private System.Windows.Forms.Timer timerSaveSetting;
        private System.Windows.Forms.Timer timerSaveToDb;
        private SaveFileDialog SaveExcel;

        private void InitializeComponent()
        {
            UILabel Label() => new UILabel { Size = new Size(110, 29), TextAlign = ContentAlignment.MiddleLeft };
            UISymbolButton Button() => new UISymbolButton { Size = new Size(130, 29) };
            components = new System.ComponentModel.Container();
            LblData = Label();
            LblCategory = Label();
            Category = new UIComboBox { Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
            Category.Items.AddRange(new object[] { "일반매물", "상담예약매물", "특판/대행매물" });
            Country = new UIComboBox { Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
            Country.Items.AddRange((
                "Afghanistan Albania Algeria American-Samoa Andorra Angola Antigua-and-Barbuda Argentina Armenia " +
                "Aruba Australia Austria Azerbaijan Bahamas Bahrain Bangladesh Barbados Belarus Belgium Belize " +
                "Benin Bermuda Bhutan Bolivia Bosnia-and-Herzegovina Botswana Brazil British-Virgin-Islands " +
                "Brunei Bulgaria Burkina-Faso Burma Burundi Cameroon Canada Cape-Verde-Islands Cayman-Islands " +
                "Central-African-Republic Chad Chile China Columbia Comoros Congo Cook-Islands Costa-Rica " +
                "Cote-D-Ivoire Croatia Cuba Cyprus Czech-Republic Denmark Djibouti Dominica Dominican-Republic " +
                "Ecuador Egypt El-Salvador Equatorial-Guinea Eritrea Estonia Ethiopia Faroe-Islands Fiji Finland " +
                "France French-Guiana French-Polynesia Gabon Gambia Georgia Germany Ghana Gibraltar Greece " +
                "Greenland Grenada Guam Guatemala Guinea Guinea-Bissau Guyana Haiti Honduras Hong-Kong Hungary " +
                "Iceland India Indonesia Iran Iraq Ireland Israel Italy Jamaica Japan Jordan Kazakhstan Kenya " +
                "Kiribati Kuwait Kyrgyzstan Laos Latvia Lebanon Lesotho Liberia Libya Liechtenstein Lithuania " +
                "Luxembourg Macau Macedonia Madagascar Malawi Malaysia Maldives Mali Malta Mauritania Mauritius " +
                "Mexico Moldova Monaco Mongolia Montserrat Morocco Mozambique Namibia Nauru Nepal Netherlands " +
                "Netherlands-Antilles New-Zealand Nicaragua Niger Nigeria North-Korea Norway Oman Pakistan Palau " +
                "Panama Papua-New-Guinea Paraguay Peru Philippines Poland Portugal Puerto-Rico Qatar Reunion " +
                "Romania Russia Rwanda San-Marino Saudi-Arabia Senegal Serbia Seychelles Sierra-Leone Singapore " +
                "Slovakia Slovenia Solomon-Islands Somalia South-Africa South-Korea Spain Sri-Lanka " +
                "St-Kitts-and-Nevis St-Lucia St-Vincent-and-The-Grenadines-Islands Sudan Suriname Swaziland " +
                "Sweden Switzerland Syria Taiwan Tajikistan Tanzania Thailand Togo Tonga Trinidad-and-Tobago " +
                "Tunisia Turkey Turkmenistan Uganda Ukraine United-Arab-Emirates United-Kingdom United-States " +
                "Uruguay USVI Uzbekistan Venezuela Vietnam Yemen Zambia Zimbabwe").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            LblLimitResults = Label();
            LimitResults = new UIIntegerUpDown { Minimum = 1, Maximum = 100000 };
            LblSaveToList = Label();
            SaveToList = new UIComboBox { Width = 200 };
            BtnAddList = new UISymbolButton { Size = new Size(32, 29), Text = "+" };
            BtnRefreshList = new UISymbolButton { Size = new Size(32, 29), Text = "⟳" };
            LblOptions = Label();
            IsDebug = new UICheckBox { Width = 130 };
            IsLoadImages = new UICheckBox { Width = 130 };
            BtnOtherOptions = Button();
            MnClearCache = new ToolStripMenuItem();
            MnTest = new ToolStripMenuItem();
            MnActions = new ContextMenuStrip(components);
            MnActions.Items.AddRange(new ToolStripItem[] { MnClearCache, MnTest });
            BtnActions = Button();
            BtnProses = Button();
            BtnContinue = Button();
            BtnExportToExcel = Button();
            BtnContinue.Visible = BtnExportToExcel.Visible = false;
            Progres = new UIProcessBar { Size = new Size(930, 16), Visible = false };
            var PnlTop = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 214, Padding = new Padding(8) };
            PnlTop.Controls.AddRange(new Control[] { LblData, LblCategory, Category, Country, LblLimitResults, LimitResults, LblSaveToList, SaveToList, BtnAddList,
                BtnRefreshList, LblOptions, IsDebug, IsLoadImages, BtnOtherOptions, BtnActions, BtnProses, BtnContinue, BtnExportToExcel, Progres });
            foreach (var Last in new Control[] { LblData, Country, LimitResults, BtnRefreshList, BtnActions, BtnExportToExcel })
                PnlTop.SetFlowBreak(Last, true);

            Browser = new ScraperBrowser { Dock = DockStyle.Fill };
            Waiting = new ProgressBar { Dock = DockStyle.Top, Height = 8, Style = ProgressBarStyle.Marquee, Visible = false };
            radialMenu1 = new Panel { Dock = DockStyle.Bottom, Height = 4 };
            pnlMain = new Panel { Dock = DockStyle.Fill };
            pnlMain.Controls.AddRange(new Control[] { Browser, Waiting, radialMenu1 });
            WaitingDescription = new UILabel { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
            pnlWaiting = new Panel { Size = new Size(400, 80), Location = new Point(260, 120), BorderStyle = BorderStyle.FixedSingle, Visible = false };
            pnlWaiting.Controls.Add(WaitingDescription);
            TabProcess = new TabPage();
            TabProcess.Controls.AddRange(new Control[] { pnlWaiting, pnlMain });
            Result = new GridView<Lead> { Dock = DockStyle.Fill };
            TabResult = new TabPage();
            TabResult.Controls.Add(Result);
            Log = new LogView { Dock = DockStyle.Fill };
            TabLogs = new TabPage();
            TabLogs.Controls.Add(Log);
            TabMain = new UITabControl { Dock = DockStyle.Fill };
            TabMain.TabPages.AddRange(new[] { TabProcess, TabResult, TabLogs });

            timer1 = new System.Windows.Forms.Timer(components) { Interval = 1000 };
            TimerWaiting = new System.Windows.Forms.Timer(components) { Interval = 60000 };
            timerSaveSetting = new System.Windows.Forms.Timer(components) { Interval = 5000 };
            timerSaveToDb = new System.Windows.Forms.Timer(components) { Interval = 30000 };
            SaveExcel = new SaveFileDialog { Filter = "Excel|*.xlsx" };

            BtnAddList.Click += new EventHandler(BtnAddList_Click);
            BtnRefreshList.Click += new EventHandler(BtnRefreshList_Click);
            BtnOtherOptions.Click += new EventHandler(BtnOtherOptions_Click);
            BtnActions.Click += new EventHandler(BtnActions_Click);
            BtnProses.Click += new EventHandler(BtnProses_Click);
            BtnExportToExcel.Click += new EventHandler(BtnExportToExcel_Click);
            timer1.Tick += new EventHandler(timer1_Tick);
            TimerWaiting.Tick += new EventHandler(TimerWaiting_Tick);
            timerSaveSetting.Tick += new EventHandler(timerSaveSetting_Tick);
            timerSaveToDb.Tick += new EventHandler(timerSaveToDb_Tick);
            FormClosed += new FormClosedEventHandler(FrmPoint2homesInternational_FormClosed);

            ClientSize = new Size(960, 680);
            Controls.AddRange(new Control[] { TabMain, PnlTop });
            Text = "Point2homes International";
        }
    }
}
