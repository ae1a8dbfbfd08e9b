/*
 * Scrapes listing cards from the page loaded in the WebView2 DevTools context into leads, and
 * drives the form's waiting and idle states around that work. GetDetail waits a random interval,
 * takes the cards from GetList and turns each into a Lead. It drops duplicate URLs and disallowed
 * phones, then appends to Result until Progres reaches Session.TargetLimit. After a full page it
 * calls ShowWaiting, which locks the main panel and restarts timer1 with a random number of
 * seconds. ScrollAndNextPage then either clicks the next-page button and calls GetDetail again, or
 * restores the idle UI. Session.IsProcessing is the shared flag that Stop clears and GetDetail
 * checks before every card.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using Obsalin.AdvanceScraper;
using Sunny.UI;
using WebView2.DevTools.Dom;
using HtmlElement = WebView2.DevTools.Dom.HtmlElement;
using Win = System.Windows;

namespace Obsalin
{
    public partial class FrmPoint2homesInternational : FrmWithCallBack
	{
		public void Stop()
		{
			// The flag is cleared before anything is disposed, so a running GetDetail loop returns
			// at its next card check instead of querying a disposed Driver.
			Session.IsProcessing = false;

			// The null-conditional calls let Stop run even when the log, result view, driver or
			// browser was never created.
			Log?.Stop();
			Result?.Stop();

			Driver?.DisposeAsync();
			Browser?.DisposeBrowser();
		}
		public void ResetCount()
		{
			// CountNewMessage is raised once per lead added in GetDetail, so this restarts that
			// tally from zero.
			CountNewMessage = 0;
		}
		/// <summary>
		/// Maps the three fixed category labels to string ids by exact match. Any other label,
		/// including null, matches no case and yields "".
		/// </summary>
		private string GetCategoryId(string Category)
		{
			string Id = "";
			switch (Category)
			{
				case "일반매물": Id = "10"; break;
				case "상담예약매물": Id = "20"; break;
				case "특판/대행매물": Id = "50"; break;
			}
			return Id;
		}
		/// <summary>
		/// Exact, case-sensitive match on hyphenated country names: "South-Korea" gives "169",
		/// while "South Korea" or "south-korea" falls through and returns "".
		/// </summary>
		private string GetCountryId(string Country)
		{
			string Id = "";
			switch (Country)
			{
				case "Afghanistan": Id = "2"; break;
				case "Albania": Id = "3"; break;
				case "Algeria": Id = "4"; break;
				case "American-Samoa": Id = "5"; break;
				case "Andorra": Id = "6"; break;
				case "Angola": Id = "7"; break;
				case "Antigua-and-Barbuda": Id = "8"; break;
				case "Argentina": Id = "9"; break;
				case "Armenia": Id = "10"; break;
				case "Aruba": Id = "11"; break;
				case "Australia": Id = "12"; break;
				case "Austria": Id = "13"; break;
				case "Azerbaijan": Id = "14"; break;
				case "Bahamas": Id = "15"; break;
				case "Bahrain": Id = "16"; break;
				case "Bangladesh": Id = "17"; break;
				case "Barbados": Id = "18"; break;
				case "Belarus": Id = "19"; break;
				case "Belgium": Id = "20"; break;
				case "Belize": Id = "21"; break;
				case "Benin": Id = "22"; break;
				case "Bermuda": Id = "23"; break;
				case "Bhutan": Id = "24"; break;
				case "Bolivia": Id = "25"; break;
				case "Bosnia-and-Herzegovina": Id = "26"; break;
				case "Botswana": Id = "27"; break;
				case "Brazil": Id = "28"; break;
				case "British-Virgin-Islands": Id = "29"; break;
				case "Brunei": Id = "30"; break;
				case "Bulgaria": Id = "31"; break;
				case "Burkina-Faso": Id = "32"; break;
				case "Burma": Id = "33"; break;
				case "Burundi": Id = "34"; break;
				case "Cameroon": Id = "35"; break;
				case "Canada": Id = "36"; break;
				case "Cape-Verde-Islands": Id = "37"; break;
				case "Cayman-Islands": Id = "38"; break;
				case "Central-African-Republic": Id = "39"; break;
				case "Chad": Id = "40"; break;
				case "Chile": Id = "41"; break;
				case "China": Id = "42"; break;
				case "Columbia": Id = "43"; break;
				case "Comoros": Id = "44"; break;
				case "Congo": Id = "45"; break;
				case "Cook-Islands": Id = "46"; break;
				case "Costa-Rica": Id = "47"; break;
				case "Cote-D-Ivoire": Id = "48"; break;
				case "Croatia": Id = "49"; break;
				case "Cuba": Id = "50"; break;
				case "Cyprus": Id = "51"; break;
				case "Czech-Republic": Id = "52"; break;
				case "Denmark": Id = "53"; break;
				case "Djibouti": Id = "54"; break;
				case "Dominica": Id = "55"; break;
				case "Dominican-Republic": Id = "56"; break;
				case "Ecuador": Id = "57"; break;
				case "Egypt": Id = "58"; break;
				case "El-Salvador": Id = "59"; break;
				case "Equatorial-Guinea": Id = "60"; break;
				case "Eritrea": Id = "61"; break;
				case "Estonia": Id = "62"; break;
				case "Ethiopia": Id = "63"; break;
				case "Faroe-Islands": Id = "64"; break;
				case "Fiji": Id = "65"; break;
				case "Finland": Id = "66"; break;
				case "France": Id = "67"; break;
				case "French-Guiana": Id = "68"; break;
				case "French-Polynesia": Id = "69"; break;
				case "Gabon": Id = "70"; break;
				case "Gambia": Id = "71"; break;
				case "Georgia": Id = "72"; break;
				case "Germany": Id = "73"; break;
				case "Ghana": Id = "74"; break;
				case "Gibraltar": Id = "75"; break;
				case "Greece": Id = "76"; break;
				case "Greenland": Id = "77"; break;
				case "Grenada": Id = "78"; break;
				case "Guam": Id = "79"; break;
				case "Guatemala": Id = "80"; break;
				case "Guinea": Id = "81"; break;
				case "Guinea-Bissau": Id = "82"; break;
				case "Guyana": Id = "83"; break;
				case "Haiti": Id = "84"; break;
				case "Honduras": Id = "85"; break;
				case "Hong-Kong": Id = "86"; break;
				case "Hungary": Id = "87"; break;
				case "Iceland": Id = "88"; break;
				case "India": Id = "89"; break;
				case "Indonesia": Id = "90"; break;
				case "Iran": Id = "91"; break;
				case "Iraq": Id = "92"; break;
				case "Ireland": Id = "93"; break;
				case "Israel": Id = "94"; break;
				case "Italy": Id = "95"; break;
				case "Jamaica": Id = "96"; break;
				case "Japan": Id = "97"; break;
				case "Jordan": Id = "98"; break;
				case "Kazakhstan": Id = "99"; break;
				case "Kenya": Id = "100"; break;
				case "Kiribati": Id = "101"; break;
				case "Kuwait": Id = "102"; break;
				case "Kyrgyzstan": Id = "103"; break;
				case "Laos": Id = "104"; break;
				case "Latvia": Id = "105"; break;
				case "Lebanon": Id = "106"; break;
				case "Lesotho": Id = "107"; break;
				case "Liberia": Id = "108"; break;
				case "Libya": Id = "109"; break;
				case "Liechtenstein": Id = "110"; break;
				case "Lithuania": Id = "111"; break;
				case "Luxembourg": Id = "112"; break;
				case "Macau": Id = "113"; break;
				case "Macedonia": Id = "114"; break;
				case "Madagascar": Id = "115"; break;
				case "Malawi": Id = "116"; break;
				case "Malaysia": Id = "117"; break;
				case "Maldives": Id = "118"; break;
				case "Mali": Id = "119"; break;
				case "Malta": Id = "120"; break;
				case "Mauritania": Id = "121"; break;
				case "Mauritius": Id = "122"; break;
				case "Mexico": Id = "123"; break;
				case "Moldova": Id = "124"; break;
				case "Monaco": Id = "125"; break;
				case "Mongolia": Id = "126"; break;
				case "Montserrat": Id = "127"; break;
				case "Morocco": Id = "128"; break;
				case "Mozambique": Id = "129"; break;
				case "Namibia": Id = "130"; break;
				case "Nauru": Id = "131"; break;
				case "Nepal": Id = "132"; break;
				case "Netherlands": Id = "133"; break;
				case "Netherlands-Antilles": Id = "134"; break;
				case "New-Zealand": Id = "135"; break;
				case "Nicaragua": Id = "136"; break;
				case "Niger": Id = "137"; break;
				case "Nigeria": Id = "138"; break;
				case "North-Korea": Id = "139"; break;
				case "Norway": Id = "140"; break;
				case "Oman": Id = "141"; break;
				case "Pakistan": Id = "142"; break;
				case "Palau": Id = "143"; break;
				case "Panama": Id = "144"; break;
				case "Papua-New-Guinea": Id = "145"; break;
				case "Paraguay": Id = "146"; break;
				case "Peru": Id = "147"; break;
				case "Philippines": Id = "148"; break;
				case "Poland": Id = "149"; break;
				case "Portugal": Id = "150"; break;
				case "Puerto-Rico": Id = "151"; break;
				case "Qatar": Id = "152"; break;
				case "Reunion": Id = "153"; break;
				case "Romania": Id = "154"; break;
				case "Russia": Id = "155"; break;
				case "Rwanda": Id = "156"; break;
				case "San-Marino": Id = "157"; break;
				case "Saudi-Arabia": Id = "158"; break;
				case "Senegal": Id = "159"; break;
				case "Serbia": Id = "160"; break;
				case "Seychelles": Id = "161"; break;
				case "Sierra-Leone": Id = "162"; break;
				case "Singapore": Id = "163"; break;
				case "Slovakia": Id = "164"; break;
				case "Slovenia": Id = "165"; break;
				case "Solomon-Islands": Id = "166"; break;
				case "Somalia": Id = "167"; break;
				case "South-Africa": Id = "168"; break;
				case "South-Korea": Id = "169"; break;
				case "Spain": Id = "170"; break;
				case "Sri-Lanka": Id = "171"; break;
				case "St-Kitts-and-Nevis": Id = "172"; break;
				case "St-Lucia": Id = "173"; break;
				case "St-Vincent-and-The-Grenadines-Islands": Id = "174"; break;
				case "Sudan": Id = "175"; break;
				case "Suriname": Id = "176"; break;
				case "Swaziland": Id = "177"; break;
				case "Sweden": Id = "178"; break;
				case "Switzerland": Id = "179"; break;
				case "Syria": Id = "180"; break;
				case "Taiwan": Id = "181"; break;
				case "Tajikistan": Id = "182"; break;
				case "Tanzania": Id = "183"; break;
				case "Thailand": Id = "184"; break;
				case "Togo": Id = "185"; break;
				case "Tonga": Id = "186"; break;
				case "Trinidad-and-Tobago": Id = "187"; break;
				case "Tunisia": Id = "188"; break;
				case "Turkey": Id = "189"; break;
				case "Turkmenistan": Id = "190"; break;
				case "Uganda": Id = "191"; break;
				case "Ukraine": Id = "192"; break;
				case "United-Arab-Emirates": Id = "193"; break;
				case "United-Kingdom": Id = "194"; break;
				case "United-States": Id = "195"; break;
				case "Uruguay": Id = "196"; break;
				case "USVI": Id = "197"; break;
				case "Uzbekistan": Id = "198"; break;
				case "Venezuela": Id = "199"; break;
				case "Vietnam": Id = "200"; break;
				case "Yemen": Id = "201"; break;
				case "Zambia": Id = "202"; break;
				case "Zimbabwe": Id = "203"; break;
			}

			return Id;
		}

        public void ShowWaiting(int inSecond)
        {
            // Invoke runs the body on the UI thread, because ShowWaiting is called from
            // GetDetail's await continuations and touches controls.
            this.Invoke(new Action(() =>
            {
                // Stopping timer1 before setting WaitingSeconds and starting it again afterwards
                // makes the countdown restart from the new value instead of continuing an old one.
                this.timer1.Stop();

                this.WaitingSeconds = inSecond;
                // The main panel and radial menu stay locked until ScrollAndNextPage reaches the
                // last page and re-enables them.
                this.pnlMain.Enabled = false;
                this.radialMenu1.Visible = false;
                this.pnlWaiting.Visible = true;
                this.WaitingDescription.Text = "Message please wait for max " + this.WaitingSeconds + " Seconds...";

                this.timer1.Start();
            }));
        }

        public void AddLog(string Message, string Category = "Info", bool AddToDebug = true)
		{
			// ToolName is passed as the log source; when Log is null the message is silently
			// dropped.
			Log?.AddData(ToolName, Message, Category, AddToDebug);
		}
		public void TranslateForm()
		{
			// Every label is read from the current TranslationText. The log and result views are
			// then asked to translate their own captions, so calling this again re-applies a
			// changed language.
			TranslationText Translation = BaseConfig<TranslationText>.Current;
			LblCategory.Text = Translation.Category;
			LblLimitResults.Text = Translation.LimitResults;
			LblData.Text = Translation.Data;
			LblSaveToList.Text = Translation.SaveToList;
			LblOptions.Text = Translation.Options;
			IsDebug.Text = Translation.IsDebug;
			IsLoadImages.Text = Translation.IsLoadImages;
			BtnProses.Text = Translation.Start;
			BtnContinue.Text = Translation.Continue;
			BtnExportToExcel.Text = Translation.ExportToExcel;
			BtnOtherOptions.Text = Translation.OtherOptions;
			BtnActions.Text = Translation.Actions;
			MnClearCache.Text = Translation.ClearCache;
			MnTest.Text = Translation.Test;
			TabProcess.Text = Translation.Process;
			TabResult.Text = Translation.Results;
			TabLogs.Text = Translation.Logs;
			Log?.Translate();
			Result?.Translate();
		}
		public async void ScrollAndNextPage()
        {
			// Scrolling to the top, pausing one second and then jumping to the bottom brings the
			// pagination at the foot of the page into view before it is queried.
			await Driver.EvaluateExpressionAsync("window.scrollTo(0,1);");
			await Task.Delay(1000);
			await Driver.EvaluateExpressionAsync("window.scrollTo(0,document.body.scrollHeight);");
			bool IsNext = false;
			try
			{
				var DisableButton = await Driver.QuerySelectorAsync<HtmlElement>("ul.pagination > li.pagination__next.disabled");
				// A next page is assumed only when no disabled next item exists. If the query
				// throws, IsNext stays false and the run ends as if this were the last page.
				IsNext = DisableButton == null;
			}
			catch (Exception e)
			{
				Log.Error("", "", e);
			}
			if (IsNext)
            {
				var Elements = await Driver.QuerySelectorAsync<HtmlElement>("ul.pagination > li.pagination__next > button");
				// If the next button itself is missing, control falls through to the end-of-run
				// state below.
				if (Elements != null)
                {
					await Elements.ClickAsync();
					await Task.Delay(1000);
					// GetDetail is async void and not awaited, so this method returns right after
					// starting the next page's scrape.
					GetDetail();
					return;
                }
			}
			// No next page
			timer1.Stop();
			// These lines undo what ShowWaiting locked, then hand over to SetIdleState.
			pnlMain.Enabled = true;
			this.radialMenu1.Visible = true;
			SetIdleState();
		}
		public async Task<List<HtmlElement>> GetList()
		{
			List<HtmlElement> Results = new List<HtmlElement>();
			try
			{
				// The query works in two levels: each direct child block of the content wrapper,
				// then every card inside it. Card order follows page order.
				var ElementsList = await Driver.QuerySelectorAllAsync<HtmlElement>("div.content__wrap>div>div");
				if (ElementsList != null)
				{
					foreach (var Element in ElementsList)
					{
						var List = await Element.QuerySelectorAllAsync<HtmlElement>("div.card-item");
						Results.AddRange(List);
					}
				}
				// On an exception the cards collected before the failure are still returned, so
				// GetDetail may process a partial page.
				return Results;
			}
			catch (Exception e)
			{
				Log.Error("", "", e);
			}
			return Results;
		}

		public string ToolName => "Point2homes International";
		/// <summary>
		/// Session is the shared state between the form and the run: the processing flag, the
		/// interval settings in Cfg, TargetLimit, and the Results and Logs lists.
		/// </summary>
		public AppSession Session;
		public WebView2DevToolsContext Driver;
		/// <summary>
		/// Set only by ShowWaiting and holds the length of the current wait in seconds.
		/// </summary>
		private int WaitingSeconds;
		/// <summary>
		/// A single instance means successive RandomSeconds calls draw from one sequence instead of
		/// reseeding on every call.
		/// </summary>
		private readonly Random Rnd = new Random();

		public FrmPoint2homesInternational(AppSession session)
		{
			InitializeComponent();
			Session = session;
			// Log and Result are bound to the session's own lists, so entries added through the
			// form are kept in the Session.
			Log.Session = Session;
			Log.Datas = Session.Logs;
			Result.Datas = Session.Results;
			// FindStringExact returns -1 when the saved text is not among the items, which leaves
			// that list with no selection.
			Category.SelectedIndex = Category.FindStringExact(Session.Category);
			Country.SelectedIndex = Country.FindStringExact(Session.Country);
			LimitResults.Value = Session.TargetLimit;
			IsDebug.Checked = Session.IsDebug;
			IsLoadImages.Checked = Session.IsLoadImage;
			// The export button is shown only when the session already holds results.
			BtnExportToExcel.Visible = Result.Datas.Count > 0;
			// The list refresh and translation run last, after the controls have been filled from
			// the Session.
			BtnRefreshList_Click(this, EventArgs.Empty);
			TranslateForm();
		}

		/// <summary>
		/// Reads the cards of the page into the results, then waits for the next page.
		/// </summary>
		public async void GetDetail()
		{
			try
			{
				// The first wait before reading a page is a random whole number of seconds. For
				// example, IntervalListMin 3 and IntervalListMax 7 give 3 to 7 seconds, multiplied
				// by 1000 for milliseconds.
				await Task.Delay(RandomSeconds(Session.Cfg.IntervalListMin, Session.Cfg.IntervalListMax) * 1000);
				foreach (var Card in await GetList())
				{
					// The processing flag is checked before each card, so Stop takes effect within
					// one card plus its detail delay.
					if (!Session.IsProcessing) return;
					var Link = await Card.QuerySelectorAsync<HtmlElement>("a");
					// A card without any anchor has no name or URL and is skipped.
					if (Link == null) continue;
					var Tel = await Card.QuerySelectorAsync<HtmlElement>("a[href^='tel:']");
					// Name and Url come from the card's first anchor. Phone is the href of a tel:
					// link with its four-character "tel:" prefix cut off, so "tel:+441234" becomes
					// "+441234" before FormatPhone.
					var Item = new Lead
					{
						Name = (await Link.GetTextContentAsync()).Trim(),
						Url = await Link.GetAttributeAsync("href"),
						Address = await GetText(Card, ".address"),
						Price = await GetText(Card, ".price"),
						Phone = FormatPhone(Tel == null ? "" : (await Tel.GetAttributeAsync("href")).Substring(4)),
					};
					// Duplicates are found by Url across all of Result.Datas, including earlier
					// pages and results restored from the session. Skipped cards add nothing to
					// the progress count.
					if (Result.Datas.Exists(x => x.Url == Item.Url) || !IsPhoneAllowed(Item.Phone)) continue;

					Result.AddData(Item);
					IncrementProgress();
					CountNewMessage++;
					Session.LastUpdate = DateTime.UtcNow;
					AddLog($"{Item.Name} {Item.Phone}".Trim());
					// The limit is checked after every added lead, and the run ends at once,
					// without the per-lead delay or the next-page wait.
					if (Progres.Value >= Session.TargetLimit)
					{
						SetIdleState();
						return;
					}
					// Each accepted lead is followed by a random delay between IntervalDetailMin
					// and IntervalDetailMax seconds.
					await Task.Delay(RandomSeconds(Session.Cfg.IntervalDetailMin, Session.Cfg.IntervalDetailMax) * 1000);
				}
				// The next-page wait starts only if the run was not stopped while the last card
				// was being handled.
				if (Session.IsProcessing)
					ShowWaiting(RandomSeconds(Session.Cfg.IntervalNextPageMin, Session.Cfg.IntervalNextPageMax));
			}
			catch (Exception e)
			{
				// Any failure while reading a page ends the run in the idle state, without moving
				// on to the next page.
				Log.Error(ToolName, "GetDetail", e);
				SetIdleState();
			}
		}

		private static async Task<string> GetText(HtmlElement Card, string Selector)
		{
			var Element = await Card.QuerySelectorAsync<HtmlElement>(Selector);
			// A missing element gives "" instead of null, so Lead fields are never null from this
			// helper.
			return Element == null ? "" : (await Element.GetTextContentAsync()).Trim();
		}

		/// <summary>A whole number of seconds from Min to Max.</summary>
		private int RandomSeconds(int Min, int Max)
		{
			// Random.Next excludes its upper bound, so adding 1 makes Max inclusive: Min 2 and Max
			// 5 can return 2, 3, 4 or 5. Min equal to Max always returns Min, and a Max below Min
			// - 1 makes Random.Next throw ArgumentOutOfRangeException.
			return Rnd.Next(Min, Max + 1);
		}

		protected override void Dispose(bool disposing)
		{
			// The designer's components container is disposed only on an explicit dispose, not
			// during finalization.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
