/*
 * A named panel that adds no members to AbstractNamedPanel.
 */
using PRIBEVAN;

public class Menu : AbstractNamedPanel
{
}
