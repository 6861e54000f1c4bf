using Partner;
using Lantaro.MyChild.Model;
using PRIBEVAN;
using PRIBEVAN.Storage;

namespace Lantaro.MyChild.Model
{
    // For items such as cups, mugs, plates.
    // Things that can be broken.
    public interface IBreakableItem
    {
        /// <summary>
        /// BreaksInto names what the item turns into when Break is called.
        /// </summary>
        string BreaksInto { get; }
        void Break();
    }
}
