/*
 * Initializes the database of the collection picked in the connect component. It skips the call
 * when nothing is picked or the collection is already marked Initialized. A missing or failed
 * InitDatabase result stops the step with InitDatabaseFailed. Success marks the collection
 * Initialized, so a later run skips the call.
 */
using System.Collections;
using Assets.Scripts.Components;
using Valvatro.Api.Common.Results;

namespace Assets.Scripts.Business.Auth.Steps
{
	public class InitDatabaseAuthStep : IAuthStep
	{
		public IEnumerator DoWork(AuthSequenceContext context)
		{
			// The selection is stored on the context, and the Initialized mark below is set on
			// that same stored object.
			context.SelectedManualCollection = AuthSequence.Instance.ConnectComponent.SelectedCollection;
			Components.Auth.Collection selectedManualCollection = context.SelectedManualCollection;
			if (selectedManualCollection != null && selectedManualCollection.Type != Components.Auth.CollectionInitType.Initialized)
			{
				InitDatabaseResult initDatabaseResult = null;
				yield return ValvatroClient.InitDatabase(selectedManualCollection.Alias, r => initDatabaseResult = r);
				if (initDatabaseResult == null || initDatabaseResult.ErrorCode != Valvatro.Api.Common.ErrorCode.NoError)
				{
					context.CurrentConnectError = ConnectErrorEnum.InitDatabaseFailed;
					yield break;
				}
				context.SelectedManualCollection.Type = Components.Auth.CollectionInitType.Initialized;
			}
			context.CurrentConnectError = ConnectErrorEnum.None;
		}

		public string GetMessage(AuthSequenceContext context)
		{
			return LocalizationComponent.TranslateText("AuthView.InitDatabase");
		}
	}
}
