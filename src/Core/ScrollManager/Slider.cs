using UnityEngine;

namespace App.Core.ScrollManager
{
  /// <summary>
  /// ContentScroller's bar: a ScrollProgress under the name ContentScroller gives it. Every
  /// ContentScroller is made without a bar object (null), so the bar stays uninitialised and
  /// SetPercent and Destruct do nothing.
  /// </summary>
  public class Slider : ScrollProgress
  {
    public Slider(GameObject container, ContentScroller.TypeScroll type, Vector2 size)
    {
    }
  }
}
