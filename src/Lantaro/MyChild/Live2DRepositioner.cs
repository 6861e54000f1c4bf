/*
 * Keeps this Live2D character object parented under the scene panel that matches the current place
 * and the child's away state. FindPanel is the common entry for scene, navigation and away-state
 * triggers. It switches at once, or defers to a GameManager coroutine while the game is still
 * loading. FindAndSwitchPanel hides the old panel, applies the new panel's model settings,
 * reparents and shows it. With no match, the object moves under the fallback panel and no panel is
 * current.
 */
using PRIBEVAN;
using PRIBEVAN.Utils;
using Lantaro.MyChild.Model;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Lantaro.MyChild
{
	public class Live2DRepositioner : AbstractPanel, IChangedScreen
	{
		[SerializeField]
		private RepositionFrom _repositionedFrom; 
		private bool _root;

		[Path("Scenes", "unity", PathType.Scene), SerializeField]
		private string _parentedToScene;

		[SerializeField]
		private Live2DPanel _currentLive2DPanel;

		[SerializeField]
		private Live2DPanel _fallbackLive2DPanel;

		[Space, Audio.AudioEvent, SerializeField]
		private string _audioChildMove;

		private bool _isFindingPanel = false;
		private Coroutine _findPanelCoroutine;

		//----------------------------------------------
		// Unity callbacks
		//----------------------------------------------

		protected override void OnStart()
		{
			base.OnStart();
			Game.Register(this);
		}

		//----------------------------------------------
		// Public properties
		//----------------------------------------------

		public Live2DPanel CurrentLive2DPanel => _currentLive2DPanel;
		/// <summary>
		/// Every panel lookup uses the "Place" global property, not any scene name passed in by a
		/// caller.
		/// </summary>
		private string CurrentSceneName => GlobalProperties.Instance["Place"].Get<string>();

		//----------------------------------------------
		// Protected methods
		//----------------------------------------------

		protected override void OnGameLoaded()
		{
			base.OnGameLoaded();
			GlobalProperties.Register("ChildAwayState", OnChildAwayStateChange);
        }

        //----------------------------------------------
        // Private methods
        //----------------------------------------------

        private void OnPostSceneChange()
        {
			FindPanel(RepositionFrom.GameEvent);
        }

        public void OnChildAwayStateChange(GameProperty property)
        {
			FindPanel(RepositionFrom.AwayState);
        }

		public void ChangedScreen(string sceneName)
		{
			// A mismatch is only logged, and the lookup below still uses the saved "Place" value
			// rather than sceneName.
			Log.ErrorIf("Live2D", !CurrentSceneName.Equals(sceneName), "Scene name '"+sceneName+"' is not saved to property, since saved value is: "+CurrentSceneName, gameObject);
			FindPanel(RepositionFrom.Navigation);
		}

        //----------------------------------------------
        // Interface methods
        //----------------------------------------------

        public void DisconnectLive2DFromCurrentPanel()
        {
			// ReparentLive2DToPanel does not null-check its argument, so _fallbackLive2DPanel must
			// be assigned for this to work.
			RunDeattachedEventAndHidePanel(_currentLive2DPanel);
			ReparentLive2DToPanel(_fallbackLive2DPanel);
			_currentLive2DPanel = null;
		}

		public void FindPanel(RepositionFrom reposition)
		{
			// A newer request cancels a deferred one that is still waiting, so only the latest
			// trigger performs the switch.
			if(_isFindingPanel && _findPanelCoroutine != null)
			{
				GameManager.Instance.StopCoroutine(_findPanelCoroutine);
			}

			// Defers only when the game is not ready and the service pulse has also not finished;
			// either one being done switches immediately.
			if(!Game.IsReady() && !ServiceManager.Instance.FinishedPulse)
			{
				_findPanelCoroutine = GameManager.Instance.StartCoroutine(WaitForGameReadyToFindPanel());
			}
			else
			{
				FindAndSwitchPanel();
			}

			_repositionedFrom = reposition;
		}

        private IEnumerator WaitForGameReadyToFindPanel()
        {
			_isFindingPanel = true;
			// Rechecks the same condition; if it still holds, it yields a single frame and then
			// switches either way.
			if(!Game.IsReady() && !ServiceManager.Instance.FinishedPulse)
			{
				Log.Warn("Live2D", "Game is not ready (loading something in), so we'll wait before finding live2d panel", this);
				yield return null;
			}
			FindAndSwitchPanel();
        }

        private void FindAndSwitchPanel()
        {
			if(!TryGetLive2DPanel(CurrentSceneName, out Live2DPanel live2d))
			{
				_isFindingPanel = false;
				DisconnectLive2DFromCurrentPanel();
				return;
			}

			// Reselecting the panel that is already current does nothing, so repeated triggers for
			// the same place do not rerun attach events or reparent.
			if(_currentLive2DPanel == null || live2d != _currentLive2DPanel)
			{
				Live2DPanel previousPanel = _currentLive2DPanel;
				_currentLive2DPanel = live2d;

				
				RunDeattachedEventAndHidePanel(previousPanel);

				// This object's own CanvasGroup is hidden for panels that disable Live2D, while
				// the panel itself is still attached and shown below.
				if (!live2d.DisableLive2D)
				{
					this.CanvasGroup.alpha = 1;
				}
				else
				{
					this.CanvasGroup.alpha = 0;
				}

				Singleton<Live2DManager>.Instance.SetAntialiasingEnabled(live2d.AntialiasingEnabled);
				ChangeLive2DParams(live2d);
				_currentLive2DPanel.EnableInstant();
				ReparentLive2DToPanel(live2d);

				// The location is published before the attached event runs, so handlers on that
				// event already see the new value.
				GlobalProperties.Set("ChildLocation", live2d.SceneName, true);
				RunAttachedEventAndShowPanel(live2d);
			}
			_isFindingPanel = false;
		}

		private void RunDeattachedEventAndHidePanel(Live2DPanel panel)
		{
			if (panel == null || panel.CanvasGroup == null)
			{
				return;
			}

			panel.DettachedEvent?.Invoke();
			panel.CanvasGroup.alpha = 0;
		}
		private void ReparentLive2DToPanel(Live2DPanel panel)
		{
			RectTransform panelRect = panel.gameObject.GetComponent<RectTransform>();
			RectTransform live2dRect = gameObject.GetComponent<RectTransform>();
			live2dRect.SetRectTransformParent(panelRect);
			if (panel.ChildLive2DRectAsFirstSibling == true)
			{
				live2dRect.SetAsFirstSibling();
			}
			live2dRect.localRotation = Quaternion.identity;
		}
		private void RunAttachedEventAndShowPanel(Live2DPanel panel)
		{
			if (panel == null || panel.CanvasGroup == null)
			{
				return;
			}

			panel.AttachedEvent?.Invoke();
			panel.CanvasGroup.alpha = 1;
		}

		private void ChangeLive2DParams(Live2DPanel panel)
		{
			LAppModel model = Singleton<Live2DManager>.Instance.Live2DController.GetModel();
			if (model != null)
			{
				// The body flag is inverted: ShowBody true writes 0 to PARAM_HIDE_BODY.
				// PARAM_SWING follows ShowSwing directly, and model.Update applies these values
				// together with the pose.
				model.UpdateParam("PARAM_HIDE_BODY", panel.ShowBody ? 0 : 1);
				model.UpdateParam("PARAM_SWING", panel.ShowSwing ? 1 : 0);
				Singleton<Live2DManager>.Instance.Live2DController.ChangePose(panel.CharacterPose);
				model.Update();
			}
			else
			{
				Log.Error("Live2D", "Model was null", this);
			}
		}


		private bool TryGetLive2DPanel(string sceneName, out Live2DPanel live2dPanel, bool willError = false)
		{
			if(string.IsNullOrEmpty(sceneName))
			{
				Log.Error("Live2D", "Could not find a Live2D position for the canvas, since the scene name was null", gameObject);
				live2dPanel = null;
				return false;
			}

			// Available matches both the scene name and panels tagged Available. HideAndSeek
			// matches nothing, so the caller falls back. Any other state ignores the scene and
			// takes an active panel tagged with that state.
			AwayState awayState = GlobalProperties.Get("ChildAwayState", AwayState.Available);

			switch (awayState)
			{
				case AwayState.Available:
					live2dPanel = Game.FindMatch<Live2DPanel>(panel => (panel.SceneName.EqualsInvariantLower(sceneName) && panel.MatchWithAwayState == AwayState.Available));
					break;
				case AwayState.HideAndSeek:
					live2dPanel = null;
					return false;
				default:
					{
						live2dPanel = Game.FindMatch<Live2DPanel>(panel => (panel.MatchWithAwayState == awayState && panel.isActiveAndEnabled));
						break;
					}
			}

			return live2dPanel != null;
		}

		public enum RepositionFrom
		{
			None,
			GameEvent,
			Navigation,
			AwayState
		}
	}
}
