namespace Obsalin
{
    /// <summary>The texts that the forms and controls show, in English.</summary>
    public class TranslationText : BaseConfig<TranslationText>
    {
        /// <summary>
        /// Forms read these through TranslationText.Current, so replacing Current changes the texts
        /// for all later reads.
        /// </summary>
        public string Actions { get; set; } = "Actions";
        public string Category { get; set; } = "Category";
        public string ClearCache { get; set; } = "Clear cache";
        public string Continue { get; set; } = "Continue";
        public string Data { get; set; } = "Data";
        public string ExportToExcel { get; set; } = "Export to Excel";
        public string Filters { get; set; } = "Filters";
        /// <summary>
        /// The pattern uses * as a wildcard, matching any run of characters.
        /// </summary>
        public string FilterBlockedUrls { get; set; } = "Blocked URLs (* as wildcard)";
        public string GetDetail { get; set; } = "Get detail";
        public string GetList { get; set; } = "Get list";
        public string Interval { get; set; } = "Interval";
        public string IsDebug { get; set; } = "Debug";
        public string IsLoadImages { get; set; } = "Load images";
        public string IsSaveOnlyHasPhone { get; set; } = "Save only leads with a phone";
        public string LimitResults { get; set; } = "Limit results";
        public string Login { get; set; } = "Login";
        public string Logs { get; set; } = "Logs";
        public string NextPage { get; set; } = "Next page";
        public string Options { get; set; } = "Options";
        public string OtherOptions { get; set; } = "Other options";
        public string Password { get; set; } = "Password";
        public string PhoneInitial { get; set; } = "only phones starting with these are saved";
        public string Process { get; set; } = "Process";
        public string ResetDefault { get; set; } = "Reset default";
        public string Results { get; set; } = "Results";
        public string SaveToList { get; set; } = "Save to list";
        public string Seconds { get; set; } = "seconds";
        /// <summary>
        /// BtnProses_Click compares the button text with Stop to tell a running process from an
        /// idle one. Start and Stop must therefore differ, and Current must not change during a
        /// run.
        /// </summary>
        public string Start { get; set; } = "Start";
        public string Stop { get; set; } = "Stop";
        public string Test { get; set; } = "Test";
        public string Username { get; set; } = "Username";
    }
}
