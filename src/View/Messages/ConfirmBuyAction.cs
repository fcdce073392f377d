/*
 * Asks the player to confirm a paid action. It shows the "text" entry and, in a PriceBox, the
 * price of the CurrencyData stored under "currency". Ok is enabled only when
 * CurrencyController.CanBuy reports the price as affordable. OkListener checks affordability again
 * at click time and, if an OkAction exists, runs it immediately and closes; otherwise the message
 * stays open.
 */
using System.Collections.Generic;
using UnityEngine;
using App.Core;
using App.Localization;
using App.Core.ButtonsManager;
using App.Core.GameObjectManager;
using App.Controller.Currency;

namespace App.View.Messages
{
    /// <summary>
    /// Сообщение с вопросом, перед покупкой. Действие происходит при нажатии на "Ок"
    /// </summary>
    public class ConfirmBuyAction : BaseMessage
    {
        private TKText _infoText;
        private PriceBox _priceBox;
        private CurrencyData _currency;

        public ConfirmBuyAction()
            : base("Gui/Messages/MessageContent/ConfirmBuyAction", "ConfirmAction")
        {
        }

        public override void PreInit()
        {
            SetBundlPrefab("messages", "ConfirmBuyAction");
        }

        protected override void SetContent()
        {
            base.SetContent();

            SetTitle(Lang.Transl("Confirmation"));
            List<SimpleButton> buttons = SetOkCancelButtons(Lang.Transl("Ok"), Lang.Transl("Cancel"), OkListener, HideMessage);

            _priceBox = new PriceBox(GOManager.GetChildByName(_clip, "PriceContainer"));
            _infoText = new TKText(GOManager.GetChildByName(_clip, "InfoText"));
            _infoText.SetText(_data.Info["text"] as string);

            _currency = _data.Info["currency"] as CurrencyData;
            _priceBox.SetPrice(_currency);
            // Ok's enabled state is set once, when the content is built, and is not refreshed
            // afterwards.
            buttons[0].SetEnable(CurrencyController.CanBuy(_currency));
        }

        protected override void UnSetContent()
        {
            base.UnSetContent();

            _priceBox.Destruct();
            _priceBox = null;

            _infoText.Destruct();
            _infoText = null;
        }

        private void OkListener(object obj = null)
        {
            // Both conditions must hold. If either fails, the click does nothing and the message
            // is not hidden.
            if ((_data.OkAction != null) && (CurrencyController.CanBuy(_currency)))
            {
                _data.OkAction();
                HideMessage();
            }
        }
    }
}
