namespace PRIBEVAN
{
    /// <summary>
    /// A node of a dialogue file: its title, its tags and its body.
    /// </summary>
    public class Node
    {
        public string title;
        public string tag;
        public string text;
    }
}
