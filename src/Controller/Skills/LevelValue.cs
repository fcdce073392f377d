using System.Collections.Generic;
using UnityEngine;

namespace App.Controller.Skills
{
    /// <summary>
    /// A skill's values by level, added in level order: the first is level 1. A level below 1
    /// gives the first value and one past the last gives the last; with no values it is
    /// default(T).
    /// </summary>
    public class LevelValue<T>
    {
        private List<T> _values = new List<T>();

        public void Add(T value)
        {
            _values.Add(value);
        }

        public T GetValue(int lvl)
        {
            if (_values.Count == 0)
            {
                return default(T);
            }

            return _values[Mathf.Clamp(lvl - 1, 0, _values.Count - 1)];
        }

        public T GetNextValue(int lvl)
        {
            return GetValue(lvl + 1);
        }
    }
}
