/*
 * Full-screen combat chat view built from a bundled prefab. It finds a Content child and hands
 * that child's ChatPanel and DamagePanel objects to two panel instances. On show, it first shows
 * the shared background with a localized title and its top and bottom bars, then shows both
 * panels. On hide, it hides both panels before the background. The panels are created in
 * InitChilds and released in DestructChilds, so showing and hiding depend on InitChilds having
 * already run.
 */
namespace App.View.Screens.Combat.Chat
{
    public class CombatChatScreen : ScreenComponent
    {
        private UnityEngine.GameObject _content;
        private ChatPanel _chatPanel;
        private DamagePanel _damagePanel;

        public CombatChatScreen() : base(string.Empty, 580)
        {

        }

        public override void PreInit()
        {
            // Registers the "CombatChat" prefab of the "gui" bundle as the source for this
            // screen's clip.
            this.SetBundlPrefab("gui", "CombatChat");
        }

        public override void Init(int zIndex = 0)
        {
            // Any zIndex passed in is ignored; the base always receives 0.
            base.Init(0);
        }

        protected override void InitChilds()
        {
            _content = App.Core.GameObjectManager.GOManager.GetChildByName(this._clip, "Content");

            _chatPanel = new ChatPanel();
            _chatPanel.Init(App.Core.GameObjectManager.GOManager.GetChildByName(_content, "ChatPanel"));

            _damagePanel = new DamagePanel();
            _damagePanel.Init(App.Core.GameObjectManager.GOManager.GetChildByName(_content, "DamagePanel"));
        }

        protected override void DestructChilds()
        {
            _content = null;

            this._chatPanel.Destruct();
            this._chatPanel = null;

            this._damagePanel.Destruct();
            this._damagePanel = null;
        }

        protected override void OnShow()
        {
            base.OnShow();

            Gui.BackgroundScrn.Show();
            Gui.BackgroundScrn.SetTitle(App.Localization.Lang.Transl("Chat"));
            Gui.BackgroundScrn.SetVisibleBottomPanel(true, true, false);
            Gui.BackgroundScrn.SetVisibleTopPanel(true, true);

            this._chatPanel.Show();
            this._damagePanel.Show();
        }

        protected override void OnHide()
        {
            base.OnHide();

            this._chatPanel.Hide();
            this._damagePanel.Hide();
            Gui.BackgroundScrn.Hide();
        }
    }
}
