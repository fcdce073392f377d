// Stands in for HOTween's plug-ins (Holoville.HOTween.Plugins, .Plugins.Core): a plug-in gives a property its
// end value and, here, its own ease.
using Holoville.HOTween.Plugins.Core;
using UnityEngine;

namespace Holoville.HOTween.Plugins.Core
{
    public abstract class ABSTweenPlugin
    {
        internal object EndValue;
        internal EaseType? EaseKind;
    }
}

namespace Holoville.HOTween.Plugins
{
    public class PlugRect : ABSTweenPlugin
    {
        public PlugRect(Rect endValue, EaseType easeType)
        {
            EndValue = endValue;
            EaseKind = easeType;
        }
    }
}
