/*
 * Shows a string of random digits on the object's tk2dTextMesh, redrawn every _refreshRate seconds
 * between a fixed StartString and EndString. Becoming visible finds the text mesh and starts a
 * coroutine that waits, regenerates the digits and starts the next wait, so the chain repeats for
 * as long as _isInit stays true.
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

namespace App.View.Screens.NewSpace
{
	/// <summary>
	/// Текст со случайно меняющимися цифрами
	/// </summary>
	public class SpaceHudNum : MonoBehaviour
	{
		private tk2dTextMesh _textSprite;
		private bool _isInit;

		/// <summary>
		/// Number of digits drawn per refresh; for example, 5 with StartString "x" gives text such
		/// as "x40719".
		/// </summary>
		public int _symbolsInText = 5; 
		public float _refreshRate = 0.1f;

		public string EndString = string.Empty;
		public string StartString = string.Empty;

		private char[] _symbols = { '1', '2', '3', '4', '5', '6', '7', '8', '9', '0' };

		private void OnBecameVisible()
		{
			if (_textSprite == null)
			{
				_textSprite = gameObject.GetComponent<tk2dTextMesh>();
			}

			// Without a text mesh, UpdateText returns without starting another wait, which ends
			// the chain.
			_isInit = _textSprite != null;

			StartCoroutine(UpdateCoroutine());
		}

		private System.Collections.IEnumerator UpdateCoroutine()
		{
			yield return new WaitForSeconds(_refreshRate);
			UpdateText();
		}

		private void UpdateText()
		{
			if (!_isInit)
				return;

			string generatedString = string.Empty;
			for (int k = 0; k < _symbolsInText; k++)
			{
				generatedString += _symbols[UnityEngine.Random.Range(0, _symbols.Length)];
			}

			_textSprite.text = StartString + generatedString + EndString;

			StartCoroutine(UpdateCoroutine());
		}

		private void OnDestroy()
		{
			_textSprite = null;
			_isInit = false;
		}
	}
}
