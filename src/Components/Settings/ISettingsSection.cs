using System;
using System.Collections.Generic;
using Assets.Scripts.Components.Settings.Models;

namespace Assets.Scripts.Components.Settings
{
    /// <summary>
    /// A section of the settings list: builds its rows and asks the view to refresh.
    /// </summary>
    public abstract class ISettingsSection
    {
        protected Action<string> OnRefreshChoiceElement;
        protected Action OnRefreshSection;

        protected ISettingsSection(Action<string> onRefreshChoiceElement, Action onRefreshSection)
        {
            OnRefreshChoiceElement = onRefreshChoiceElement;
            OnRefreshSection = onRefreshSection;
        }

        public abstract List<SettingsModel> GetItems();
    }
}
