using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Business;
using Assets.Scripts.Business.Auth;
using Assets.Scripts.Business.Auth.Steps;
using Assets.Scripts.Components.Auth;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Components
{
    /// <summary>
    /// The authentication view: runs the IAuthStep list, stopping on an error.
    /// </summary>
    public class AuthSequence : MonoBehaviour, ICancelHandler
    {
        public static AuthSequence Instance { get; private set; }

        /// <summary>
        /// Shows the message of the running step, or the error that stopped the sequence.
        /// </summary>
        public Text Message;

        public ConnectComponent ConnectComponent;

        private AuthSequenceContext _context;
        private Coroutine _sequence;
        private bool _canCancel;

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Offline, or with a saved key and collection, the sequence runs by itself; otherwise the
        /// connect view asks for the account, the server and the collection.
        /// </summary>
        private void Start()
        {
            var configuration = ValvatroBusiness.Instance.Configuration;
            _context = new AuthSequenceContext { Configuration = configuration };
            ConnectComponent.Init();

            if (configuration.IsOffline
                || !configuration.ForceSelectServer
                && !string.IsNullOrEmpty(configuration.AuthKey)
                && !string.IsNullOrEmpty(configuration.LastCollectionUsed))
            {
                StartSequence();
            }
            else
            {
                ShowConnectView();
            }
        }

        /// <summary>
        /// Escape stops the sequence and goes back to the connect view, until the main menu loads.
        /// </summary>
        public void OnCancel(BaseEventData eventData)
        {
            if (_sequence != null && _canCancel)
            {
                StopCoroutine(_sequence);
                _sequence = null;
                Message.text = string.Empty;
                ShowConnectView();
            }
        }

        /// <summary>
        /// From here on the user can no longer cancel the sequence.
        /// </summary>
        public void PreventCancellationFromUser()
        {
            _canCancel = false;
        }

        /// <summary>
        /// Runs the steps for the collection chosen in the configuration.
        /// </summary>
        public void StartSequence()
        {
            ConnectComponent.gameObject.SetActive(false);
            _canCancel = true;
            _sequence = StartCoroutine(RunSequence());
        }

        private void ShowConnectView()
        {
            ConnectComponent.gameObject.SetActive(true);
            ConnectComponent.Show();
        }

        /// <summary>
        /// After each step: None goes on, HasToStopSequence stops quietly, GoToAutoConnect starts
        /// again from the connect stage, any other error is shown and the connect view comes back.
        /// </summary>
        private IEnumerator RunSequence()
        {
            bool restart;
            bool isMainMenuLoaded = false;
            do
            {
                restart = false;
                foreach (IAuthStep step in GetSteps(_context.Configuration.IsOffline))
                {
                    _context.CurrentConnectError = ConnectErrorEnum.None;
                    if (!isMainMenuLoaded)
                    {
                        Message.text = step.GetMessage(_context);
                    }

                    yield return step.DoWork(_context);

                    if (_context.CurrentConnectError == ConnectErrorEnum.None)
                    {
                        // The main menu is on screen: the rest runs behind it.
                        if (step is LoadingMainMenuAuthStep)
                        {
                            isMainMenuLoaded = true;
                            Message.text = string.Empty;
                        }

                        continue;
                    }

                    if (_context.CurrentConnectError == ConnectErrorEnum.HasToStopSequence)
                    {
                        _sequence = null;
                        yield break;
                    }

                    if (_context.CurrentConnectError == ConnectErrorEnum.GoToAutoConnect)
                    {
                        restart = true;
                        break;
                    }

                    _sequence = null;
                    Message.text = LocalizationComponent.TranslateText("ConnectError." + _context.CurrentConnectError);
                    ShowConnectView();
                    yield break;
                }
            }
            while (restart);

            _sequence = null;
            Destroy(gameObject);
        }

        /// <summary>
        /// The steps in the order their data needs: the connect stage (or the offline preparation),
        /// the version, the database, the settings, the first menus, then the background work.
        /// </summary>
        private static List<IAuthStep> GetSteps(bool isOffline)
        {
            var steps = new List<IAuthStep>();
            if (isOffline)
            {
                steps.Add(new PrepareOfflineConnectionInfoAuthStep());
            }
            else
            {
                steps.Add(new ConnectAuthStep());
                steps.Add(new UpdateVersionAuthStep());
                steps.Add(new InitDatabaseAuthStep());
                steps.Add(new CheckDatabaseAuthStep());
                steps.Add(new SaveDatabaseInCloudAuthStep());
            }

            steps.Add(new GetSettingsAuthStep());
            steps.Add(new PrepareSoundtracksAuthStep());
            steps.Add(new InitFirstMenuAuthStep());
            steps.Add(new LoadingMainMenuAuthStep());
            steps.Add(new LaunchApplicationStateWatcherAuthStep());
            steps.Add(new ShowTasksAuthStep());
            steps.Add(new NewMenuTipsAuthStep());
            steps.Add(new TrialModeTipsAuthStep());
            steps.Add(new ShowFoldersManagerAuthStep());
            steps.Add(new MireVideoClearCacheAuthStep());
            return steps;
        }
    }
}
