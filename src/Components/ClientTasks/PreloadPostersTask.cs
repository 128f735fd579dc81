using System.Collections;
using Assets.Scripts.Business;
using UnityEngine;

namespace Assets.Scripts.Components.ClientTasks
{
    /// <summary>
    /// Puts in cache the posters requested while offline.
    /// </summary>
    public class PreloadPostersTask : ClientTask
    {
        protected override TaskItemModel InitTaskItemModel()
        {
            return new TaskItemModel
            {
                Id = "PreloadPosters",
                Info = LocalizationComponent.TranslateText("Task.PreloadPosters"),
                ValueActuel = 0,
                ValueMax = 0
            };
        }

        /// <summary>
        /// Online only. No poster request is kept while offline (the sprites come from the
        /// picture download manager's cache as they are asked for), so nothing is left to load.
        /// </summary>
        protected override IEnumerator ProtectedRun()
        {
            if (ValvatroBusiness.Instance.Configuration.IsOffline) yield break;
            Debug.Log("PreloadPostersTask : no poster requested while offline");
        }
    }
}
