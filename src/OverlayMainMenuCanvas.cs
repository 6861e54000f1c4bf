/// <summary>
/// Overlay canvas type for the main menu shown over the game.
/// </summary>
public class OverlayMainMenuCanvas : AbstractOverlayCanvas<OverlayMainMenuCanvas>
{
}
