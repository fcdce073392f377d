using System;

namespace App.Core.HintManager
{
  /// <summary>
  /// What a hint shows: the title, the info, two columns of more info, the required level and
  /// one button, each only when set.
  /// </summary>
  public class HintData
  {
    public string Title;
    public string Info;
    public string LeftMoreInfo;
    internal string RightMoreInfo;
    internal int Level;
    internal int NeedLevel;
    internal Action<object> ButtonAction;
    internal object ButtonData;
    internal string ButtonLabel;
    internal bool ButtonEnabled;

    /// <summary>
    /// The button calls action with data when tapped, if enabled.
    /// </summary>
    public void AddButton(Action<object> action, object data, string label, bool enabled)
    {
      ButtonAction = action;
      ButtonData = data;
      ButtonLabel = label;
      ButtonEnabled = enabled;
    }

    public void AddLevel(int level, int needLevel)
    {
      Level = level;
      NeedLevel = needLevel;
    }

    /// <summary>
    /// One more line in each column: the name on the left, its value on the right.
    /// </summary>
    public void AddMoreInfo(string left, string right)
    {
      LeftMoreInfo = (string.IsNullOrEmpty(LeftMoreInfo) ? string.Empty : LeftMoreInfo + "\n") + left;
      RightMoreInfo = (string.IsNullOrEmpty(RightMoreInfo) ? string.Empty : RightMoreInfo + "\n") + right;
    }
  }
}
