/*
 * Supplies boolean predicates about the child, the current place, game time and the mandatory
 * activity queue. They are grouped into nested static classes. Each call reads fresh values from
 * global game properties, game rules or service singletons, so results follow the latest state and
 * nothing is computed ahead of time. The navigation predicates all compare the global "Place"
 * property with the SceneName of navigation entries looked up by name. Several predicates return
 * the negation of a stored flag, so a true result means the flag is off.
 */
using UnityEngine;

namespace Lantaro.MyChild
{
    public static class Restrictions
    {

        public static class Child
        {
            static Model.AwayState _lastAwayState;
            /// <summary>
            /// When ChildAwayState has never been set, the default of Available is returned, so the
            /// child counts as available.
            /// </summary>
            public static bool Available()
            {
                return PRIBEVAN.AbstractGameProperties<PRIBEVAN.GlobalProperties>.Get("ChildAwayState", Model.AwayState.Available) == Model.AwayState.Available;
            }

            /// <summary>
            /// Allows outfit changes in three away states: Available, TiedToTree and
            /// PlayingWithFriends; every other state returns false.
            /// </summary>
            public static bool AvailableForOutfit()
            {
                return PRIBEVAN.AbstractGameProperties<PRIBEVAN.GlobalProperties>.Get("ChildAwayState", Model.AwayState.Available)
                    is Model.AwayState.Available
                    or Lantaro.MyChild.Model.AwayState.TiedToTree
                    or Lantaro.MyChild.Model.AwayState.PlayingWithFriends;
            }
            
            /// <summary>
            /// Ill counts as in bed as well as InBed. An unset state defaults to Available and
            /// gives false.
            /// </summary>
            public static bool InBed()
            {
                return PRIBEVAN.AbstractGameProperties<PRIBEVAN.GlobalProperties>.Get("ChildAwayState",
                    Lantaro.MyChild.Model.AwayState.Available) is Lantaro.MyChild.Model.AwayState.InBed
                    or Lantaro.MyChild.Model.AwayState.Ill;
            }

            /// <summary>
            /// An unset StomachFull reads as 0 and counts as hungry; for example 0.98 returns true
            /// and 0.995 returns false.
            /// </summary>
            public static bool Hungry()
            {
                return PRIBEVAN.AbstractGameProperties<PRIBEVAN.GlobalProperties>.Get("StomachFull", 0f) < 0.99f;
            }

            /// <summary>
            /// An unset interaction state defaults to Normal, so the result is false.
            /// </summary>
            public static bool Sleeping()
            {
                return PRIBEVAN.AbstractGameProperties<PRIBEVAN.GlobalProperties>.Get("ChildInteractionState",
                    Model.InteractionState.Normal) == Model.InteractionState.Sleeping;
            }

            /// <summary>
            /// If the player inventory holds a Flag, that inventory copy is checked; otherwise the
            /// Flag item is looked up directly in the game rules. In either case an item that is
            /// not an IEquippableItem counts as not worn.
            /// </summary>
            public static bool WearingFlag()
            {
                if (PRIBEVAN.GameRules<MyChildRules>.Get<Lantaro.MyChild.Model.GameInventory>("PlayerInventory", false).HaveItem("Flag")) {
                    var flag = PRIBEVAN.GameRules<MyChildRules>.Get<Lantaro.MyChild.Model.GameInventory>("PlayerInventory", false).GetItem("Flag") as
                        Lantaro.MyChild.Model.IEquippableItem;

                    return flag != null && flag.IsEquipped();
                }
                else {
                    var flag = PRIBEVAN.GameRules<MyChildRules>.Get<Lantaro.MyChild.Model.GameItem>("Flag", false) as Lantaro.MyChild.Model.IEquippableItem;
                    return flag != null && flag.IsEquipped();
                }
            }

            public static bool NotWearingFlag()
            {
                return !WearingFlag();
            }

            /// <summary>
            /// Returns true when TraumatizedForBath is false or unset, so a check built on this
            /// passes only for a child who is not marked.
            /// </summary>
            public static bool TraumatizedForBath()
            {
                return !PRIBEVAN.AbstractGameProperties<PRIBEVAN.GlobalProperties>.Get("TraumatizedForBath", false);
            }

            /// <summary>
            /// Same inversion as the bath check, but for the TraumatizedForEat property.
            /// </summary>
            public static bool TraumatizedForEat()
            {
                return !PRIBEVAN.AbstractGameProperties<PRIBEVAN.GlobalProperties>.Get("TraumatizedForEat", false);
            }

