using System.Collections.Generic;
using App.Core.ButtonsManager;
using App.Core.GameObjectManager;
using App.Core.InputManager;
using App.Localization;
using App.View;
using UnityEngine;

namespace App.Core.HintManager
{
  /// <summary>
  /// The one hint panel (view Gui/Hint), shown over an object with a HintData's texts and button.
  /// The next touch anywhere hides it; a hint added to an object shows while it is pressed.
  /// </summary>
  public static class Hint
  {
    private static GameObject _clip;
    private static TKText _title;
    private static TKText _info;
    private static TKText _leftMoreInfo;
    private static TKText _rightMoreInfo;
    private static TKText _level;
    private static SimpleButton _button;
    private static HintData _data;
    private static TapGesture _hideGesture;
    private static Dictionary<GameObject, TapGesture> _pressGestures = new Dictionary<GameObject, TapGesture>();

    public static void Init(int z)
    {
      _clip = GOManager.Instantiate(GOManager.Load(GOManager.GetPrefabPath() + "Gui/Hint"));
      _clip.transform.localPosition = new Vector3(0, 0, z);
      _title = new TKText(GOManager.GetChildByName(_clip, "TitleText"));
      _info = new TKText(GOManager.GetChildByName(_clip, "InfoText"));
      _leftMoreInfo = new TKText(GOManager.GetChildByName(_clip, "LeftMoreInfoText"));
      _rightMoreInfo = new TKText(GOManager.GetChildByName(_clip, "RightMoreInfoText"));
      _level = new TKText(GOManager.GetChildByName(_clip, "LevelText"));
      _button = Buttons.Add(GOManager.GetChildByName(_clip, "Button"), OnButton);
      _clip.SetActive(false);
    }

    /// <summary>
    /// The hint stands at the object's place; each text and the button show only when set.
    /// </summary>
    public static void Show(GameObject target, HintData data)
    {
      _data = data;
      SetText(_title, data.Title);
      SetText(_info, data.Info);
      SetText(_leftMoreInfo, data.LeftMoreInfo);
      SetText(_rightMoreInfo, data.RightMoreInfo);
      SetText(_level, (data.NeedLevel > 0) ? Lang.Transl("Required level: {0}", data.NeedLevel.ToString()) : null);
      _level.SetColor((data.Level >= data.NeedLevel) ? Css.YES_LEVEL : Css.NO_LEVEL);
      _button.SetVisible(data.ButtonAction != null);
      _button.SetLabel(data.ButtonLabel);
      _button.SetEnable(data.ButtonEnabled);
      Vector3 position = target.transform.position;
      _clip.transform.position = new Vector3(position.x, position.y, _clip.transform.position.z);
      _clip.SetActive(true);
      if (_hideGesture == null)
      {
        // Added after the button's, so a tap on the button reaches it before the hint hides.
        _hideGesture = new TapGesture { OnFinish = Hide };
        Gestures.Add(_hideGesture);
      }
    }

    /// <summary>
    /// The press shows the hint and its release hides it.
    /// </summary>
    public static void Add(GameObject target, HintData data)
    {
      TapGesture gesture = new TapGesture { Target = target, OnStart = evt => Show(target, data) };
      Gestures.Add(gesture);
      _pressGestures[target] = gesture;
    }

    public static void Remove(GameObject target)
    {
      TapGesture gesture;
      if (_pressGestures.TryGetValue(target, out gesture))
      {
        Gestures.Remove(gesture);
        gesture.Destruct();
        _pressGestures.Remove(target);
      }
    }

    private static void SetText(TKText text, string value)
    {
      text.SetText(value);
      text.SetActive(!string.IsNullOrEmpty(value));
    }

    private static void OnButton(object obj)
    {
      _data.ButtonAction(_data.ButtonData);
    }

    private static void Hide(GestureEvent evt)
    {
      _clip.SetActive(false);
      Gestures.Remove(_hideGesture);
      _hideGesture.Destruct();
      _hideGesture = null;
    }
  }
}
