/*
 * Shows three percentage stats, each with a localised caption, and keeps the raw numbers in
 * SupportiveValue, ProtectiveValue and InformativeValue for other code to read. UpdateStats fills
 * the texts and values, ClearStats blanks them, and DisableChildren hides the UserChoice objects
 * under the grid.
 */
using PRIBEVAN;
using PRIBEVAN.Yarn;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
    public class StatisticsPanel : AbstractPanel
    {
        [SerializeField] private TextMeshProUGUI _greenStat;
        [SerializeField] private TextMeshProUGUI _redStat;
        /// <summary>
        /// FormerlySerializedAs keeps the reference that scenes and prefabs stored under the old
        /// name _blueStat.
        /// </summary>
        [FormerlySerializedAs("_blueStat")] [SerializeField] private TextMeshProUGUI _yellowStat = null;

        [SerializeField] private Button _button = null;
        [SerializeField] private Transform _gridObject = null;

        public Button Button => _button;
        public Transform GridObject => _gridObject;

        public float SupportiveValue { get; private set; }
        public float ProtectiveValue { get; private set; }
        public float InformativeValue { get; private set; }

        public void UpdateStats(float greenStat, float redStat, float yellowStat)
        {
            // Text direction is set on every call, so switching away from Arabic turns
            // right-to-left off again. The language comparison ignores case.
            if (LocalisationService.GetLanguage().Equals("Arabic",
                    System.StringComparison.OrdinalIgnoreCase))
            {
                _greenStat.isRightToLeftText = true;
                _redStat.isRightToLeftText = true;
                _yellowStat.isRightToLeftText = true;
            }
            else
            {
                _greenStat.isRightToLeftText = false;
                _redStat.isRightToLeftText = false;
                _yellowStat.isRightToLeftText = false;
            }

            SupportiveValue = greenStat;
            ProtectiveValue = redStat;
            InformativeValue = yellowStat;
            // Each label is the truncated value, a percent sign, a line break and the localised
            // caption. Green pairs with the optimistic caption, red with assertive and yellow with
            // open.
            _greenStat.text = greenStat.Truncate() + "%" + '\n' + LocalisationService.GetText("Menu_ChapterMenu_OptimisticStat");
            _redStat.text = redStat.Truncate() + "%" + '\n' + LocalisationService.GetText("Menu_ChapterMenu_AssertiveStat");
            _yellowStat.text = yellowStat.Truncate() + "%" + '\n' + LocalisationService.GetText("Menu_ChapterMenu_OpenStat");
        }

        public void ClearStats()
        {
            SupportiveValue = 0;
            ProtectiveValue = 0;
            InformativeValue = 0;
            _greenStat.text = string.Empty;
            _redStat.text = string.Empty;
            _yellowStat.text = string.Empty;
        }

        public void DisableChildren()
        {
            // Passing true includes inactive children, so choices that are already hidden are
            // found too.
            UserChoice[] choices = GridObject.GetComponentsInChildren<UserChoice>(true);
            for (int i = choices.Length - 1; i >= 0; i--)
            {
                choices[i].gameObject.SetActive(false);
            }
        }
    }
}
