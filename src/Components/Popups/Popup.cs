using System;
using System.Collections;
using System.Collections.Generic;

namespace Assets.Scripts.Components.Popups
{
    /// <summary>
    /// A list of choices (key and shown value) opened over the application; SelectedKey holds the
    /// choice once it closes.
    /// </summary>
    public class Popup
    {
        public string Title { get; set; }

        public MultiActionTab[] MultiActionTabs { get; set; }

        /// <summary>
        /// The choices, by key.
        /// </summary>
        public Dictionary<string, object> Items { get; private set; } = new Dictionary<string, object>();

        public string SelectedKey { get; private set; }

        /// <summary>
        /// Called when the user cancels the popup.
        /// </summary>
        public Action OnCancel { get; set; }

        /// <summary>
        /// Replaces the choices; a title, when given, replaces the title.
        /// </summary>
        public void Fill<T>(IDictionary<string, T> items, string title = null)
        {
            Items = new Dictionary<string, object>();
            foreach (var item in items)
            {
                Items.Add(item.Key, item.Value);
            }

            if (title != null)
            {
                Title = title;
            }
        }

        public void Clear()
        {
            Items.Clear();
        }

        public void SetSelectedKey(string key, bool isDefault = false)
        {
            throw new NotImplementedException();
        }

        public void Show(bool canCancel)
        {
            throw new NotImplementedException();
        }

        public void Close()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Ends when the popup is closed.
        /// </summary>
        public IEnumerator WaitForClose()
        {
            throw new NotImplementedException();
        }
    }
}
