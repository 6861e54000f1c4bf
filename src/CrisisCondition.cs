/*
 * Holds a crisis rule that is entered and exited, and tracks how often and for how many days it
 * has been active. Its state is mirrored in a global property named "Is" plus the rule name. Enter
 * and Exit set that property and run the enter or exit macro lists, and GetValue turns the
 * counters into a score. ConditionsPass evaluates the game-property conditions from left to right,
 * each with its own operator. The private fields are read from and written to JSON under their
 * JsonProperty names.
 */
using PRIBEVAN;
using PRIBEVAN.Storage;
using Model;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

[DataModel]
public class CrisisCondition : AbstractRule {
    [JsonProperty("TimesEntered")]
    private int _timesEntered { get; set; }
    [JsonProperty("_repeatDayCalculation")]
    private bool _repeatDayCalculation { get; set; }
    [JsonProperty("_repeatDays")]
    private int _repeatDays { get; set; }
    [JsonProperty("_value")]
    private int _value { get; set; }
    [JsonProperty("Conditions")]
    private List<GamePropertyCondition> _conditions { get; set; }
    [JsonProperty("Operators")]
    private List<LogicGateOperator> _operators { get; set; }

    [SerializeField, JsonProperty("EnterMacros")]
    public List<string> EnterMacros { get; private set; }
    [SerializeField, JsonProperty("ExitMacros")]
    public List<string> ExitMacros { get; private set; }
    [JsonProperty("HasEntered")]
    public bool HasEntered { get; private set; }

    public string IsActiveAndEnabledPropertyName {
        get {
            return "Is" + Name;
        }
    }

    /// <summary>
    /// An inactive rule scores only its entry count. An active one adds _value once, or once per
    /// active day when _repeatDayCalculation is set; e.g. 2 entries, value 5 and 3 days give 2 + 5
    /// * 3 = 17.
    /// </summary>
    public int GetValue() {
        if (!HasEntered) {
            return _timesEntered;
        }
        return _timesEntered + (_value * (_repeatDayCalculation ? _repeatDays : 1));
    }

    /// <summary>
    /// The entry count rises only on the change into the active state, while _repeatDays rises on
    /// every call, so repeated calls while active count days without re-running the enter macros.
    /// </summary>
    public void Enter() {
        if (!HasEntered) {
            _timesEntered++;
        }
        _repeatDays++;
        if(HasEntered) {
            return;
        }

        HasEntered = true;
        GlobalProperties.Set(IsActiveAndEnabledPropertyName, true);
        ActivityService.Instance.FoundAndRunMacros(EnterMacros);
    }

    public void Exit() {
        if (!HasEntered) {
            return;
        }

        GlobalProperties.Set(IsActiveAndEnabledPropertyName, false);
        HasEntered = false;
        // Resetting the day count here means the next Enter starts counting days from 1.
        _repeatDays = 0;
        ActivityService.Instance.FoundAndRunMacros(ExitMacros);
    }

    public static CrisisCondition Create(string name, bool repeatDayCalculation, int value, List<GamePropertyCondition> conditions, List<LogicGateOperator> operators, List<string> enterMacros, List<string> exitMacros) {
        var newCondition = new CrisisCondition();

        newCondition.Name = name;
        newCondition._value = value;
        newCondition._repeatDayCalculation = repeatDayCalculation;
        newCondition._conditions = conditions;
        newCondition._operators = operators;

        newCondition.EnterMacros = enterMacros;
        newCondition.ExitMacros = exitMacros;

        newCondition.PreProcess();
        // conditions must not be null, because this loop enumerates it without a check.
        foreach (var condition in newCondition._conditions) {
            condition.PreProcess();
        }

        return newCondition;
    }

    protected override void OnPreProcess() {
        base.OnPreProcess();

        if(EnterMacros == null) {
            EnterMacros = new List<string>();
        }
        if(ExitMacros == null) {
            ExitMacros = new List<string>();
        }

        if(_conditions != null) {
            foreach (var condition in _conditions) {
                condition.PreProcess();
            }
        }
    }

    protected override void OnProcess() {
        base.OnProcess();

        if (_conditions != null) {
            foreach (var condition in _conditions) {
                condition.Process();
            }
        }
    }

    protected override void OnPostProcess() {
        base.OnPostProcess();
        // Registers the "Is" property as false under the "Crisis/" path without notifying
        // listeners, so every rule starts out inactive.
        GlobalProperties.Set(IsActiveAndEnabledPropertyName, "Crisis/" + IsActiveAndEnabledPropertyName, false, notify: false);

        // This loop only logs conditions whose property name is missing; nothing is removed.
        if (_conditions != null) {
            foreach (var condition in _conditions) {
                if (!GlobalProperties.Has(condition.Name)) {
                    Log.Error("Property", "Scriptable property's '" + Name + "' condition does not exist by the name: '" + condition.Name + "'");
                    continue;
                }
            }
        }
    }

    /// <summary>
    /// A null condition list passes. _operators is indexed by the same position as _conditions, so
    /// it needs at least as many entries.
    /// </summary>
    public bool ConditionsPass() {
        if (_conditions == null) {
            return true;
        }

        bool lastConditionResult = true;

        // Or returns true on the first true result, And returns false on the first false one, and
        // XOR returns false on a true one; otherwise the latest result is kept, e.g. [false Or,
        // true And] ends with true.
        for (int i = 0; i < _conditions.Count; i++) {
            var curCondition = _conditions[i];
            var curOperator = _operators[i];

            // Missing properties are logged and skipped without changing the kept result, so a
            // list holding only missing names passes.
            if (!GlobalProperties.Has(curCondition.Name)) {
                Log.Error("Property", "Game Property '" + Name + "' condition does not exist in game properties: " + curCondition.Name);
                continue;
            }

            bool result = GlobalProperties.Instance[curCondition.Name].Evaluate(curCondition);
            if (result && curOperator == LogicGateOperator.Or) {
                return true;
            }

            if (!result && curOperator == LogicGateOperator.And) {
                return false;
            }

            if (result && curOperator == LogicGateOperator.XOR) {
                return false;
            }

            lastConditionResult = result;
        }

        return lastConditionResult;
    }
}
