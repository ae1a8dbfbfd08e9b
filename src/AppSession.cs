/*
 * Holds the changing state of one named session: search inputs, paging and scroll counters,
 * processing flags, collected targets, results, logs, id lists and insert, update and ignore
 * tallies. The constructor gives every string an empty value and every list a fresh empty
 * instance, then stamps LastUpdate in UTC. SetData later swaps in result and log lists and
 * refreshes that stamp.
 */
using System;
using System.Collections.Generic;

namespace Obsalin
{
    public class AppSession
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string LastProcess { get; set; }
        public string SearchKeyword { get; set; }
        public string Category { get; set; }
        public string Country { get; set; }
        /// <summary>
        /// These initializers run before the constructor body, which never touches them, so
        /// TargetLimit 10, Page 1 and ScrollKe 1 hold until a caller changes them.
        /// </summary>
        public int TargetLimit { get; set; } = 10;
        public bool IsDebug { get; set; } = false;
        public bool IsLoadImage { get; set; } = false;
        public int Page { get; set; } = 1;
        public int ScrollKe { get; set; } = 1;
        public bool IsProcessing { get; set; } = false;
        public bool IsStopScroll { get; set; } = false;
        public AppSettings Cfg { get; set; }
        public List<LeadTarget> Targets { get; set; }
        public List<Lead> Results { get; set; }
        public List<Log> Logs { get; set; }
        public List<string> ListIds { get; set; }
        public List<string> ListIdsStr { get; set; }
        public int JmlInsert { get; set; } = 0;
        public int JmlUpdate { get; set; } = 0;
        public int JmlIgnored { get; set; } = 0;
        public DateTime LastUpdate { get; set; }

        public AppSession(string code, string name, AppSettings cfg)
        {
            Code = code;
            Name = name;
            LastProcess = "";
            SearchKeyword = "";
            Category = "";
            Country = "";
            Cfg = cfg;

            Targets = new List<LeadTarget>();
            Results = new List<Lead>();
            Logs = new List<Log>();
            ListIds = new List<string>();
            ListIdsStr = new List<string>();

            LastUpdate = DateTime.UtcNow;
        }

        /// <summary>
        /// Stores both lists by reference, so later changes made through the caller's lists show up
        /// here. Null arguments are stored as given.
        /// </summary>
        public void SetData(List<Lead> results, List<Log> logs)
        {
            this.Results = results;
            this.Logs = logs;
            LastUpdate = DateTime.UtcNow;
        }
    }
}
