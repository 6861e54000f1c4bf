/// <summary>
/// A single overlay canvas shown over everything else by activating its object.
/// </summary>
public abstract class AbstractOverlayCanvas<T> : Singleton<T> where T : AbstractOverlayCanvas<T>
{
    public void ShowOverlay()
    {
        gameObject.SetActive(true);
    }

    public void HideOverlay()
    {
        gameObject.SetActive(false);
    }
}
