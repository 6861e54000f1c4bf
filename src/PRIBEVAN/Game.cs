using System;
using System.Collections.Generic;
using PRIBEVAN.Storage;
using UnityEngine;
using Object = UnityEngine.Object;

namespace PRIBEVAN
{
    /// <summary>
    /// The game session: a registry where scene objects make themselves findable by type or name,
    /// the child chosen for a new game, and the way back to the menu.
    /// </summary>
    public class Game : Singleton<Game>
    {
        /// <summary>
        /// The version of the save data model this build writes.
        /// </summary>
        public const int DataModelVersion = 2;

        private struct Entry
        {
            public Object Target;
            public Type Type;
            public bool IncludeBaseTypes;

            /// <summary>
            /// Found as its own type and the type it was registered as, and as any base type when
            /// registered with base types.
            /// </summary>
            public bool Matches(Type type)
            {
                return Target.GetType() == type || Type == type || (IncludeBaseTypes && type.IsInstanceOfType(Target));
            }
        }

        private static readonly List<Entry> _registered = new List<Entry>();
        private static readonly Dictionary<string, List<Entry>> _registeredByName = new Dictionary<string, List<Entry>>();

        /// <summary>
        /// The menu shown by GoBackToMenu.
        /// </summary>
        [SerializeField]
        private CanvasGroup _menuCanvasGroup;

        public bool HasAdoptedNewChild { get; private set; }
        public string AdoptedChildName { get; private set; }

        /// <summary>
        /// Makes the object findable by type; with includeBaseTypes it is also found as any type it
        /// derives from.
        /// </summary>
        public static void Register<T>(T target, bool includeBaseTypes = true) where T : Object
        {
            Add(_registered, target, typeof(T), includeBaseTypes);
        }

        /// <summary>
        /// Makes the object findable by its name: its INamed name, else its object's name.
        /// </summary>
        public static void RegisterByName<T>(T target, bool includeBaseTypes = true) where T : Object
        {
            string name = target is INamed named ? named.Name : target.name;
            if (name == null)
            {
                Log.Error("Game", "Can't register an object without a name: " + target, target);
                return;
            }
            if (!_registeredByName.TryGetValue(name, out var entries))
            {
                entries = _registeredByName[name] = new List<Entry>();
            }
            Add(entries, target, typeof(T), includeBaseTypes);
        }

        /// <summary>
        /// Drops the destroyed objects from the registry.
        /// </summary>
        public static void RefreshRegister()
        {
            _registered.RemoveAll(entry => entry.Target == null);
            foreach (var entries in _registeredByName.Values)
            {
                entries.RemoveAll(entry => entry.Target == null);
            }
        }

        public static T Find<T>() where T : class
        {
            return FindMatch<T>(null);
        }

        public static T Find<T>(string name) where T : class
        {
            if (name != null && _registeredByName.TryGetValue(name, out var entries))
            {
                foreach (var entry in entries)
                {
                    if (entry.Target != null && entry.Matches(typeof(T)))
                    {
                        return entry.Target as T;
                    }
                }
            }
            return null;
        }

        public static T FindMatch<T>(Predicate<T> match) where T : class
        {
            foreach (var entry in _registered)
            {
                if (entry.Target != null && entry.Matches(typeof(T)) && (match == null || match(entry.Target as T)))
                {
                    return entry.Target as T;
                }
            }
            return null;
        }

        public static List<T> FindAll<T>() where T : class
        {
            var found = new List<T>();
            foreach (var entry in _registered)
            {
                if (entry.Target != null && entry.Matches(typeof(T)))
                {
                    found.Add(entry.Target as T);
                }
            }
            return found;
        }

        public T FindByName<T>(string name) where T : class
        {
            return Find<T>(name);
        }

        /// <summary>
        /// A game is loaded and no scene is loading.
        /// </summary>
        public static bool IsReady()
        {
            return ServiceManager.Instance != null && ServiceManager.Instance.IsLoaded && SceneService.Instance != null && SceneService.Instance.IsLoaded;
        }

        /// <summary>
        /// The next game that loads takes this child, whatever its save chose.
        /// </summary>
        public void AdoptChild(string childName)
        {
            HasAdoptedNewChild = true;
            AdoptedChildName = childName;
        }

        /// <summary>
        /// Resets every managed behaviour and unloads the session's scenes; PostGameReset comes on
        /// a later frame.
        /// </summary>
        public void CloseGameSession()
        {
            StartCoroutine(ServiceManager.Instance.CloseSession());
        }

        public void GoBackToMenu()
        {
            if (_menuCanvasGroup == null)
            {
                Log.Error("Game", "No menu to go back to", this);
                return;
            }
            _menuCanvasGroup.gameObject.SetActive(true);
            _menuCanvasGroup.alpha = 1;
            _menuCanvasGroup.interactable = true;
            _menuCanvasGroup.blocksRaycasts = true;
        }

        public void GoBackToMenuAndCloseSession()
        {
            CloseGameSession();
            GoBackToMenu();
        }

        public override void PreGameReset()
        {
            base.PreGameReset();
            HasAdoptedNewChild = false;
            AdoptedChildName = null;
        }

        private static void Add(List<Entry> entries, Object target, Type type, bool includeBaseTypes)
        {
            entries.RemoveAll(entry => entry.Target == null || ReferenceEquals(entry.Target, target));
            entries.Add(new Entry { Target = target, Type = type, IncludeBaseTypes = includeBaseTypes });
        }
    }
}
