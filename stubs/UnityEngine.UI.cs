/*
 * Plain stand-in for Unity's UI (UnityEngine.UI): a text holder, and a button whose onClick runs
 * its listeners when the host clicks it.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call) => listeners.Add(call);

            public void Invoke() => listeners.ForEach(call => call());
        }
    }
}
