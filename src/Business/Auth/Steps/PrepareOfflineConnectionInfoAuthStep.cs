/*
 * Switches the configuration to the cached offline collection and auth key, saves it and reports
 * no error. The status message shows the cached collection name.
 */
using System.Collections;
using Assets.Scripts.Components;

namespace Assets.Scripts.Business.Auth.Steps
{
    public class PrepareOfflineConnectionInfoAuthStep : IAuthStep
    {
        public IEnumerator DoWork(AuthSequenceContext context)
        {
            LoadOfflineCollection(context);
            context.CurrentConnectError = ConnectErrorEnum.None;
            yield break;
        }

        public string GetMessage(AuthSequenceContext context)
        {
            return string.Format(LocalizationComponent.TranslateText("AuthView.CheckDatabase"),
                context.Configuration.CacheCollection);
        }

        /// <summary>
        /// Overwrites the last collection and auth key with their cached copies before saving, so
        /// the saved configuration points at the offline data.
        /// </summary>
        public void LoadOfflineCollection(AuthSequenceContext context)
        {
            context.Configuration.LastCollectionUsed = context.Configuration.CacheCollection;
            context.Configuration.AuthKey = context.Configuration.CacheAuthKey;
            ValvatroBusiness.Instance.SaveConfiguration();
        }
    }
}
