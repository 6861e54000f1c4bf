/*
 * Holds inspector-set display settings for one Live2D character panel and exposes them through
 * read-only properties. The settings cover the pose, body and swing visibility, antialiasing,
 * child sibling order, offsets and a scene name. The panel registers itself with Game during
 * OnRegister, so other code can reach it there without a direct reference. ShowState is the only
 * member that does more than return a field: it fetches its component lazily.
 */
using PRIBEVAN;
using PRIBEVAN.Dev;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
    [RequireComponent(typeof(RectTransform))]
    public class Live2DPanel : AbstractNamedPanel
    {
        /// <summary>
        /// Public events for external listeners; nothing in this class invokes them.
        /// </summary>
        [SerializeField] public UnityEvent AttachedEvent;
        [SerializeField] public UnityEvent DettachedEvent;

        /// <summary>
        /// Set only in the inspector and exposed read-only through MatchWithAwayState; no code here
        /// changes it at runtime.
        /// </summary>
        [SerializeField] private Lantaro.MyChild.Model.AwayState _matchWithAwayState;
        [SerializeField] private CharacterPose _characterPose;
        [SerializeField] private bool _showBody = false;
        [SerializeField] private bool _showSwing = false;
        [SerializeField] private bool _disableLive2D = false;
        [SerializeField] private bool _antialiasingEnabled = true;
        [SerializeField] private bool _childAsFirstSibling = false;
        [SerializeField] private ShowState _showState = null;

        /// <summary>
        /// Inspector-set scene reference, limited by the Path attribute arguments to the Scenes
        /// folder and the unity file type.
        /// </summary>
        [SerializeField, PRIBEVAN.Utils.Path("Scenes", "unity", PathType.File)]
        private string _sceneName = null;

        /// <summary>
        /// Range clamps these to -1..1 only in the inspector; the getters return the stored value
        /// unchanged.
        /// </summary>
        [Range(-1, 1), SerializeField]
        private float _horizontalOffset = 0;
        [Range(-1, 1), SerializeField]
        private float _verticalOffset = 0;

        public Lantaro.MyChild.Model.AwayState MatchWithAwayState
        {
            get
            {
                return _matchWithAwayState;
            }
        }

        public CharacterPose CharacterPose
        {
            get
            {
                return _characterPose;
            }
        }

        public bool ShowBody
        {
            get
            {
                return _showBody;
            }
        }

        public bool ShowSwing
        {
            get
            {
                return _showSwing;
            }
        }

        public bool DisableLive2D
        {
            get
            {
                return _disableLive2D;
            }
        }

        public bool AntialiasingEnabled
        {
            get
            {
                return _antialiasingEnabled;
            }
        }

        public bool ChildLive2DRectAsFirstSibling
        {
            get
            {
                return _childAsFirstSibling;
            }
        }

        public float VerticalOffset
        {
            get
            {
                return _verticalOffset;
            }
        }

        public float HorizontalOffset
        {
            get
            {
                return _horizontalOffset;
            }
        }

        public string SceneName
        {
            get
            {
                return _sceneName;
            }
        }

        public ShowState ShowState
        {
            get
            {
                // GetComponent runs only while the field is null, so an inspector-assigned
                // ShowState wins and the lookup normally happens once; if no component exists the
                // field stays null and the lookup repeats on every access.
                if (_showState == null)
                {
                    _showState = GetComponent<ShowState>();
                }

                return _showState;
            }
        }

        protected override void OnRegister()
        {
            base.OnRegister();
            // Runs after the base registration so Game can also resolve this panel by its concrete
            // type.
            Game.Register(this);
        }
    }
}
