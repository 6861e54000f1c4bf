/*
 * Searches every rule collection built so far, since each adds itself to Collections when
 * constructed, so callers need not know which collection holds a rule. A named lookup returns the
 * first match in collection order, and a list lookup joins the rules of all collections.
 */
using System.Collections.Generic;
using System.Linq;

namespace PRIBEVAN
{
    /// <summary>
    /// Rule lookups across every rule collection in use (the game's and the framework's), in the
    /// order they were first used.
    /// </summary>
    public static class GameRules
    {
        internal static readonly List<IRuleLookup> Collections = new List<IRuleLookup>();

        public static R Get<R>(string name, bool logError = true)
        {
            foreach (IRuleLookup collection in Collections)
            {
                R rule;
                // The first collection holding a rule of this name that is an R wins. A rule with
                // the same name in a later collection is never reached.
                if (collection.TryGet(name, out rule))
                {
                    return rule;
                }
            }

            if (logError)
            {
                Log.Error("Rules", "No " + typeof(R).Name + " rule named '" + name + "', closest match is '" +
                                   RuleUtil.FindClosestMatch(name, Collections.SelectMany(t => t.GetKeys<R>())) + "'");
            }
            return default(R);
        }

        public static List<R> Get<R>()
        {
            return Collections.SelectMany(t => t.GetValues<R>()).ToList();
        }

        public static bool Contains<R>(string name)
        {
            R rule;
            return Collections.Any(t => t.TryGet(name, out rule));
        }

        public static TC GetAs<TI, TC>(string name, bool logError = true) where TC : class, TI
        {
            // A rule that is found but is not of class TC gives null through the as cast, and
            // nothing is logged.
            return Get<TI>(name, logError) as TC;
        }

        public static List<TC> GetAs<TI, TC>(bool includeChildClasses = false) where TC : class, TI
        {
            // The rules are passed as objects so that OfRuleType can filter the values of any
            // interface type TI.
            return OfRuleType<TC>(Get<TI>().Cast<object>(), includeChildClasses);
        }

        /// <summary>
        /// The rules whose type is TC, or with includeChildClasses derives from it.
        /// </summary>
        internal static List<TC> OfRuleType<TC>(IEnumerable<object> rules, bool includeChildClasses)
        {
            return rules.OfType<TC>().Where(t => includeChildClasses || t.GetType() == typeof(TC)).ToList();
        }
    }
}
