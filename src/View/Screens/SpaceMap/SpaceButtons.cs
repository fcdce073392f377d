/*
 * Wires the space map's navigation panel. The constructor finds the return, forward, backward and
 * zoom children plus the title plate, and registers each button with a handler that invokes the
 * matching public Action when one is assigned. The owning screen assigns those actions after
 * construction, sets the system title, and shows or enables the switch buttons. Destruct
 * unregisters every button and clears the actions.
 */
using System;
using System.Collections.Generic;
using App.Controller.Locations;
using App.Core;
using App.Core.ButtonsManager;
using App.Core.GameObjectManager;
using App.Core.Effects;
using App.Core.SpriteManager;
using UnityEngine;

namespace App.View.Screens.SpaceMap
{

	/// <summary>
	/// Панель с кнопками для навигации по звездной системе
	/// </summary>
	public class SpaceButtons
	{
		private GameObject _clip;

		private SimpleButton _returnButtonSB;
		private SimpleButton _forwardButtonSB;
		private SimpleButton _backwardButtonSB;
		private SimpleButton _zoomButtonSB;

		public Action NextSystemAction;
		public Action PrevSystemAction;
		public Action BackToMenuAction;
		public Action ZoomSpaceAction;

		/// <summary>
		/// Fader for the title plate, public and starting fully opaque.
		/// </summary>
		public Alpha	_alphaPanel;
		private TKText _titileText;

		public SpaceButtons(GameObject obj)
		{
			_clip = obj;

			var returnToMenu = GOManager.GetChildByName(_clip, "returnToMenu");
			var forrward = GOManager.GetChildByName(_clip, "Forrward");
			var backward = GOManager.GetChildByName(_clip, "Backward");
			var zoom = GOManager.GetChildByName(_clip, "Zoom");
			var plashka = GOManager.GetChildByName(_clip, "Plashka");
			_titileText = new TKText(GOManager.GetChildByName(plashka, "Titile"));

			_alphaPanel = new Alpha(plashka);
			_alphaPanel.SetAlpha(1);
			// Handlers are bound here but read their actions only at click time, so actions
			// assigned after construction still fire.
			_returnButtonSB = Buttons.Add(returnToMenu, BackToMenu);
			_forwardButtonSB = Buttons.Add(forrward, NextSystem);
			_backwardButtonSB = Buttons.Add(backward, PrevSystem);
			_zoomButtonSB = Buttons.Add(zoom, ZoomSpace);

		}

		/// <summary>
		/// Устанавливает заголовок для текущей системы
		/// </summary>
		/// <param name="text">Название системы</param>
		public void SetSystemTitle(string text)
		{
			_titileText.SetText(text);
		}

		/// <summary>
		/// Отображает кнопки переключения
		/// </summary>
		/// <param name="show"></param>
		public void ShowSwitchButtons(bool show)
		{
			// Both switch buttons are shown or hidden together, while ActiveNextButton and
			// ActivePrevButton enable each one separately.
			_forwardButtonSB.SetVisible(show);
			_backwardButtonSB.SetVisible(show);
		}

		public void ActiveNextButton(bool active)
		{
			_forwardButtonSB.SetEnable(active);
		}

		public void ActivePrevButton(bool active)
		{
			_backwardButtonSB.SetEnable(active);
		}

		/// <summary>
		/// Осуществляет переход на следующую систему
		/// </summary>
		public void NextSystem(object obj = null)
		{
			if (NextSystemAction != null)
			{
				NextSystemAction();
			}
		}

		/// <summary>
		/// Осуществляет переход на предыдущую систему
		/// </summary>
		public void PrevSystem(object obj = null)
		{
			if (PrevSystemAction != null)
			{
				PrevSystemAction();
			}
		}

		/// <summary>
		/// Возвращает в главное меню
		/// </summary>
		public void BackToMenu(object obj = null)
		{
			// The main scene is shown even when no BackToMenuAction is assigned, and before that
			// action runs.
			Gui.ShowMainScene();
			if (BackToMenuAction != null)
			{
				BackToMenuAction();
			}
		}

		/// <summary>
		/// Инициирует событие показа больших панелек вокруг планет
		/// </summary>
		public void ZoomSpace(object obj = null)
		{
			if (ZoomSpaceAction != null)
			{
				ZoomSpaceAction();
			}
		}

		/// <summary>
		/// Деструктор
		/// </summary>
		public void Destruct()
		{
			// Buttons are removed from the manager before their references and the actions are
			// cleared.
			Buttons.Remove(_returnButtonSB);
			Buttons.Remove(_forwardButtonSB);
			Buttons.Remove(_backwardButtonSB);
			Buttons.Remove(_zoomButtonSB);

			_alphaPanel.Destruct();
			_clip = null;
			NextSystemAction = null;
			PrevSystemAction = null;
			BackToMenuAction = null;
			ZoomSpaceAction = null;

			_returnButtonSB = null;
			_forwardButtonSB = null;
			_backwardButtonSB = null;
			_zoomButtonSB = null;
		}
	}
}
