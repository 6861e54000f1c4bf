/// <summary>
/// Empty subclass that binds AbstractOverlayCanvas to its own type.
/// </summary>
public class OverlaySchoolCanvas : AbstractOverlayCanvas<OverlaySchoolCanvas>
{
}
