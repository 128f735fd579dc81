using System.Collections;
using System.IO;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Business.Pictures;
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
        /// Online only. Each poster that GetSprite could not get while offline and that is still not
        /// in cache is downloaded through the picture download manager, then the record is cleared.
        /// </summary>
        protected override IEnumerator ProtectedRun()
        {
            var configuration = ValvatroBusiness.Instance.Configuration;
            if (configuration.IsOffline) yield break;
            TaskItemModel.ValueMax = configuration.PostersRequestedOffline.Count;
            foreach (var poster in configuration.PostersRequestedOffline.ToArray())
            {
                var path = BusinessPath.GetPicturePath(poster.Hash, poster.PictureType);
                if (!File.Exists(path))
                {
                    yield return ValvatroPictureDownloadManager.Instance.AskDownloadPicture(poster.Hash, poster.Width, poster.Height, path, false);
                }
                TaskItemModel.ValueActuel += 1;
            }

            configuration.PostersRequestedOffline.Clear();
            ValvatroBusiness.Instance.SaveConfiguration();
        }
    }
}
