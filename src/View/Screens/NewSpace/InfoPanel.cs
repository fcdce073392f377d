/*
 * Animates a location title in a label. SetInfo stores the location and queues UpdateTitle on a
 * private TaskExecutor. On each call, that task shows settled title characters, random characters
 * and spaces until it sets the full title. OnHide forgets the location so the same one can replay.
 */
using App.Controller.Locations;
using App.Core.GameObjectManager;
using App.Core.TaskManager;
using System;
using System.Linq;
using UnityEngine;

namespace App.View.Screens.NewSpace
{
    public class InfoPanel
    {
        #region variables
        GameObject _content;
        LocationData _data;
        TKText _label;
        string _title = string.Empty;
        TaskExecutor _taskExecutor;
        int _count;

        //анимация
        private char[] abc = new char[] { 'b', 'c', 'd', 'f', 'g', 'j', 'k', 'l', 'm', 'p', 'q', 'u', 'v', 'w', 'x', 'y', 'z', '~', '!', '?', '>', '<', '@', '#', '$', '%', '^', '&', '*', '+', '-', '/', '_' };
        private System.Random _rnd = new System.Random();
        private int _fpChar = 6;
        private int _fpBlink = 3;

        #endregion variables

        public InfoPanel(GameObject content)
        {
            _content = content;
            _taskExecutor = new TaskExecutor();
            _label = new TKText(
                GOManager.GetChildByName(_content, "TitleText")
               );

            SetInfo(null);
        }

        public void OnHide()
        {
            _data = null;
        }

        public void SetInfo(LocationData data)
        {
            // Passing the same object again does nothing. Null is stored and returns before the
            // executor is touched.
            if (_data == data)
                return;

            _data = data;
            if (_data == null)
                return;

            if (_data != null)
            {
                _title = _data.Title;
            }

            _count = 0;
            _taskExecutor.Clean();
            _taskExecutor.AddTask(new TaskFunction(UpdateTitle), false);
        }

        private bool UpdateTitle()
        {
            _count++;

            var randomLine = new string(Enumerable.Repeat(abc, _title.Length).Select(s => s[_rnd.Next(s.Length)]).ToArray());

            var str = "";
            // The label is redrawn only on every _fpBlink-th call.
            if (_count % _fpBlink == 0)
            {
                var ch = new char[_title.Length];
                for (var i = 0; i < ch.Length; i++)
                {
                    // Example with a five-letter title at _count 12: 12 / 6 = 2 and 12 / 5 = 2, so
                    // positions 0 and 1 show the title, position 2 a random character, and
                    // positions 3 and 4 spaces.
                    ch[i] = i < _count / _fpChar ? _title[i] : i > _count / (_fpChar - 1) ? ' ' : randomLine[i];
                    str += ch[i];
                }
                _label.SetText(str);
            }

            // The run lasts _fpChar calls per character, and an empty title ends on the first
            // call.
            if (_count > _fpChar * _title.Length)
            {
                _label.SetText(_title);
                return true;
            }
            return false;
        }

        public void Destruct()
        {
            _content = null;
            _label.Destruct();
            _label = null;

            _taskExecutor.Destruct();
            _taskExecutor = null;
        }
    }
}
