/*
 * Keeps a content object and a percent field. SetPercent, which the constructor calls with 0, has
 * an empty body, so calling it changes nothing.
 */
using App.Core;
using App.Core.GameObjectManager;
using UnityEngine;

namespace App.View.Screens.NewSpace
{
    public class EffectManipulator
    {
        GameObject _content;
        float _percent;

        public EffectManipulator(GameObject content)
        {
            _content = content;
            SetPercent(0);
        }

        public void SetPercent(float percent)
        {
        }

        public void Destruct()
        {
            _content = null;
        }
    }
}