            /// <summary>
            /// Reads the property key "TraumatizedForPlayBall", which differs from this method's
            /// name.
            /// </summary>
            public static bool TraumatizedForBall()
            {
                return !PRIBEVAN.AbstractGameProperties<PRIBEVAN.GlobalProperties>.Get("TraumatizedForPlayBall", false);
            }
            
            /// <summary>
            /// Tests HairVariety4 and then HairVariety5. Each uses the same fallback as
            /// WearingFlag: the inventory copy if held, otherwise the item from the game rules. It
            /// returns true as soon as either one is equipped.
            /// </summary>
            public static bool WearingBannedSchoolItem() 
            {
                if (PRIBEVAN.GameRules<MyChildRules>.Get<Lantaro.MyChild.Model.GameInventory>("PlayerInventory", false).HaveItem("HairVariety4"))
                {
                    var hairVariety4 = PRIBEVAN.GameRules<MyChildRules>.Get<Lantaro.MyChild.Model.GameInventory>("PlayerInventory", false).GetItem("HairVariety4") as Lantaro.MyChild.Model.IEquippableItem;
                    if (hairVariety4 != null && hairVariety4.IsEquipped())
                    {
                        return true;
                    } 
                }
                else
                {
                    var hairVariety4 = PRIBEVAN.GameRules<MyChildRules>.Get<Lantaro.MyChild.Model.GameItem>("HairVariety4", false) as Lantaro.MyChild.Model.IEquippableItem;
                    if (hairVariety4 != null && hairVariety4.IsEquipped())
                    {
                        return true;
                    }
                }

                if (PRIBEVAN.GameRules<MyChildRules>.Get<Lantaro.MyChild.Model.GameInventory>("PlayerInventory", false).HaveItem("HairVariety5"))
                {
                    var hairVariety5 = PRIBEVAN.GameRules<MyChildRules>.Get<Lantaro.MyChild.Model.GameInventory>("PlayerInventory", false).GetItem("HairVariety5") as Lantaro.MyChild.Model.IEquippableItem;
                    if (hairVariety5 != null && hairVariety5.IsEquipped())
                    {
                        return true;
                    }
                }
                else
                {
                    var hairVariety5 = PRIBEVAN.GameRules<MyChildRules>.Get<Lantaro.MyChild.Model.GameItem>("HairVariety5", false) as Lantaro.MyChild.Model.IEquippableItem;
                    if (hairVariety5 != null && hairVariety5.IsEquipped())
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public static class Navigation
        {
            /// <summary>
            /// Workroom is excluded only from the "Inside" group branch. SchoolRoad, Train and both
            /// Grandparents places, including GrandparentsOutside, count as inside even though they
            /// are listed separately.
            /// </summary>
            public static bool IsInside()
            {
                if ((IsInsideGroupedNavigation("Inside") && !IsInsideNavigation("Workroom")) ||
                    IsInsideNavigation("SchoolRoad") ||
                    IsInsideNavigation("Train") ||
                    IsInsideNavigation("GrandparentsInside") ||
                    IsInsideNavigation("GrandparentsOutside"))
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// The exact complement of IsInside, so the Workroom and any place not matched there
            /// count as outside.
            /// </summary>
            public static bool IsOutside()
            {
                return !IsInside();
            }

            public static bool ChildOutfitterOutside()
            {
                // SchoolRoad appears here and also counts as inside in IsInside.
                return IsInsideAnyNavigation("Forest", "Lake", "SchoolRoad", "Forest2");
            }

            public static bool IsOutsideOrSchoolYard()
            {
                return IsInsideAnyNavigation("SchoolYard", "Outside");
            }

            public static bool IsInsideBuilding()
            {
                return IsInsideGroupedNavigation("InsideBuilding");
            }
            
            public static bool IsInLivingroom()
            {
                return IsInsideNavigation("Livingroom");
            }

            /// <summary>
            /// Stops at the first match; an empty list returns false. Each name re-reads the global
            /// Place property.
            /// </summary>
            public static bool IsInsideAnyNavigation(params string[] navNames)
            {
                for (int i = 0; i < navNames.Length; i++)
                {
                    if (IsInsideNavigation(navNames[i]))
                        return true;
                }

                return false;
            }

            /// <summary>
            /// A null or empty place means the current global "Place" is used. If the named
            /// navigation lookup yields null, the result is false.
            /// </summary>
            public static bool IsInsideNavigation(string navName, string place = null)
            {
                if (string.IsNullOrEmpty(place))
                {
                    place = PRIBEVAN.AbstractGameProperties<PRIBEVAN.GlobalProperties>.Get<string>("Place", null);
                }

                var navigation = PRIBEVAN.GameRules<MyChildRules>.GetAs<INavigation, Lantaro.MyChild.Navigation>(navName, true);
                if (navigation == null)
                    return false;

                return navigation.SceneName == place;
            }

            /// <summary>
            /// True when any member navigation of the named group has a SceneName equal to the
            /// place.
            /// </summary>
            public static bool IsInsideGroupedNavigation(string navName, string place = null)
            {
                if (string.IsNullOrEmpty(place))
                {
                    place = PRIBEVAN.AbstractGameProperties<PRIBEVAN.GlobalProperties>.Get<string>("Place", null);
                }

                var navigation = PRIBEVAN.GameRules<MyChildRules>.GetAs<INavigation, GroupedNavigation>(navName, true);
                if (navigation == null)
                    return false;

                foreach (var nav in navigation.Navigations)
                {
                    if (nav.SceneName == place)
                        return true;
                }

                return false;
            }

        }

        public static class Time
        {
            /// <summary>
            /// Compares the game time service's day counter with one fixed day value.
            /// </summary>
            public static bool Is17thOfMay()
            {
                return Singleton<PRIBEVAN.GameTimeService>.Instance.Day is 304;
            }

            public static bool IsMorning()
            {
                return Singleton<PRIBEVAN.GameTimeService>.Instance.PeriodOfDay is PRIBEVAN.GameTime.TimeOfDayPeriod.Morning;
            }

            public static bool IsEvening()
            {
                // EveningOvertime counts as evening, in addition to Evening.
                return Singleton<PRIBEVAN.GameTimeService>.Instance.PeriodOfDay is PRIBEVAN.GameTime.TimeOfDayPeriod.Evening or PRIBEVAN.GameTime.TimeOfDayPeriod.EveningOvertime;
            }

            /// <summary>
            /// The rule name is the period's name plus "TimePeriod", for example Morning gives
            /// "MorningTimePeriod". With NumMinorPeriods 3, a MinorPeriod of 4 returns true and a
            /// MinorPeriod of 3 returns false.
            /// </summary>
            public static bool NoMinorUnitsLeft()
            {
                IMajorTimePeriod currentTimePeriod =
                    PRIBEVAN.GameRules<MyChildRules>.Get<IMajorTimePeriod>(Singleton<PRIBEVAN.GameTimeService>.Instance.PeriodOfDay + "TimePeriod", false);

                return Singleton<PRIBEVAN.GameTimeService>.Instance.MinorPeriod > currentTimePeriod.NumMinorPeriods;
            }
        }

        public static class Activity
        {
            /// <summary>
            /// Checks in order: any documents with a due date give false; an empty mandatory queue
            /// gives true; otherwise the result is false only when the next mandatory activity is
            /// WriteLetter.
            /// </summary>
            public static bool NoDueDocuments()
            {
                Model.DocumentInventory documentsInventory =
                    PRIBEVAN.GameRules<MyChildRules>.GetAs<Lantaro.MyChild.Model.GameInventory, Model.DocumentInventory>("DocumentsInventory", true);

                if (documentsInventory.HaveDueDateDocuments())
                {
                    return false;
                }

                if (Singleton<PRIBEVAN.ActivityService>.Instance.AnyMandatoryActivities == false)
                {
                    return true;
                }

                string nextMandatory = Singleton<PRIBEVAN.ActivityService>.Instance.GetNextMandatoryActivity();
                
                if (nextMandatory == ActivityKeys.WriteLetter)
                {
                    return false;
                }
                
                return true;
            }

            public static bool NoMandatories()
            {
                return !Singleton<PRIBEVAN.ActivityService>.Instance.AnyMandatoryActivities;
            }

            public static bool GetInBedNotQueuedLater()
            {
                // With no mandatory activities queued, nothing can be ahead of GetInBed, so the
                // result is true.
                if (Singleton<PRIBEVAN.ActivityService>.Instance.AnyMandatoryActivities == false)
                {
                    return true;
                }

                return Singleton<PRIBEVAN.ActivityService>.Instance.CheckIfActivityIsHighestPriority("GetInBed");
            }

            public static bool SchoolIsNextMandatory()
            {
                // Reads the current mandatory activity, not the next one. Any key beginning with
                // "School" matches.
                string nextMandatory = Singleton<PRIBEVAN.ActivityService>.Instance.GetCurrentMandatoryActivity();

                return nextMandatory.StartsWith("School");
            }
        }
    }
}
