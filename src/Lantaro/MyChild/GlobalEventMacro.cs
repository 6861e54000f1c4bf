/*
 * Data rule linking an event name, held in Name, to a readable NiceName and to the macros that
 * GlobalEventsService runs when that event fires.
 */
using System.Collections.Generic;
using PRIBEVAN.Storage;
using Model;
using Newtonsoft.Json;

namespace Lantaro.MyChild
{
    [DataModel]
    public class GlobalEventMacro : AbstractRule, INicelyNamed
    {
        [JsonProperty] public List<string> Macros { get; set; }

        protected override void OnInitialise()
        {
            base.OnInitialise();

            // Null macros become an empty list, so firing the event runs nothing instead of
            // handing null on.
            if (Macros == null)
                Macros = new List<string>();
        }

        public static GlobalEventMacro Create(string eventName, string niceName, List<string> macros)
        {
            return new GlobalEventMacro()
            {
                Name = eventName,
                NiceName = niceName,
                Macros = macros
            };
        }

        [JsonProperty]
        public string NiceName { get; set; }
    }
}
