/*
 * Displays a currency price inside a "PriceBox" child, with a gold icon or a donate icon chosen by
 * the currency. SetPrice colours and formats the text, toggles the two icons and recentres the
 * box. SetPrice and SetActive do nothing unless the constructor found the donate icon.
 */
namespace App.View
{
	using App.Controller.Currency;
	using App.Core.GameObjectManager;
	using UnityEngine;

	/// <summary>
	/// Price box.
	/// </summary>
	public class PriceBox
	{
		/// <summary>
		/// The container.
		/// </summary>
		private GameObject _container;
		private GameObject _priceBox;
		private GameObject _goldImg;
		private GameObject _donateImg;

		private TKText _priceText;

		private bool _isInit;
		
		public PriceBox (GameObject container)
		{
			_container = container;

			_priceBox = GOManager.GetChildByName(_container, "PriceBox");
			_goldImg = GOManager.GetChildByName(_priceBox, "GoldImg");
			_donateImg = GOManager.GetChildByName(_priceBox, "DonateImg");
			
			_priceText = new TKText(GOManager.GetChildByName(_priceBox, "PriceText"));

			if (_donateImg == null)
			{
				return;
			}
			_isInit = true;

		}

		public void SetPrice(CurrencyData currency, bool setColor = true)
		{
			if (!_isInit || currency == null)
			{
				return;
			}
			
			if (setColor)
			{
				_priceText.SetColor(currency.GetColor());
			}
			_priceText.SetText(TextUtils.CurrencyFormat(currency.Price));
			GOManager.SetActive(_goldImg, currency.IsGold());
			GOManager.SetActive(_donateImg, currency.IsDonate());

			// The box shifts left by half the container width, rounded, and the shift is
			// recomputed on every call. For example, a container 200 wide puts the box at x =
			// -100.
			GOManager.SetX(_priceBox, -Mathf.Round(GOManager.GetSize(_container).x / 2));

		}
		
		public void Destruct()
		{
	
			_container = null;
			_priceBox = null;
			_goldImg = null;
			_donateImg = null;
			_priceText.Destruct();
			_priceText = null;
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
