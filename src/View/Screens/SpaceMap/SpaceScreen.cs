/*
 * Screen shell for the space map: it builds a SpacePanel from the "Space_wide" child and forwards
 * show, hide and destruction to it. While shown, the back key returns to the main scene; on hide
 * it fades the space ambient music and releases the three space sound effects the panel plays.
 */
using App.Controller.Audio;
using App.Core;
using App.Core.ButtonsManager;
using App.Core.GameObjectManager;
using App.Data;
using App.Localization;
using UnityEngine;


namespace App.View.Screens.SpaceMap
{
	public class SpaceScreen : ScreenComponent
  {
    private SpacePanel _systemsPanel;

    public SpaceScreen() : base("Gui/Screens/Space/Space", 700)
    {
    }

    protected override void InitChilds()
    {
      _systemsPanel = new SpacePanel();
      _systemsPanel.Init(GOManager.GetChildByName(_clip, "Space_wide"));
    }

    protected override void OnShow()
    {
      _systemsPanel.Show();

      // Removed in OnHide with the same delegate, so each show registers the listener exactly
      // once.
      Core.ButtonsManager.Buttons.AddEscapeListener(Gui.ShowMainScene);
    }

    protected override void OnHide()
    {
      Core.ButtonsManager.Buttons.RemoveEscapeListener(Gui.ShowMainScene);

      AudioController.Instance.FadeOutChannel(AudioController.M_SPACE_AMBIENT, true);
      AudioController.Instance.DestructAudio(AudioController.S_SPACE_DENY, false);
      AudioController.Instance.DestructAudio(AudioController.S_SPACE_ZOOM, false);
      AudioController.Instance.DestructAudio(AudioController.S_SPACE_CHOOSE_SYSTEM, false);

      _systemsPanel.Hide();
    }

    protected override void DestructChilds()
    {
      _systemsPanel.Destruct();
      _systemsPanel = null;
    }
  }
}
