/*
 * Data record for a screen: its name, scene, character, load events and the screens it navigates
 * to. Pre- and post-processing both fill defaults, so a missing Name becomes the runtime type name
 * and null lists become empty ones.
 */
using System.Collections.Generic;
using PRIBEVAN.Storage;

namespace Lantaro.MyChild.Model
{
    public class Screen : IScreen, IStorage, INamed, IProcess
    {

        public string Name { get; set; }

        public string SceneName { get; set; }

        public string Character { get; set; }

        public List<string> OnLoadEvents { get; set; }

        public List<string> NavigatesToScreens { get; set; }

        /// <summary>
        /// Can run twice without harm, because each step only fills a value that is still empty.
        /// </summary>
        private void SetDefaults()
        {
            if (string.IsNullOrEmpty(Name))
            {
                Name = GetType().Name;
            }

            if (OnLoadEvents == null)
            {
                OnLoadEvents = new List<string>();
            }

            if (NavigatesToScreens == null)
            {
                NavigatesToScreens = new List<string>();
            }
        }

        public virtual void PreProcess()
        {
            SetDefaults();
        }

        public void Process()
        {
        }

        public virtual void PostProcess()
        {
            SetDefaults();
        }
    }
}
