using System;

namespace Obsalin
{
    /// <summary>
    /// One row of the Logs tab; errors use the Error category.
    /// </summary>
    public class Log
    {
        public DateTime Date { get; set; }
        public string Tool { get; set; }
        public string Category { get; set; }
        public string Message { get; set; }
    }
}
