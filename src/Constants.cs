/// <summary>
/// Holds shared string names: the needs hygiene, hunger and sleep, finished-activity and school or
/// bed travel events, and the rooms Bath, Bed, Kitchen and Livingroom, as static fields read at
/// runtime.
/// </summary>
public class Constants
{
	public static string Hygiene = "hygiene";
	public static string Hunger = "hunger";
	public static string Sleep = "sleep";
	public static string FinishedBathing = "FinishedBathing";
	public static string FinishedEating = "FinishedEating";
	public static string HomeFromSchool = "HomeFromSchool";
	public static string GoingToSchool = "GoingToSchool";
	public static string GoingToBed = "GoingToBed";
	public static string FinishedPatching = "FinishedPatching";
	public static string Bath = "Bath";
	public static string Bed = "Bed";
	public static string Kitchen = "Kitchen";
	public static string Livingroom = "Livingroom";
}
