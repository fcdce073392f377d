/*
 * Keeps a clickable info or swords mark attached to a map point and held on screen. Init chooses
 * which icon child is shown and registers the parent object as a button. Update then snaps the
 * mark back to its start position each frame and clamps it to the screen edge when it would leave
 * the display. The button's collider is active only while the mark is clamped at an edge.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using App.Core;
using App.Core.GameObjectManager;
using App.Core.ButtonsManager;
using App.Core.SpriteManager;
using App.Core.Effects;
using App.View.Messages;
using App.Controller.Locations;
using App.Core.EventManager;
using App.Core.DisplayManager;

namespace App.View.Screens.NewSpace
{
	public class SpaceInfoMark : MonoBehaviour
	{
		/// <summary>
		/// Local position captured in Start; Update restores it every frame before the edge checks.
		/// </summary>
		private Vector3 _startPosition = Vector3.zero;

		private GameObject _informationIcon;
		private Vector2 _size = new Vector2();
		private SimpleButton _button;
		private bool _init = false;

		public bool IsSword = false;

		public enum IconType
		{
			Info,
			Swords
		}

		void Start()
		{
			_startPosition = transform.localPosition;
		}

		public void Init(Action<object> onClick, IconType icon)
		{
			_size = GOManager.GetSize(gameObject);

			var info = GOManager.GetChildByName(gameObject, "infoIcon");
			var swords = GOManager.GetChildByName(gameObject, "swordIcon");

			if(info != null && swords != null)
			{
				if(icon == IconType.Info)
				{
					info.SetActive(true);
					swords.SetActive(false);
					IsSword = false;
					_informationIcon = info;
				}
				else
				{
					info.SetActive(false);
					swords.SetActive(true);
					IsSword = true;
					_informationIcon = swords;
				}
			}

			if (gameObject != null && gameObject.transform != null && gameObject.transform.parent != null && gameObject.transform.parent.gameObject != null)
			{
				// The click target is the parent object, not the mark itself.
				_button = Buttons.Add(gameObject.transform.parent.gameObject, onClick);
			}

			_init = true;
		}

		private void Update()
		{
			if (!_init)
				return;

			if (transform == null)
			{
				return;
			}

			transform.localPosition = _startPosition;
			transform.eulerAngles = new Vector3(0f, 0f, 0f);

			if (_button != null)
			{
				_button.ActiveCollider(false);

				// At the left edge the mark is pushed to MinX plus its width and tilted by its
				// local shift, clamped to -90..0 degrees; the right edge uses Width and the range
				// 0..90.
				if (transform.position.x - _size.x < DisplayController.MinX)
				{
					transform.position = new Vector3(DisplayController.MinX + _size.x, transform.position.y, transform.position.z);
					transform.eulerAngles = new Vector3(0f, 0f, Mathf.Clamp(_startPosition.x - transform.localPosition.x, -90f, 0f));
					_button.ActiveCollider(true);
				}
				else if (transform.position.x + _size.x > DisplayController.Width)
				{
					transform.position = new Vector3(DisplayController.Width - _size.x, transform.position.y, transform.position.z);
					transform.eulerAngles = new Vector3(0f, 0f, Mathf.Clamp(_startPosition.x - transform.localPosition.x, 0f, 90f));
					_button.ActiveCollider(true);
				}
			}

			// Cancels the tilt on the icon so it stays upright while the mark itself is rotated.
			if (_informationIcon != null && _informationIcon.gameObject != null && _informationIcon.gameObject.transform)
				_informationIcon.gameObject.transform.eulerAngles = Vector3.zero;
		}

		public void Destruct()
		{
			_informationIcon = null;

			Buttons.Remove(_button);
			_button.Destruct();
			_button = null;

			_init = false;
		}

	}
}
