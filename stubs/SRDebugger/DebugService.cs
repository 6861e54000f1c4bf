// Stands in for SRDebugger's debug service: the panel's visibility, the system information pages and the bug report sheet.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SRDebugger.Services
{
    public sealed class DebugService
    {
        readonly Dictionary<string, List<InfoEntry>> _info = new Dictionary<string, List<InfoEntry>>();
        readonly List<(Action<bool> filler, string category)> _fillers = new List<(Action<bool>, string)>();

        public bool IsDebugPanelVisible { get; private set; }

        public void ShowDebugPanel() => IsDebugPanelVisible = true;

        public void HideDebugPanel() => IsDebugPanelVisible = false;

        /// <summary>Adds an entry to a category of the information page; an entry of the same title is replaced.</summary>
        public void AddSystemInfo(InfoEntry entry, string category)
        {
            if (!_info.TryGetValue(category, out var list)) _info[category] = list = new List<InfoEntry>();
            list.RemoveAll(e => e.Title == entry.Title);
            list.Add(entry);
        }

        /// <summary>Registers a filler that refills its category each time the information page is read.</summary>
        public void AddSystemInfoFiller(Action<bool> filler, string category) => _fillers.Add((filler, category));

        /// <summary>The information page: each filler's category is emptied and filled again, then every category is returned.</summary>
        public IReadOnlyDictionary<string, List<InfoEntry>> GetSystemInfo()
        {
            foreach (var (filler, category) in _fillers)
            {
                _info.Remove(category);
                filler(false);
            }
            return _info;
        }

        /// <summary>No bug report service is reached from here: the sheet closes at once, reporting that nothing was sent.</summary>
        public void ShowBugReportSheet(Action<bool> onComplete = null)
        {
            Debug.LogWarning("SRDebugger: no bug report service, nothing was sent.");
            onComplete?.Invoke(false);
        }
    }
}
