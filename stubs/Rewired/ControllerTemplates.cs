// Stands in for Rewired's controller template interfaces that the game's own template file builds on.
namespace Rewired
{
    public interface IControllerTemplate { }

    public interface IControllerTemplateAxis { }
}
