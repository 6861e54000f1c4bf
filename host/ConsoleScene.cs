using UnityEngine;

namespace Host
{
	public partial class GameHost
	{
		/// <summary>
		/// The debug tools in "Main": the debug panel's information pages (they register when the
		/// game has loaded), the bug report button and the visual debugger with its toggle button.
		/// </summary>
		static void BuildConsoleScene()
		{
			var tools = new GameObject("DebugTools");
			tools.AddComponent<SRDebuggerExtension>();
			MenuButton(tools, "BugReportButton", tools.AddComponent<ActivateBugReporter>().ShowBugPanelWithEvents);

			var overlay = new GameObject("VisualDebugger");
			overlay.SetActive(false);
			var visual = overlay.AddComponent<VisualDebugger>();
			Set(visual, "_text", Child<TMPro.TextMeshProUGUI>(overlay, "Text"));
			overlay.SetActive(true);
			MenuButton(tools, "VisualDebuggerButton", visual.Toggle);
		}

		/// <summary>Runs a player's input as the engine runs an input event: what the game throws is logged, and the game goes on.</summary>
		static void AsInputEvent(System.Action input)
		{
			try { input(); }
			catch (System.Exception e) { Debug.LogException(e); }
		}

		/// <summary>
		/// The debug panel's information pages, each entry as "Category/Title: value"; a value that
		/// can't be read shows its error, as the panel's field would.
		/// </summary>
		void PrintSystemInfo()
		{
			foreach (var page in SRDebug.Instance.GetSystemInfo())
			{
				foreach (var entry in page.Value)
				{
					string value;
					try { value = System.Convert.ToString(entry.Value, System.Globalization.CultureInfo.InvariantCulture); }
					catch (System.Exception e) { value = "(" + e.Message + ")"; }
					_out.WriteLine(page.Key + "/" + entry.Title + ": " + value);
				}
			}
		}
	}
}
