using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Commands;
using PRIBEVAN.Localisation;
using UnityEngine;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
    /// <summary>
    /// Spawns one LanguageOption per language rule and registers each with the selection
    /// controller.
    /// </summary>
    public class LanguageSelectionPopulater : ManagedBehaviour
    {
        public GameObject SpawnablePrefab;

        public int NumberOfPrefabsToSpawn;

        public ScrollRect targetScrollRect;

        /// <summary>
        /// Boolean to denote whether the loaded language file is school packaged and therefore should only show school packaged languages
        /// </summary>
        public bool ShowSchoolPackagedOnly;

        protected override void OnStart()
        {
            base.OnStart();
            var languages = GameRules<FrameworkRules>.Get<ILocalisationLanguage>();

            SpawnPrefabs(languages);

            if (targetScrollRect != null)
            {
                // reset the scrollrect to the top so it does not show the bottom element of the languages
                // for a single frame
                targetScrollRect.verticalNormalizedPosition = 1;
            }
        }

        private void SpawnPrefabs(List<ILocalisationLanguage> languages)
        {
            foreach (var language in languages)
            {
                var newPrefab = GameObject.Instantiate(SpawnablePrefab, transform);
                var option = newPrefab.GetComponent<LanguageOption>();
                
                // Registered before its fields are set; the controller receives the option while
                // still blank.
                LanguageSelectionController.instance.AddLanguage(option);
                
                option.LanguageName = language.Name;
                option.LoadFlag(language.GetFlagResourcePath());
                option.SetLanguageDisplayName(language.DisplayName);
                option.UpdateBorder();
            }
            
            // Activated after every option exists so navigation sees the whole list.
            NavigationManager.instance.ActivateController(MenuControllerKey.LocalizationMenu);
        }

        [ContextMenu("Spawn prefabs")]
        private void SpawnPrefabs()
        {
            for (int i = 0; i < NumberOfPrefabsToSpawn; i++)
            {
                GameObject.Instantiate(SpawnablePrefab, transform).GetComponent<LanguageOption>().LanguageName = i.ToString();
            }
        }

    }
}
