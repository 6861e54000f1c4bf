using System.Linq;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// The day and time shown in "Main": the clock of time units in its container, the dial and the
	/// wired clocks, the calendar date (pressing it shows the month: the days crossed out and the
	/// days with an entry, whose buttons show the entry), the rooms' lighting that follows the
	/// period, and a lamp's light. Sprites are blank and named after the period they stand for.
	/// </summary>
	public partial class GameHost
	{
		static readonly string[] Periods = { "Morning", "Noon", "Afternoon", "Evening" };

		/// <summary>Called by BuildMain.</summary>
		void BuildTime()
		{
			var container = Panel<BasicPanel>("ClockContainer");
			var clock = Child<Clock>(container.gameObject, "Clock");
			clock.PeriodIconImage = Child<Image>(clock.gameObject, "PeriodIcon");
			clock.PeriodIconImageTween = Child<Image>(clock.gameObject, "PeriodIconTween");
			clock.PeriodIconSprites = Sprites("Icon");
			clock.TimeUnitImages_Glows = Images(clock.gameObject, "UnitGlow", 2);
			clock.WhiteGlow = new Sprite { name = "WhiteGlow" };
			clock.RedGlow = new Sprite { name = "RedGlow" };
			clock.TimeUnitImages_Unused = Images(clock.gameObject, "UnitUnused", 2);
			clock.TimeUnitSprites_Unused = Sprites("Unused");
			clock.TimeUnitImages_Used = Images(clock.gameObject, "UnitUsed", 2);
			clock.TimeUnitSprites_Used = Sprites("Used");

			var dial = Child<TempClock>(container.gameObject, "TempClock");
			FillDial(dial);
			var wired = Child<TempWiredClock>(container.gameObject, "WiredClock");
			FillDial(wired);
			wired.secundaryOverly = Child<Image>(wired.gameObject, "SecondaryOverlay");
			wired.TimePeriodImage = Child<Image>(wired.gameObject, "TimePeriod");
			wired.TimePeriods = Sprites("TimePeriod");

			var calendar = new GameObject("CalendarButton").AddComponent<Calendar>();
			var press = calendar.gameObject.AddComponent<Button>();
			calendar.dayTextMeshPro = Child<TextMeshProUGUI>(calendar.gameObject, "Day");
			calendar.monthTextMeshPro = Child<TextMeshProUGUI>(calendar.gameObject, "Month");
			calendar.FreeActivity = Child<ActivityRestrictionsHandler>(calendar.gameObject, "FreeActivity");

			var month = Child<CalendarHandler>(calendar.gameObject, "MonthView");
			month.gameObject.SetActive(false);
			month.CloseupDay = Child<Text>(month.gameObject, "CloseupDay");
			month.CloseupText = Child<Text>(month.gameObject, "CloseupText");
			month.calendarDays = Enumerable.Range(1, 42).Select(i =>
			{
				var cell = Child<CalendarCell>(month.gameObject, "CalendarDay" + i);
				cell.textDay = Child<Text>(cell.gameObject, "Day");
				cell.activeImage = Child<Image>(cell.gameObject, "Active");
				cell.crossedImage = Child<Image>(cell.gameObject, "Crossed");
				var button = cell.gameObject.AddComponent<Button>();
				button.enabled = false;
				button.onClick.AddListener(() => month.PopulateDayCloseup(cell));
				return cell.gameObject;
			}).ToArray();
			Child<Button>(month.gameObject, "CloseCalendarButton").onClick.AddListener(() => month.gameObject.SetActive(false));
			press.onClick.AddListener(() =>
			{
				month.gameObject.SetActive(true);
				month.InitialMonthSetup();
			});

			var lighting = new GameObject("RoomLighting");
			Set(lighting.AddComponent<DaytimeListener>(), "_animator", lighting.AddComponent<Animator>());
			var lamp = Child<SceneLighting>(lighting, "LampLight");
			Set(lamp, "_id", "Lamp");
			Set(lamp, "_light", Child<Image>(lamp.gameObject, "Light"));
			Set(lamp, "_state", LightingState.Active);
			Set(lamp, "_colour", Color.white);
		}

		/// <summary>A dial's pointer, overlay and period icon.</summary>
		static void FillDial(TempClock dial)
		{
			dial.pointer = Child<RectTransform>(dial.gameObject, "Pointer");
			dial.overlay = Child<Image>(dial.gameObject, "Overlay");
			dial.Icon = Child<Image>(dial.gameObject, "Icon");
			dial.Icons = Sprites("DialIcon");
		}

		static Image[] Images(GameObject parent, string name, int count) =>
			Enumerable.Range(0, count).Select(i => Child<Image>(parent, name + i)).ToArray();

		/// <summary>One sprite a period (the last stands for the evening and the night).</summary>
		static Sprite[] Sprites(string kind) => Periods.Select(period => new Sprite { name = period + kind }).ToArray();
	}
}
