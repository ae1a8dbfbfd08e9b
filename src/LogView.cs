using System;

namespace Obsalin
{
    public class LogView : GridView<Log>
    {
        /// <summary>The session whose IsDebug sends the lines to <see cref="App.Debug"/> too.</summary>
        public AppSession Session { get; set; }

        public void AddData(string Tool, string Message, string Category, bool AddToDebug)
        {
            AddData(new Log { Date = DateTime.Now, Tool = Tool, Category = Category, Message = Message });
            // Lines always reach the grid; App.Debug also gets them only when asked and the
            // session is in debug mode.
            if (AddToDebug && Session != null && Session.IsDebug)
                App.Debug(Message, Category);
        }

        public void Error(string Tool, string Message, Exception e)
        {
            // Trim drops the space when Message is empty.
            AddData(Tool, $"{Message} {e.Message}".Trim(), "Error", true);
        }
    }
}
