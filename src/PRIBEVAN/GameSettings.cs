/*
 * Holds whether the game runs windowed, plus the window width and height. The values are fixed at
 * construction because the setters are private.
 */
namespace PRIBEVAN
{
    public class GameSettings
    {
        public GameSettings(bool windowed, int width, int height)
        {
            Windowed = windowed;
            Width = width;
            Height = height;
        }

        public bool Windowed { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
    }
}
