/*
 * Shows a formatted integer in the "ValueText" of a "RatingBox" child and recentres that child on
 * each SetValue. Readiness is set unconditionally in the constructor and does not depend on
 * finding any child.
 */
namespace App.View
{
	using App.Controller.Currency;
	using App.Core.GameObjectManager;
	using UnityEngine;

	/// <summary>
	/// Rating box.
	/// </summary>
	public class RatingBox
	{
		/// <summary>
		/// The container.
		/// </summary>
		private GameObject _container;
		private GameObject _priceBox;
		private TKText _valueText;
		
		public RatingBox (GameObject container)
		{
			_container = container;

			_priceBox = GOManager.GetChildByName(_container, "RatingBox");
			_valueText = new TKText(GOManager.GetChildByName(_priceBox, "ValueText"));
			_isInit = true;
		}


		/// <summary>
		/// The is init.
		/// </summary>
		private bool _isInit;
		public void SetValue(int value)
		{
			if (!_isInit)
			{
				return;
			}

			_valueText.SetText(TextUtils.CurrencyFormat(value));
			// The child's x becomes minus half the container width, rounded, so a width of 300
			// gives -150.
			GOManager.SetX(_priceBox, -Mathf.Round(GOManager.GetSize(_container).x / 2));

		}
		
		public void Destruct()
		{
	
			_container = null;
			_priceBox = null;
			_valueText.Destruct();
			_valueText = null;
		}
		
		public void SetActive(bool value)
		{
			if (!_isInit) {
				return;
			}
			
			GOManager.SetActive(_container, value);
		}
	}
}
