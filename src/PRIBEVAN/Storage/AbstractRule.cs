using Newtonsoft.Json;

namespace PRIBEVAN.Storage
{
    /// <summary>
    /// Base of the game's rules: a named object read from a dataset. PreProcess first fills in
    /// what the data left out (OnInitialise), then checks it (OnPreProcess); Process runs as its
    /// type finishes loading and PostProcess once the whole collection has loaded, when other
    /// rules can be looked up by name.
    /// </summary>
    public abstract class AbstractRule : IStorage, INamed, IProcess
    {
        [JsonProperty(Order = -2)]
        public string Name { get; set; }

        public void PreProcess()
        {
            OnInitialise();
            OnPreProcess();
        }

        public void Process()
        {
            OnProcess();
        }

        public void PostProcess()
        {
            OnPostProcess();
        }

        protected virtual void OnInitialise()
        {
        }

        protected virtual void OnPreProcess()
        {
        }

        protected virtual void OnProcess()
        {
        }

        protected virtual void OnPostProcess()
        {
        }
    }
}
