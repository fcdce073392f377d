/*
 * Slides the combat items content in from below and out again with 0.2-second HOTween moves, and
 * owns an ItemsContainer that sends item info requests to the combat panel. The constructor takes
 * the content's position in the scene as the shown spot, then leaves the content inactive at the
 * hidden spot. _isShow stops repeated Show or Hide calls from restarting a tween.
 */
using App.Controller.Items;
using App.Core.GameObjectManager;
using Holoville.HOTween;
using UnityEngine;

namespace App.View.Combat
{
	public class ItemsPanel
	{
		public ItemsPanel(GameObject container, CombatPanel combatPanel)
		{
			_container = container;

			_combatPanel = combatPanel;

			_content = GOManager.GetChildByName(_container, "Content");

			GOManager.SetActive(_content, false);

			_showPosition = _content.transform.localPosition;

			// The hidden spot is below the shown one by 120 units passed through
			// DisplayController.Mult.
			_hidePosition = _showPosition - new Vector3(0, Core.DisplayManager.DisplayController.Mult(120), 0);
			
			_content.transform.localPosition = _hidePosition;
			
			_itemsContainer = new ItemsContainer(_content, _combatPanel.ShowInfoPanel);
		}

		#region Vars

		private GameObject _container;
		private GameObject _content;
		private Vector3 _showPosition = new Vector3();
		private Vector3 _hidePosition = new Vector3();
		private bool _isShow;
		private ItemsContainer _itemsContainer;
		private CombatPanel _combatPanel;

		#endregion

		public void Show()
		{
			if (_isShow)
			{
				return;
			}
			_isShow = true;

			// Stops any hide tween that is still running, so its completion callback cannot
			// deactivate the content after this show.
			HOTween.Kill(_content.transform);
			GOManager.SetActive(_content, true);
			_content.transform.localPosition = _hidePosition;
			_itemsContainer.Show(false);

			HOTween.To(_content.transform, 0.2f, new TweenParms().Prop("localPosition", _showPosition).Ease(EaseType.EaseOutQuad)
				.OnStepComplete(() =>
				{
			}));
		}

		public void Hide(bool useTween = true)
		{
			if (!_isShow)
			{
				return;
			}
			_isShow = false;

			if (!useTween)
			{
				_content.transform.localPosition = _hidePosition;
				GOManager.SetActive(_content, false);
				return;
			}

			// The items container is hidden and the content deactivated only when the slide-out
			// completes.
			HOTween.To(_content.transform, 0.2f, new TweenParms().Prop("localPosition", _hidePosition).Ease(EaseType.EaseOutQuad)
				.OnStepComplete(() =>
				{
					_itemsContainer.Hide(false);

					GOManager.SetActive(_content, false);
			}));
		}

		public void Destruct()
		{
			Hide(false);
			// The content is moved back to the position it had when the panel was built.
			_content.transform.localPosition = _showPosition;
			_container = null;
			_content = null;
			_combatPanel = null;
			_itemsContainer.Destruct();
			_itemsContainer = null;
		}

	}
}
