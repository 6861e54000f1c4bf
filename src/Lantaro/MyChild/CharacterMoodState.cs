/*
 * Builds the default save state from the game rules' traits whose IsApplied is true.
 * Round-tripping them through JSON means Traits holds deserialized objects rather than the rule
 * instances themselves.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;
using Lantaro.MyChild.Model;
using Partner;

namespace Lantaro.MyChild
{
    /// <summary>
    /// Holds all the information to get the character back to this current state;
    /// </summary>
    
    public class CharacterMoodState : ISaveData
    {
        public List<Trait> Traits;

        public static CharacterMoodState Default
        {
            get
            {
                var rules = PRIBEVAN.GameRules<MyChildRules>.Get<Trait>();
                var json = SaveUtil.Serialize<IEnumerable<Trait>>(rules.Where(trait => trait.IsApplied).ToList(), PRIBEVAN.Storage.StorageFormat.Json);

                return new CharacterMoodState
                {
                    Traits = SaveUtil.Deserialize<List<Trait>>(json, PRIBEVAN.Storage.StorageFormat.Json)
                };
            }
        }
    }
}
