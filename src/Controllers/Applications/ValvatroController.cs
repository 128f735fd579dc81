/*
 * Hub for the media library screen. Menus, buttons and popups call its public methods, and most of
 * those start a coroutine that instantiates a popup prefab through Prefabs.Instance, calls
 * ValvatroClient on the server, and then shows a notification or patches menu buttons in place.
 * Awake publishes the component as Instance, and Start builds the group controller, creates the
 * sprite buffer and opens the auth view. A shared _isLoadingView flag lets many view-opening
 * coroutines refuse to start while another view is being built. Server replies that carry
 * ButtonRefresh arrays go to ApplyButtonRefresh, which edits the affected menus' button arrays and
 * redraws only the menus that changed. Sprites are cached in a CleverSpriteBufferHelper guarded by
 * a lock, and a new scan is refused while ValvatroBusiness.Instance.InternalScan is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.API;
using Assets.Scripts.Business;
using Assets.Scripts.Business.Pictures;
using Assets.Scripts.Components;
using Assets.Scripts.Components.About;
using Assets.Scripts.Components.Auth;
using Assets.Scripts.Components.Backstage;
using Assets.Scripts.Components.Background;
using Assets.Scripts.Components.CacheManager;
using Assets.Scripts.Components.ClientTasks;
using Assets.Scripts.Components.Demo;
using Assets.Scripts.Components.EditMedia;
using Assets.Scripts.Components.FoldersManager;
using Assets.Scripts.Components.MediaInfo;
using Assets.Scripts.Components.Menu;
using Assets.Scripts.Components.Menu.SeasonDetails;
using Assets.Scripts.Components.MireVideo;
using Assets.Scripts.Components.NasStats;
using Assets.Scripts.Components.NavigationHelpers;
using Assets.Scripts.Components.OfflineMode;
using Assets.Scripts.Components.Overlay;
using Assets.Scripts.Components.PinCode;
using Assets.Scripts.Components.Popups;
using Assets.Scripts.Components.PutInCache;
using Assets.Scripts.Components.RescrapView;
using Assets.Scripts.Components.RestrictMode;
using Assets.Scripts.Components.ScasError;
using Assets.Scripts.Components.SetPicture;
using Assets.Scripts.Components.Settings;
using Assets.Scripts.Components.Subtitles;
using Assets.Scripts.Components.Synopsis;
using Assets.Scripts.Components.TaskList;
using Assets.Scripts.Components.UI;
using Assets.Scripts.Components.VirtualRemote;
using Assets.Scripts.Framework;
using Assets.Scripts.Helpers;
using Assets.Scripts.Helpers.AnalyseHelpers.MediaInfoHelpers;
using Assets.Scripts.Helpers.ImageHelpers;
using Assets.Scripts.Helpers.PathHelpers;
using Assets.Scripts.Helpers.PlayerHelpers;
using Assets.Scripts.Helpers.Security;
using Assets.Scripts.Helpers.Soundtrack;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Playback;
using Assets.Scripts.Models.Popups;
using Assets.Scripts.Scriptable;
using Assets.Scripts.Theme;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Containers;
using Valvatro.Api.Common.Results;
using UnityEngine;
using UnityEngine.UI;
using Button = Valvatro.Api.Common.Button;
using ErrorCode = Valvatro.Api.Common.ErrorCode;
using EventSystem = UnityEngine.EventSystems.EventSystem;
using StandaloneInputModule = UnityEngine.EventSystems.StandaloneInputModule;

namespace Assets.Scripts.Controllers.Applications
{
    /// <summary>
    /// Scene component that other scripts reach through the static Instance. It calls
    /// StartCoroutine, GetComponent and AddComponent on itself, so every coroutine it starts runs
    /// on this object and stops with it.
    /// </summary>
    public class ValvatroController : AbstractApplicationController
    {
        #region Sections

        /// <summary>
        /// Besides hosting popups, PopupSection is searched by ShowPlayOverlay and
        /// ShowPlayOverlayGroupPlaylist for an existing SynopsisVideoLauncherComponent, so that a
        /// second play overlay is not stacked on top of the first.
        /// </summary>
        [Header("Canvas"), Tooltip("Canvas des popup")]
        public GameObject PopupSection;

        [Tooltip("Canvas des menu")]
        public GameObject MenuSection;

        [Tooltip("Canvas des éléments toujours en premier plan")]
        public GameObject ForegroundSection;

        [Tooltip("Canvas des modules")]
        public GameObject ModulesSection;
        #endregion

        /// <summary>
        /// This inspector value does not last: OnValidLicence overwrites the field with a
        /// MediaInfoWorkerComponent that it adds to this GameObject at runtime.
        /// </summary>
        [Space(10f)]
        public MediaInfoWorkerComponent MediaInfoWorker;
        public EventSystem EventSystem;
        public GameObject Loader;
        /// <summary>
        /// Public guard for LaunchTrailerVideo. It is true only while the cloud trailer lookup is
        /// in flight, so a second trailer request made in that window gets a notification instead
        /// of a parallel lookup.
        /// </summary>
        public bool IsTrailerStarting = false;

        /// <summary>
        /// Get the first found instance in our current scene
        /// </summary>
        public static ValvatroController Instance { get; private set; }

        public Dictionary<string, bool> Filters { get; set; }

        public GetHashComponent getHash;
        public GraphicRaycaster CanvasGridRaycaster;

        public Camera MainCamera;
        public GameObject SpriteBackgroundContainer;
        public StageDirectorComponent StageDirector;
        public VirtualRemoteComponent VirtualRemote;
        public MediaScasErrorManagerComponent MediaScasErrorManagerComponent;
        public ResourceLibrary ResourceLibrary;

        public MireVideoComponent MireVideoComponent;

        public Canvas BackgroundCanvas;
        public ImagesSwapperComponent BackgroundManager;
        public ImagesSwapperComponent OverlayManager;
        public AnimatedBackgroundManagerComponent AnimatedBackgroundManager;

        /// <summary>
        /// Created with the FIFO strategy in OnValidLicence or BakeCleverSpriteBuffer.
        /// GetSpriteFromBuffer and AddSpriteToBuffer access it under _lockBuffer.
        /// SaveSettings(true), SetSpriteBufferStrategy and IsSpriteBufferFull use it directly and
        /// expect it to exist already.
        /// </summary>
        private CleverSpriteBufferHelper _spriteBuffer;
        /// <summary>
        /// Holds the last StateResult that GetApplicationStateCoroutine received with ErrorCode.OK.
        /// It stays null until the first successful poll, and CurrentState substitutes an all-zero
        /// state in that case.
        /// </summary>
        private StateResult _currentState;
        LoadingOverlayComponent _overlay;
        private SortComponent _sortComponent;
        /// <summary>
        /// GetApplicationStateCoroutine sets this on entry and clears it in its finally block, so
        /// polls cannot overlap.
        /// </summary>
        private bool _isGettingApplicationState;
        /// <summary>
        /// Serializes reads and writes of _spriteBuffer in GetSpriteFromBuffer and
        /// AddSpriteToBuffer.
        /// </summary>
        private readonly object _lockBuffer = new object();
        private readonly object _lockBufferFile = new object();
        /// <summary>
        /// Taken by ScanCoroutine around the check-and-set of
        /// ValvatroBusiness.Instance.InternalScan.
        /// </summary>
        private readonly object _lockScan = new object();
        private CategoryHelper _categoryHelper;
        private MultipleSelectionHelper _multipleSelectionHelper;
        private SoundtrackHelperComponent _soundtrackHelper;
        private ActionPopup _switchCollectionPopup;
        /// <summary>
        /// Maps each collection key to the Collection built from the auth reply. It is created
        /// empty in Start, rebuilt by SwapCollectionCoroutine, and read by UpdateCollectionAlias
        /// when a collection is chosen.
        /// </summary>
        private Dictionary<string, Collection> _userCollections;

        public GroupController GroupController;

        /// <summary>
        /// Raised once for each notification in a successful state poll, just before
        /// NotificatorComponent shows that notification.
        /// </summary>
        public event Action<Notification> OnNotificationReceived;

        /// <summary>
        /// Starting at DateTime.MinValue means the first cancel press in CheckExit can never fall
        /// inside the four-second window, so it only shows the exit hint.
        /// </summary>
        private DateTime _lastTimeCancelCalled = DateTime.MinValue;
        /// <summary>
        /// Shared busy flag. Settings, folders, NAS stats, edit, rescrap, picture, subtitle, demo
        /// and restrict views set it while their popup is being built and return at once if it is
        /// already set. GroupSelected and NotificatorShow read it too.
        /// </summary>
        private bool _isLoadingView;

        private StandaloneInputModule StandaloneInputModule { get; set; }
        public AuthSequence AuthSequence { get; set; }
        /// <summary>
        /// Looks up the SortComponent on this GameObject the first time it is needed. Because the
        /// cache is only filled when GetComponent finds something, a missing component is searched
        /// for again on every access.
        /// </summary>
        public SortComponent SortComponent
        {
            get
            {
                if (_sortComponent == null)
                {
                    _sortComponent = GetComponent<SortComponent>();
                }
                return _sortComponent;
            }
        }

        /// <summary>
        /// Plain object created on first access and reused for the lifetime of this controller.
        /// </summary>
        public CategoryHelper CategoryHelper {
            get {
                if (_categoryHelper == null)
                {
                    _categoryHelper = new CategoryHelper();
                }
                return _categoryHelper;
            }
        }
        /// <summary>
        /// Created lazily in the same way as CategoryHelper, so all callers share one
        /// MultipleSelectionHelper.
        /// </summary>
        public MultipleSelectionHelper MultipleSelectionHelper
        {
            get
            {
                if (_multipleSelectionHelper == null)
                {
                    _multipleSelectionHelper = new MultipleSelectionHelper();
                }
                return _multipleSelectionHelper;
            }
        }

        /// <summary>
        /// Cached like SortComponent. SaveSettingsCoroutine and DeletePersonalSoundtrackCoroutine
        /// reach the soundtrack helper through this property.
        /// </summary>
        public SoundtrackHelperComponent SoundtrackHelper
        {
            get
            {
                if (_soundtrackHelper == null)
                {
                    _soundtrackHelper = GetComponent<SoundtrackHelperComponent>();
                }
                return _soundtrackHelper;
            }
        }

        #region Unity callbacks

        /// <summary>
        /// Unity runs Awake before any Start, so Instance is already set when the Start methods of
        /// other scripts run.
        /// </summary>
        void Awake()
        {
            // If another ValvatroController wakes later, for example after RootController
            // reinstantiates it, that newer one replaces this reference.
            Instance = this;
            // Copies the engine's debug-build flag into Debug.IsDebugBuild before the rest of the
            // startup code runs.
            Debug.IsDebugBuild = UnityEngine.Debug.isDebugBuild;
        }

        void Start()
        {
            // Registers the file-provider authority with the firmware bridge before the rest of
            // the startup runs.
            ValvatroPluginFirmwareBridge firmwareHelper = new ValvatroPluginFirmwareBridge();
            firmwareHelper.SetFileProviderAuthority("com.brimemex.valvatrovideo.provider");

            // GroupController receives this controller so that GroupSelected can hand button
            // presses to GroupController.GroupSelectedCoroutine.
            GroupController = new GroupController(this, _overlay);
            _userCollections = new Dictionary<string, Collection>();
            // Startup continues straight into the licence-valid path, which opens the auth view.
            OnValidLicence();
        }

        /// <summary>
        /// Unmounts every ISO that the media info helper mounted, when the application quits.
        /// </summary>
        private void OnApplicationQuit()
        {
            AbstractMediaInfoHelper.Instance.UMountAllIsos();
        }

        #endregion

        #region Collections

        /// <summary>
        /// Shows a "generating" notice at once, then waits for the server in a coroutine and shows
        /// the outcome.
        /// </summary>
        public void SendCollectionCsv()
        {
            NotificatorComponent.Instance.Show("CollectionCsv.GeneratingAndSending", NotificationType.Information);
            StartCoroutine(SendCollectionCsvCoroutine());
        }

        IEnumerator SendCollectionCsvCoroutine()
        {
            // The result starts as Failed, so if the callback never runs, or passes null, the
            // failure notice is shown.
            var result = new SendCsvCollectionResult { ErrorCode = ErrorCode.Failed };
            yield return ValvatroClient.SendCollectionCsv(k => { result = k; });
            if (result != null && result.ErrorCode == ErrorCode.OK)
            {
                NotificatorComponent.Instance.Show("CollectionCsv.GenerationSuccess", NotificationType.Information);
            }
            else
            {
                NotificatorComponent.Instance.Show("CollectionCsv.GenerationFailed", NotificationType.Error);
            }
        }

        #endregion

        #region Initialization

        public StateResult CurrentState
        {
            get
            {
                return _currentState
                       ?? new StateResult
                       {
                           Movie = 0,
                           TvShow = 0,
                           TvShowEpisode = 0,
                           Notifications = null,
                           TaskCount = 0
                       };
            }
        }

        /// <summary>
        /// Called once licence is checked
        /// We can now made some action with client
        /// </summary>
        private void OnValidLicence()
        {
            // The background canvas renders through RootController's main camera, which is needed
            // for a canvas that renders through a camera.
            BackgroundCanvas.worldCamera = RootController.Instance.MainCamera;

            // Guarded so that a buffer already made by BakeCleverSpriteBuffer is kept rather than
            // replaced.
            if (_spriteBuffer == null)
            {
                _spriteBuffer = new CleverSpriteBufferHelper(SpriteBufferRemoveStrategy.FIFO);
            }
            // The grid raycaster follows the navigation mode: it is on only when mouse input is
            // enabled.
            SetCanvasRaycasterActive(NavigationController.Instance.IsMouseEnabled);

            ShowAuthView();
            // ShowAuthView only starts a coroutine, so the media info worker is added in this same
            // frame, before the auth view has finished loading.
            MediaInfoWorker = gameObject.AddComponent<MediaInfoWorkerComponent>();
        }
        private void ShowAuthView()
        {
            StartCoroutine(ShowAuthViewCoroutine());
        }

        /// <summary>
        /// Stores the instantiated AuthSequence in the public property. If the prefab fails to
        /// load, the property keeps its previous value.
        /// </summary>
        private IEnumerator ShowAuthViewCoroutine()
        {
            AuthSequence auth = null;
            yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<AuthSequence>("ContextualViews/Auth/AuthView", result => { auth = result; });
            if (auth == null) yield break;
            AuthSequence = auth;
        }

        public void ShowSubscriptionPopup()
        {
            // Asks with ErrorCode.InvalidToken and stores the inverse of the popup's answer as the
            // trial-mode flag: true from the popup means the user is no longer in trial mode.
            StartCoroutine(ShowSubscriptionPopupCoroutine(ErrorCode.InvalidToken, value => { ValvatroBusiness.Instance.IsCurrentUserInTrialMode = !value; }));
        }

        /// <summary>
        /// Loads the subscription popup, sets its disclaimers from the given error code, makes it
        /// visible, and only finishes once the popup closes, which passes onResult through to
        /// WaitForClose.
        /// </summary>
        public IEnumerator ShowSubscriptionPopupCoroutine(ErrorCode subcriptionErrorCode, Action<bool> onResult)
        {
            SubscriptionControllerComponent subscriptionControllerComponent = null;
            yield return StartCoroutine(Prefabs.Instance.InstanciatePopupComponentWithGrid<SubscriptionControllerComponent>(
                "ContextualViews/PopupWindows/OutlinedSubscriptionControllerPopup", result => { subscriptionControllerComponent= result; }));
            if (subscriptionControllerComponent == null) { yield break; }

            subscriptionControllerComponent.InitDisclaimers(subcriptionErrorCode);
            subscriptionControllerComponent.SetVisibility(true);
            yield return subscriptionControllerComponent.WaitForClose(onResult);
        }

        /// <summary>
        /// Runs every frame. The app keeps running in the background while at least one client task
        /// is queued, and returns to normal when the count drops to zero.
        /// </summary>
        void Update()
        {
            RootController.Instance.SetRunInBackgroundActive(ClientTasksController.Instance.Count > 0);
        }
        #endregion

        #region User Interface

        #region Notifications Center

        public void ShowNotificationsCenter()
        {
            StartCoroutine(ShowNotificationsCenterCoroutine());
        }

        /// <summary>
        /// Opens the notifications center and finishes only when it closes, so a caller that yields
        /// on this coroutine waits for the user.
        /// </summary>
        private IEnumerator ShowNotificationsCenterCoroutine()
        {
            NotificationsCenterComponent notifCenter = null;
            yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<NotificationsCenterComponent>(
                "ContextualViews/Notifications/NotificationsCenterView", result => { notifCenter = result; });
            if (notifCenter == null) yield break;
            
            yield return notifCenter.WaitForClose();
        }

        #endregion

        #region Task List

        /// <summary>
        /// Requests a server-side task, then shows the task list.
        /// </summary>
        public void StartTask(TaskType taskType)
        {
            StartCoroutine(StartTaskCoroutine(taskType));
        }

        private IEnumerator StartTaskCoroutine(TaskType taskType)
        {
            StartTaskResult result = null;
            // The task list is opened after the request returns, whatever the reply contains.
            yield return ValvatroClient.StartTask(taskType, r => result = r);

            ShowTaskList(ValvatroBusiness.Instance.Collection);
        }

        public void StartTask(Type taskType)
        {
            StartCoroutine(StartTaskCoroutine(taskType));
        }

        /// <summary>
        /// The task list is shown before the task is added, so the user sees it while the client
        /// task runs. When the added component is not a ClientTask, the as-cast gives null and the
        /// coroutine logs an error and stops.
        /// </summary>
        private IEnumerator StartTaskCoroutine(Type taskType)
        {
            ShowTaskList(ValvatroBusiness.Instance.Collection);
            var task = gameObject.AddComponent(taskType) as ClientTask;
            if (task == null)
            {
                Debug.LogError(taskType.FullName + " is not a ClientTask");
                yield break;
            }

            // Yielding on Run keeps this coroutine alive until the task finishes.
            yield return task.Run();
        }

        
        #endregion

        /// <summary>
        /// Double-press exit. It only acts when the active view carries a BaseMenuComponent and an
        /// OnExit handler is attached, and it never acts in Integrator mode.
        /// </summary>
        public void CheckExit()
        {
            if (ValvatroBusiness.Instance.CurrentBehaviour == ValvatroBehaviourModeEnum.Integrator) return;
            if (OnExit == null) return;

            ViewComponent currentView = NavigationController.Instance.CurrentActiveView;
            if (currentView != null && currentView.GetComponent<BaseMenuComponent>() != null)
            {
                // Worked example: a press at t=0 sets the timestamp and shows the hint. A press at
                // t=3s is inside the four-second window and calls OnExit. A press at t=5s instead
                // shows the hint again and restarts the window from that moment.
                if (DateTime.UtcNow < _lastTimeCancelCalled.AddSeconds(4))
                {
                    OnExit();
                }
                else
                {
                    _lastTimeCancelCalled = DateTime.UtcNow;
                    NotificatorComponent.Instance.Show("Messages.ExitAppli", NotificationType.Information);
                }
            }
        }

        /// <summary>
        /// Shown once per configuration. The NewHomeMenu sequence is marked done only after the
        /// popup closes, so if loading fails or the app stops first, the popup appears again next
        /// time.
        /// </summary>
        public IEnumerator ShowNewMenuInfo()
        {
            if (ValvatroBusiness.Instance.Configuration.IsSequenceDone(Controllers.ToolTips.TooltipSequences.NewHomeMenu.ToString()))
            {
                yield break;
            }

            SimpleFlexibleQuestionPopupComponent confirmPop = null;
            yield return
                Prefabs.Instance.InstanciatePopupComponentWithGrid<SimpleFlexibleQuestionPopupComponent>(
                    "ContextualViews/PopupWindows/OutlinedSimpleFlexibleQuestionPopup",
                    result => { confirmPop = result; });
            if (confirmPop == null) yield break;

            // A single OK choice, selected by default. DestroyThis is passed as the close action,
            // so closing removes the popup.
            var choices = new List<SimpleFlexibleQuestionButtonModel>
            {
                new SimpleFlexibleQuestionButtonModel {DefaultSelected = true, AnswerValue = "Button.Ok"}
            };

            confirmPop.Init(choices.ToArray(), "NewMainMenu.Title", "NewMainMenu.Disclaimer", confirmPop.DestroyThis);
            yield return confirmPop.WaitForClose();
            // The sequence state is saved right away, so the popup is not repeated even if the app
            // exits soon after.
            ValvatroBusiness.Instance.Configuration.UpdateSequenceState(Controllers.ToolTips.TooltipSequences.NewHomeMenu.ToString(), true);
            ValvatroBusiness.Instance.SaveConfiguration();
        }

        public void ShowSettings()
        {
            StartCoroutine(ShowSettingsCoroutine());
        }

        /// <summary>
        /// The busy flag only covers the prefab load. Once the settings popup exists, other views
        /// may open again.
        /// </summary>
        public IEnumerator ShowSettingsCoroutine()
        {
            if (_isLoadingView) { yield break; }

            _isLoadingView = true;
            SettingsComponent settingsComponent = null;
            yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<SettingsComponent>("ContextualViews/Settings/OutlinedSettingsPopup", view => { settingsComponent = view; });
            _isLoadingView = false;
        }

        /// <summary>
        /// The folders manager is refused while an internal scan is running, because that scan is
        /// reading the folder list.
        /// </summary>
        public void ShowFoldersManager()
        {
            if (ValvatroBusiness.Instance.InternalScan)
            {
                NotificatorComponent.Instance.Show("Messages.AnotherIdentificationRunning",
                    NotificationType.Information);
                return;
            }
            StartCoroutine(ShowFoldersManagerCoroutine());
        }

        /// <summary>
        /// Same busy-flag pattern as the settings view: refused while another view is loading,
        /// released once the prefab call returns.
        /// </summary>
        public IEnumerator ShowFoldersManagerCoroutine()
        {
            if (_isLoadingView) { yield break; }

            _isLoadingView = true;
            FoldersManagerComponent foldersManagerComponent = null;
            yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<FoldersManagerComponent>("ContextualViews/FoldersManager/FoldersManager", view => { foldersManagerComponent = view; });

            _isLoadingView = false;
        }

        public void ShowOverscanConfigurator()
        {
            StartCoroutine(ShowOverscanConfiguratorCoroutine());
        }

        /// <summary>
        /// Only opens the configurator popup. All interaction is left to the component itself.
        /// </summary>
        private IEnumerator ShowOverscanConfiguratorCoroutine()
        {
            OverscanConfigurationComponent overscanConfigurator = null;
            yield return
                Prefabs.Instance.InstanciatePopupComponentWithGrid<OverscanConfigurationComponent>(
                    "ContextualViews/Overscan/OverscanConfigurationView",
                    result => { overscanConfigurator = result; });
            if (overscanConfigurator == null) yield break;
            
        }

        public void ApplyOverscanRatio(float ratio)
        {
            StartCoroutine(ApplyOverscanRatioCoroutine(ratio));
        }

        /// <summary>
        /// Creates the configurator view, applies and saves the ratio, then drops focus from the
        /// new view. The view is used only to reach its save logic.
        /// </summary>
        private IEnumerator ApplyOverscanRatioCoroutine(float ratio)
        {
            OverscanConfigurationComponent overscanConfigurator = null;
            yield return
                Prefabs.Instance.InstanciatePopupComponentWithGrid<OverscanConfigurationComponent>(
                    "ContextualViews/Overscan/OverscanConfigurationView",
                    result => { overscanConfigurator = result; });
            if (overscanConfigurator == null) yield break;
            overscanConfigurator.SetRatio(ratio);
            overscanConfigurator.SaveOverscanConfiguration();
            overscanConfigurator.gameObject.GetComponent<ViewComponent>().FocusOut();
        }

        public void ResetOverscanRatio()
        {
            StartCoroutine(ResetOverscanRatioCoroutine());
        }

        /// <summary>
        /// Same flow as ApplyOverscanRatioCoroutine, but restores the configurator's reset ratio
        /// before saving.
        /// </summary>
        private IEnumerator ResetOverscanRatioCoroutine()
        {
            OverscanConfigurationComponent overscanConfigurator = null;
            yield return
                Prefabs.Instance.InstanciatePopupComponentWithGrid<OverscanConfigurationComponent>(
                    "ContextualViews/Overscan/OverscanConfigurationView",
                    result => { overscanConfigurator = result; });
            if (overscanConfigurator == null) yield break;
            overscanConfigurator.ResetRatio();
            overscanConfigurator.SaveOverscanConfiguration();
            overscanConfigurator.gameObject.GetComponent<ViewComponent>().FocusOut();
        }

        public void LaunchMireVideo()
        {
        }

        
        #region Soundtrack

        /// <summary>
        /// The soundtrack terms must be accepted once. After Settings.SoundtrackTos is true, the
        /// window opens directly; before that, the terms popup comes first.
        /// </summary>
        public void ShowSoundtrackHelperWindow(Button source)
        {
            if (ValvatroBusiness.Instance.Settings.SoundtrackTos)
            {
                StartCoroutine(ShowSoundtrackHelperWindowCoroutine(source));
            } else
            {
                StartCoroutine(ShowTosSoundtrackWindowCoroutine(source));
            }
        }

        /// <summary>
        /// Two choices. Decline is the default and has no handler, so declining only closes the
        /// popup.
        /// </summary>
        private IEnumerator ShowTosSoundtrackWindowCoroutine(Button source)
        {
            SimpleFlexibleQuestionPopupComponent confirmPop = null;
            yield return
                Prefabs.Instance.InstanciatePopupComponentWithGrid<SimpleFlexibleQuestionPopupComponent>(
                    "ContextualViews/PopupWindows/OutlinedSimpleFlexibleQuestionPopup",
                    result => { confirmPop = result; });
            if (confirmPop == null) yield break;

            var choices = new List<SimpleFlexibleQuestionButtonModel>
            {
                new SimpleFlexibleQuestionButtonModel
                {
                    // Accepting stores the flag, saves the settings without reloading the scene,
                    // and then opens the soundtrack window for the same button.
                    OnSelected = () =>
                    {
                        ValvatroBusiness.Instance.Settings.SoundtrackTos = true;
                        SaveSettings(false);
                        StartCoroutine(ShowSoundtrackHelperWindowCoroutine(source));
                    },
                    AnswerValue = "Button.Accept"
                },
                new SimpleFlexibleQuestionButtonModel
                {
                    DefaultSelected = true, AnswerValue = "Button.Decline"
                }
            };

            confirmPop.Init(choices.ToArray(), "SoundtrackTos.Title", "SoundtrackTos.Disclaimer", confirmPop.DestroyThis);
        }

        /// <summary>
        /// Opens the soundtrack view and passes it the button it was opened for.
        /// </summary>
        private IEnumerator ShowSoundtrackHelperWindowCoroutine(Button source)
        {
            SoundtrackComponent soundtrackWindow = null;
            yield return
                Prefabs.Instance.InstanciatePopupComponentWithGrid<SoundtrackComponent>(
                    "ContextualViews/PopupWindows/SoundtrackView",
                    result => { soundtrackWindow = result; });
            if (soundtrackWindow == null) yield break;
            soundtrackWindow.AddButtonSource(source);
        }

        public void DeletePersonalSoundtrack(Button source)
        {
            StartCoroutine(DeletePersonalSoundtrackCoroutine(source));
        }

        /// <summary>
        /// Deletes on the server first. The local copy is removed only after the server replies OK,
        /// so a failed request leaves both copies in place.
        /// </summary>
        private IEnumerator DeletePersonalSoundtrackCoroutine(Button source)
        {
            DeletePersonalSoundtrackResult result = null;
            yield return ValvatroClient.DeletePersonalSoundtrack(source.Id, source.PersonalSoundtrackId,
                res => result = res);

            if (result != null && result.ErrorCode == ErrorCode.OK)
            {
                // The local file is named by PersonalSoundtrackId inside
                // BusinessPath.SoundtrackPath. File.Delete does not throw when that file is
                // already absent.
                File.Delete(Path.Combine(BusinessPath.SoundtrackPath, source.PersonalSoundtrackId));

                NotificatorComponent.Instance.Show("Soundtrack.DeleteDone", NotificationType.Information);
                // The server's button refreshes are applied before the soundtrack is relaunched,
                // so FindIdAndLaunchSoundtrack sees the updated buttons.
                yield return ApplyButtonRefresh(result.ButtonsToRefresh);
                SoundtrackHelper.FindIdAndLaunchSoundtrack();
            }
            else
            {
                NotificatorComponent.Instance.Show("Soundtrack.FailedToDelete", NotificationType.Error);
            }
        }

        #endregion

        /// <summary>
        /// Called when a menu sort method changes (triggered by input selection
        /// Will refresh last BaseMenuComponent
        /// </summary>
        public void OnSortMethodChanged(string sortMethod)
        {
            // Only the most recent menu is affected. A null or empty sort method, or no menu at
            // all, returns before anything is saved.
            var lastMenu = MenuManagerComponent.Instance.LastMenuComponent;
            if (string.IsNullOrEmpty(sortMethod) || lastMenu == null) return;
            // The menu is refreshed only when the method actually changes. Choosing the current
            // method again skips the refresh.
            if (lastMenu.SortMethod != sortMethod)
            {
                lastMenu.SortMethod = sortMethod;
                StartCoroutine(lastMenu.AskToRefreshMenuCoroutine());
            }

            // The configuration is saved on both paths, including when the method did not change.
            ValvatroBusiness.Instance.SaveConfiguration();
        }

        /// <summary>
        /// Called when a menu filter changes
        /// Will refresh last BaseMenuComponent
        /// </summary>
        /// <param name="filter">Type of filter changed (new, seen, not seen, etc..)</param>
        /// <param name="value">Has this filter been enabled or disabled ?</param>
        /// <param name="forceServerRequest">Should we forceServerRequest?</param>
        public void OnFilterChanged(string filter, bool value, bool forceServerRequest = false)
        {
            // Filters are applied to the last menu only. A null or empty filter name, or no menu,
            // does nothing.
            var lastMenu = MenuManagerComponent.Instance.LastMenuComponent;
            if (string.IsNullOrEmpty(filter) || lastMenu == null) return;
            if (value)
            {
                lastMenu.EnableFilter(filter);
            }
            else
            {
                lastMenu.DisableFilter(filter);
            }

            // With forceServerRequest the menu is fetched again from the server. Otherwise it is
            // rebuilt from the data it already holds.
            if(forceServerRequest)
            {
                StartCoroutine(MenuManagerComponent.Instance.LastMenuComponent.AskMenuFromServerCoroutine());
            }
            else
            {
                StartCoroutine(MenuManagerComponent.Instance.LastMenuComponent.AskToRefreshMenuCoroutine());
            }
        }

        /// <summary>
        /// Starts loading the search menu and returns true at once, before the load completes.
        /// </summary>
        public bool SearchCoroutine(string value = "")
        {
            StartCoroutine(MenuManagerComponent.Instance.LoadSearchMenu());
            
            return true;
        }

        public void ShowValvatroNasStats()
        {
            StartCoroutine(ShowValvatroNasStatsCoroutine());
        }

        /// <summary>
        /// Same busy-flag pattern as the settings view, for the NAS stats view.
        /// </summary>
        private IEnumerator ShowValvatroNasStatsCoroutine()
        {
            if (_isLoadingView) { yield break; }
            _isLoadingView = true;
            NasStatsComponent statsNasComponent = null;
            yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<NasStatsComponent>("ContextualViews/NasStats/NasStatsView", view => { statsNasComponent = view; });
            _isLoadingView = false;
        }

        public void PutEverythingInCache()
        {
            StartCoroutine(PutEverythingInCacheCoroutine());
        }

        /// <summary>
        /// The offline-mode view comes first. If it reports that it was canceled, the flow stops;
        /// otherwise a yes/no confirmation follows.
        /// </summary>
        public IEnumerator PutEverythingInCacheCoroutine()
        {
            OfflineModeComponent offlineMode = null;
            yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<OfflineModeComponent>("ContextualViews/OfflineMode/OfflineModeView", result => { offlineMode = result; });
            bool canceled = false;
            // WaitUntilDisposed reports through its callback whether the user canceled the offline
            // view.
            yield return offlineMode.WaitUntilDisposed(k => { canceled = k; });
            if (canceled) yield break;

            #region Confirmation

            SimpleConfirmPopup confirmPop = null;
            yield return
                Prefabs.Instance.InstanciatePopupComponentWithGrid<SimpleConfirmPopup>(
                    "ContextualViews/PopupWindows/OutlinedSimpleConfirmBox",
                    result => { confirmPop = result; });
            if (confirmPop == null) yield break;
            confirmPop.Init("OfflineMode.SwitchToOffline",
                "OfflineMode.SwitchToOfflineDisclaimer");
            // Only Yes does anything: GoToOffline marks the configuration offline and
            // reinstantiates the controller.
            confirmPop.OnYes = () => { GoToOffline(); };

            #endregion
        }

        /// <summary>
        /// Reads the remote model from the firmware bridge once, then loops forever, simulating
        /// user activity and waiting 30 seconds each time. The loop only ends when the coroutine is
        /// stopped or this component's object goes away.
        /// </summary>
        public IEnumerator SimulateActivityEvery30Sec()
        {
            ValvatroPluginFirmwareBridge bridgeFirmware = new ValvatroPluginFirmwareBridge();
            ValvatroRemoteControlClient.VirtualRemoteModel = bridgeFirmware.GetRemoteModel();

            while (true)
            {
                yield return RootController.Instance.SimulateUserActivityOnPlayer();
                yield return new WaitForSeconds(30);
            }
        }

        #region Search

        /// <summary>
        /// Creates the FIFO sprite buffer if none exists yet. It is never replaced once it has been
        /// made.
        /// </summary>
        public void BakeCleverSpriteBuffer()
        {
            if (_spriteBuffer == null)
            {
                _spriteBuffer = new CleverSpriteBufferHelper(SpriteBufferRemoveStrategy.FIFO);
            }
        }

        /// <summary>
        /// Estimates how many buttons to preload for a menu from its theme. It returns 0 when the
        /// theme has no entry for the menu or the menu has no scroll settings, and SingleOrDefault
        /// throws if two theme entries share the same menu code.
        /// </summary>
        private int ComputeButtonNumberToPreload(MenuCode menuCode)
        {
            var currentMenu = ValvatroBusiness.Instance.ThemeSettings.MenuSettings.SingleOrDefault(k => k.MenuCode == menuCode);
            if (currentMenu == null)
            {
                Debug.LogError(string.Format("Unable to get theme for {0} menu", menuCode));
                return 0;
            }

            if (currentMenu.ScrollMenuSettings != null)
            {
                // Integer arithmetic. Example: margins of 100 and 100, a button width of 200 and a
                // spacing of 20 give (1920-100-100-200)/220+1 = 1520/220+1 = 6+1 = 7 buttons per
                // row.
                var buttonPerRow = (1920 - currentMenu.LeftMarginInPixel - currentMenu.RightMarginInPixel - currentMenu.ButtonSizeInPixel.x) / (currentMenu.ButtonSizeInPixel.x + currentMenu.ButtonSpacingInPixel.x) + 1;
                // With a button height of 300, 1080/300 gives 3 rows. The return adds one more
                // row, so the example loads 7*(3+1) = 28 buttons.
                var verticalPresetButtonToLoad = 1080 / currentMenu.ButtonSizeInPixel.y;
                return buttonPerRow * (verticalPresetButtonToLoad + 1);
            }
            else
            {
                return 0;
            }
        }

        #endregion

        /// <summary>
        /// Instantiates the virtual remote only once. Once VirtualRemote is set, either from the
        /// inspector or by an earlier call, later calls return immediately.
        /// </summary>
        public IEnumerator InstanciateVirtualRemote()
        {
            if (VirtualRemote != null) { yield break; }
            yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<VirtualRemoteComponent>("ContextualViews/VirtualRemote/VirtualRemote", result => { VirtualRemote = result; });
        }

        /// <summary>
        /// On a scene reload the sprite buffer is emptied before the save starts, so this path
        /// expects the buffer to exist already.
        /// </summary>
        public void SaveSettings(bool reloadScene)
        {
            if (reloadScene)
            {
                _spriteBuffer.Clean();
            }
            StartCoroutine(SaveSettingsCoroutine(reloadScene));
        }

        /// <summary>
        /// The controller is reinstantiated only when the save succeeds and a reload was asked for.
        /// The soundtrack volume is reapplied in every case, including a failed save.
        /// </summary>
        private IEnumerator SaveSettingsCoroutine(bool reloadScene)
        {
            SettingsResult result = null;
            yield return ValvatroClient.SaveSettings(k => { result = k; });
            if (result != null && result.ErrorCode == ErrorCode.OK)
            {
                if (reloadScene)
                {
                    using (new LoadingItem())
                    {
                        RootController.Instance.ReinstanciateValvatroController();
                    }
                }
            }
            StartCoroutine(SoundtrackHelper.SetVolumeSoundtrack());
        }

        /// <summary>
        /// Synchronous: the busy flag is set and cleared around a single ShowTaskList(null) call.
        /// Its only effect is to refuse the call while a view coroutine is loading.
        /// </summary>
        public void NotificatorShow()
        {
            if (_isLoadingView) { return; }

            _isLoadingView = true;
            ShowTaskList(null);
            _isLoadingView = false;

        }

        public void ScasErrorLoaderShow()
        {
            StartCoroutine(ScasErrorLoaderShowCoroutine());
        }

        /// <summary>
        /// The try/finally clears the busy flag on every exit, including the early yield breaks.
        /// </summary>
        private IEnumerator ScasErrorLoaderShowCoroutine()
        {
            if (_isLoadingView) { yield break; }
            _isLoadingView = true;

            try
            {
                TaskListResult taskListResult = null;
                yield return ValvatroClient.GetTaskList(result => { taskListResult = result; });
                // The popup is refused when the task list cannot be read, when the reply is not
                // OK, or when a task with id "Rescrap" or "SCAS" is already listed.
                if (taskListResult == null || ErrorCode.OK.Equals(taskListResult.ErrorCode) == false ||
                    taskListResult.TaskArrays.Any(info => info.Id == "Rescrap" || info.Id == "SCAS"))
                {
                    NotificatorComponent.Instance.Show("Messages.AnotherIdentificationRunning",
                        NotificationType.Information);
                    yield break;
                }
                ScasErrorPopupComponent scasErrorElementComponent = null;
                yield return
                    Prefabs.Instance.InstanciatePopupComponentWithGrid<ScasErrorPopupComponent>(
                        "ContextualViews/ScasError/OutlinedScasErrorPopup",
                        result => { scasErrorElementComponent = result; });
                if (scasErrorElementComponent == null) yield break;
            }
            finally
            {
                _isLoadingView = false;
            }
        }

        /// <summary>
        /// Polls the server state. It skips the poll while RootController is sleeping, while a poll
        /// is already running, or when the configuration is offline.
        /// </summary>
        private IEnumerator GetApplicationStateCoroutine()
        {
            // This check runs before the in-progress flag is set, so a sleeping app leaves the
            // flag untouched.
            if (RootController.Instance.IsSleeping)
            {
                yield break;
            }

            // Do not check app state if we are already checking it (polls run on the main thread,
            // where a monitor would let a second one in)
            if (_isGettingApplicationState) { yield break; }
            _isGettingApplicationState = true;

            try
            {
                // This return is inside the try, so the finally still clears the in-progress flag.
                if (ValvatroBusiness.Instance.Configuration.IsOffline) { yield break; }

                StateResult stateResult = null;
                yield return ValvatroClient.GetState(result => { stateResult = result; });
                // A missing or non-OK reply leaves _currentState as it was.
                if (stateResult == null || stateResult.ErrorCode != ErrorCode.OK) { yield break; }

                // Stored before the notifications are handled, so CurrentState returns the new
                // counts as soon as this point is reached.
                _currentState = stateResult;

                if (stateResult.Notifications != null)
                {
                    foreach (var notification in stateResult.Notifications)
                    {
                        if (OnNotificationReceived != null)
                        {
                            OnNotificationReceived(notification);
                        }
                        NotificatorComponent.Instance.ShowNotificationFromServer(notification);
                    }
                }

                // LastUserLicenceCheckUTC is passed to the one-argument DateTime constructor, so
                // it is read as ticks. A licence check runs when more than one minute has passed
                // since then.
                if ((DateTime.UtcNow - new DateTime(stateResult.LastUserLicenceCheckUTC)).TotalMinutes > 1)
                {
                    var userLicenceHelper = new UserLicenceHelper();
                    yield return userLicenceHelper.CheckUserLicenceStatus();
                }

                // When the server's trial flag differs from the local one, the local value is sent
                // to the server. The reply is not checked.
                if (stateResult.IsCurrentUserInTrialMode != ValvatroBusiness.Instance.IsCurrentUserInTrialMode)
                {
                    ErrorCodeResult setTrialModeResult = null;
                    yield return ValvatroClient.SetTrialMode(ValvatroBusiness.Instance.IsCurrentUserInTrialMode,
                        k => { setTrialModeResult = k; });
                }
                // The scas error count is refreshed only when the server's last update is newer
                // than the date stored for this collection.
                var collectionDate = ValvatroBusiness.Instance.Configuration.GetCollectionDate(ValvatroBusiness.Instance.Collection);
                if (stateResult.LastMediasScasErrorUpdate > collectionDate.DateLastUpdateMediaScasErrorCount)
                {
                    yield return MediaScasErrorManagerComponent.UpdateMediaScasErrorCount(success =>
                    {
                        if (success)
                        {
                            // The stored date moves forward only when the update succeeds, so a
                            // failed update is retried on the next poll.
                            collectionDate.DateLastUpdateMediaScasErrorCount = stateResult.LastMediasScasErrorUpdate;
                            ValvatroBusiness.Instance.SaveConfiguration();
                        }
                    });
                }
            }
            finally
            {
                _isGettingApplicationState = false;
            }
        }

        /// <summary>
        /// The callback is null because nothing needs to be done with the About view once it has
        /// loaded.
        /// </summary>
        public void ShowAbout()
        {
            StartCoroutine(Prefabs.Instance.InstanciatePopupComponentWithGrid<AboutComponent>("ContextualViews/About/AboutValvatro", null));
        }

        public void ShowCollectionStat()
        {
            StartCoroutine(Prefabs.Instance.InstanciatePopupComponentWithGrid<CollectionStatsComponent>("ContextualViews/PopupWindows/OutlinedCollectionStats", null));
        }

        public void ShowCacheManager()
        {
            StartCoroutine(Prefabs.Instance.InstanciatePopupComponentWithGrid<CacheManagerComponent>(
                    "ContextualViews/Settings/OutlinedCacheManagerPopup", null));
        }

        public void ShowButtonAppearanceManager()
        {
            StartCoroutine(Prefabs.Instance.InstanciatePopupComponentWithGrid<ButtonAppearanceManagerComponent>(
                   "ContextualViews/VideoButtonAppearance/ButtonAppearanceManagerView", null));
        }

        /// <summary>
        /// Asks to scan medias if needed
        /// Will do nothing if a scan is already started
        /// </summary>
        public void StartScanWithDelay(int seconds, bool isSilent)
        {
            StartCoroutine(DelayScanAtStart(seconds, isSilent));
        }

        /// <summary>
        /// Waits the given number of seconds before calling Scan. The scan checks the running-scan
        /// flag itself, so a delayed scan that finds a scan already running only shows a notice.
        /// </summary>
        private IEnumerator DelayScanAtStart(int seconds, bool isSilent)
        {
            yield return new WaitForSeconds(seconds);
            Scan(isSilent);
        }

        /// <summary>
        /// Asks to scan medias if needed
        /// Will do nothing if a scan is already started
        /// </summary>
        public void Scan(bool isSilentScan, bool isWantingToScanMediaScasError = false)
        {
            // Fire-and-forget. The coroutine decides whether a scan can start and whether to show
            // the task list.
            StartCoroutine(ScanCoroutine(isSilentScan, isWantingToScanMediaScasError));
        }

        private void ShowFeatureAvailableOnValvatroNasOnly()
        {
            StartCoroutine(ShowFeatureAvailableOnValvatroNasOnlyCoroutine());
        }

        /// <summary>
        /// Information popup with two choices. Tell-me-more opens a web page, and Close is the
        /// default.
        /// </summary>
        private IEnumerator ShowFeatureAvailableOnValvatroNasOnlyCoroutine()
        {
            SimpleFlexibleQuestionPopupComponent confirmPop = null;
            yield return
                Prefabs.Instance.InstanciatePopupComponentWithGrid<SimpleFlexibleQuestionPopupComponent>(
                    "ContextualViews/PopupWindows/OutlinedSimpleFlexibleQuestionPopup",
                    result => { confirmPop = result; });
            if (confirmPop == null) yield break;

            var choices = new SimpleFlexibleQuestionButtonModel[]
            {
                new SimpleFlexibleQuestionButtonModel
                {
                    OnSelected = () =>
                    {
                            // The fr-FR language setting selects the localized page. Every other
                            // language gets the default page.
                            if(ValvatroBusiness.Instance.Settings.Language == "fr-FR")
                            {
                                Application.OpenURL("http://media-player.example/FR/nas_rip.html");
                            } else {
                                Application.OpenURL("http://media-player.example/nas_rip.html");
                            }
                    },
                    AnswerValue = "Button.TellMeMore"
                },
                new SimpleFlexibleQuestionButtonModel
                {
                    DefaultSelected = true, AnswerValue = "Button.Close"
                }
            };

            confirmPop.Init(choices, "ValvatroNAS.FeatureValvatroNASOnly", "ValvatroNAS.FeatureValvatroNASOnlyDisclaimer", confirmPop.DestroyThis);
        }

        /// <summary>
        /// Starts one state poll. The coroutine's own guards decide whether it actually runs.
        /// </summary>
        private void GetApplicationState()
        {
            StartCoroutine(GetApplicationStateCoroutine());
        }

        /// <summary>
        /// Asks the server to scan streaming sources. The task list is shown only when the reply is
        /// OK, and a null or failed reply is silent.
        /// </summary>
        private IEnumerator ServerScanCoroutine()
        {
            ErrorCodeResult result = null;
            yield return ValvatroClient.ScanStreaming(code => { result = code; });
            if (result != null)
            {
                if (result.ErrorCode.Equals(ErrorCode.OK))
                {
                    NotificatorShow();
                }
            }
        }

        /// <param name="isSilentScan">Do we need to notify user when scan starts</param>
        private IEnumerator ScanCoroutine(bool isSilentScan, bool isWantingToScanMediaScasError = false)
        {
            // The lock surrounds the check-and-set of InternalScan, so an overlapping call sees
            // the flag and shows the "another identification running" notice instead of starting a
            // second scan.
            lock (_lockScan)
            {
                if (ValvatroBusiness.Instance.InternalScan)
                {
                    NotificatorComponent.Instance.Show("Messages.AnotherIdentificationRunning",
                        NotificationType.Information);
                    yield break;
                }

                // Set before the InternalScanTask is created, so calls made from this point on are
                // refused, including ShowFoldersManager.
                ValvatroBusiness.Instance.InternalScan = true;

                // Silent scans, such as the one started at launch, do not open the task list.
                if (!isSilentScan)
                {
                    NotificatorShow();
                }
            }

            // The task is added as a component on this GameObject and configured before Run,
            // because Run is yielded on straight away.
            var scas = gameObject.AddComponent<InternalScanTask>();
            scas.IsSilentScan = isSilentScan;
            scas.IsWantingToScanMediaScasError = isWantingToScanMediaScasError;
            yield return scas.Run();
        }

        /// <summary>
        /// Changes the eviction strategy of the existing buffer without clearing it.
        /// </summary>
        public void SetSpriteBufferStrategy(SpriteBufferRemoveStrategy remStrategy)
        {
            _spriteBuffer.SetRemoveStrategy(remStrategy);
        }

        /// <summary>
        /// Returns null for a null hash. Hashes under "component/Themes/" come from the theme
        /// manager and never touch the buffer. Anything else is looked up in the buffer for the
        /// given size, under the lock.
        /// </summary>
        public Sprite GetSpriteFromBuffer(string hash, int width, int height)
        {
            if(hash == null)
            {
                return null;
            }

            if (hash.StartsWith("component/Themes/"))
            {
                return ValvatroVideoThemeManager.GetThemedSprite(hash);
            }
            lock (_lockBuffer)
            {
                return _spriteBuffer.GetSprite(hash, width, height);
            }
        }

        /// <summary>
        /// Ignores a null hash or a null sprite, so a failed download passed in by
        /// PreloadBackgroundCoroutine is not cached.
        /// </summary>
        public void AddSpriteToBuffer(string hash, Sprite s, int containerWidth, int containerHeight)
        {
            if(hash == null || s == null)
            {
                return;
            }

            lock (_lockBuffer)
            {
                _spriteBuffer.AddSprite(hash, s, containerWidth, containerHeight);
            }
        }

        /// <summary>
        /// Reports whether the sprite buffer is full.
        /// </summary>
        public bool IsSpriteBufferFull()
        {
            return _spriteBuffer.IsFull();
        }

        public void PreloadBackgroundData(string background)
        {
            StartCoroutine(PreloadBackgroundCoroutine(background));
        }

        /// <summary>
        /// Loads a synopsis background at the size set in the theme. When the theme has no movie
        /// synopsis settings, nothing happens.
        /// </summary>
        public IEnumerator PreloadBackgroundCoroutine(string background)
        {
            var synoSettings = ValvatroBusiness.Instance.ThemeSettings.MovieSynopsisSettings;
            if (synoSettings == null) yield break;

            // A buffer hit ends the coroutine without a download.
            Sprite s = GetSpriteFromBuffer(background,
                                    synoSettings.BackgroundWidth, synoSettings.BackgroundHeight);
            if (s == null)
            {
                yield return
                    ValvatroBusiness.Instance.GetSprite(background,
                        PictureTypeEnum.Background,
                        synoSettings.BackgroundWidth, synoSettings.BackgroundHeight,
                        result => { s = result; }, false);

                // The downloaded sprite is cached at the theme size. If the download gave null,
                // AddSpriteToBuffer ignores it.
                AddSpriteToBuffer(background, s,
                    synoSettings.BackgroundWidth,
                    synoSettings.BackgroundHeight);
            }
        }

        #region Edit Button

        /// <summary>
        /// Gathers everything the edit view needs before creating it: the media, and for movies the
        /// associated and available demo trailers. The busy flag is cleared on each return.
        /// </summary>
        private IEnumerator EditSelectedCoroutine(Button selected)
        {
            if (_isLoadingView) { yield break; }

            _isLoadingView = true;

            Media tempMedia = null;
            DemoTrailerAssociation[] demoTrailerAssociated = null;

            yield return ValvatroClient.GetMedia(selected.Id, result =>
            {
                tempMedia = result?.MediaInfo;
            });

            // A missing media item, or a null reply, ends the flow before any view is created.
            if (tempMedia == null) { _isLoadingView = false; yield break; }

            GetAllDemoTrailersResult demoTrailersResult = null;
            // Demo trailers are fetched only for movies. Other media types open the editor with
            // the media alone.
            if (tempMedia.Type == MediaType.Movie)
            {
                yield return ValvatroClient.GetDemoTrailersAssociatedToMedia(tempMedia.Id,
                    result =>
                    {
                        demoTrailerAssociated = result.DemoTrailerAssociations;
                    });

                yield return ValvatroClient.GetAllDemoTrailers(result =>
                {
                    demoTrailersResult = result;
                });
            }

            EditMediaComponent editMediaComponent = null;
            yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<EditMediaComponent>("ContextualViews/EditMedia/EditMediaView", result => { editMediaComponent = result; });
            if (editMediaComponent == null) { _isLoadingView = false; yield break; }
            editMediaComponent.SetMedia(tempMedia);
            if (tempMedia.Type == MediaType.Movie)
            {
                // The null-conditional passes null trailers when the full trailer list request
                // returned no result.
                editMediaComponent.SetDemoTrailersAllAndAssociated(demoTrailersResult?.DemoTrailers, demoTrailerAssociated);
            }

            _isLoadingView = false;
        }

        public void EditSelected(Button selected)
        {
            StartCoroutine(EditSelectedCoroutine(selected));
        }

        #endregion

        #region Force MediaInfo

        /// <summary>
        /// Re-runs the technical analysis locally and sends it to the server. The LoadingItem stays
        /// in place for the whole flow, and is disposed on every yield break as well.
        /// </summary>
        public IEnumerator ForceMediaInfoCoroutine(Button selected)
        {
            using (new LoadingItem())
            {
                // Only MediaScas, Movie and TvShowEpisode buttons have a file to analyse. Any
                // other type returns at once.
                if (selected.Type != ButtonType.MediaScas && selected.Type != ButtonType.Movie &&
                    selected.Type != ButtonType.TvShowEpisode)
                {
                    yield break;
                }

                #region Get Media path

                Media media = null;

                yield return ValvatroClient.GetMedia(selected.Id, k =>
                {
                    media = (k != null) ? k.MediaInfo : null;
                });

                if (media == null)
                {
                    yield break;
                }

                #endregion

                #region Get Analyse technicals

                TechnicalInfo technicalInfo = null;

                // The media path is mounted if needed and analysed. An empty Guid is passed as the
                // last argument.
                yield return
                    MediaInfoWorkerComponent.Instance.MountAndAnalyse(media.Path, true,
                        k => { technicalInfo = k != null ? k.TechnicalInfo : null; }, default(Guid));

                // When analysis gives nothing, the user gets a warning and the server is not
                // contacted.
                if (technicalInfo == null)
                {
                    NotificatorComponent.Instance.Show("Notifications.TechnicalInfoNotFound",
                        NotificationType.Warning);
                    yield break;
                }

                

                #endregion

                #region Update technical info Server

                OverrideTechnicalInformationResult result = null;
                yield return ValvatroClient.OverrideTechnicalInformationWithMediaInfo(selected.Id, technicalInfo,
                            k => { result = k; });
                #endregion


                #region Update Synopsis ui
                BaseMenuComponent menuComponent = MenuManagerComponent.Instance.LastMenuComponent;
                // When the user is on a synopsis or a season details menu, its displayed media
                // gets the new technical info and is redrawn. Other menus are left alone.
                if (menuComponent is SynopsisComponent || menuComponent is SeasonDetailsMenu)
                {
                    GlobalSynopsisComponent currentSynopComponent = menuComponent.GetComponent<Assets.Scripts.Components.Menu.GlobalSynopsisComponent>();
                    if (currentSynopComponent == null || currentSynopComponent.Media == null)
                        yield break;

                    currentSynopComponent.Media.TechnicalInfo = technicalInfo;
                    currentSynopComponent.Refresh();
                }
                #endregion
                

            }
        }

        #endregion

        #region Rescrap Button

        /// <summary>
        /// Opens the rescrap view for a video button. The running-task check comes before the busy
        /// flag is set, so a refusal never leaves the flag set.
        /// </summary>
        public IEnumerator ReScrapSelectedCoroutine(Button selected)
        {
            if (_isLoadingView) { yield break; }

            TaskListResult taskListResult = null;
            yield return ValvatroClient.GetTaskList(result => { taskListResult = result; });
            // Same refusal rule as ScasErrorLoaderShowCoroutine: an unreadable or failed task
            // list, or an existing "Rescrap" or "SCAS" task.
            if (taskListResult == null || ErrorCode.OK.Equals(taskListResult.ErrorCode) == false ||
                taskListResult.TaskArrays.Any(info => info.Id == "Rescrap" || info.Id == "SCAS"))
            {
                NotificatorComponent.Instance.Show("Messages.AnotherIdentificationRunning".TranslateText(),
                    NotificationType.Information);
                yield break;
            }
            // From here on, each exit clears the flag before leaving.
            _isLoadingView = true;
            var getPath = new PathHashMediaResult();

            yield return ValvatroClient.GetPathMedia(selected.Id, selected.Type, result =>
            {
                getPath = result;
            });
            if (getPath?.MediaPathHash == null) { _isLoadingView = false; yield break; }

            ItemType type;
            var title = selected.Text;

            // Maps the button type to the item type used for scraping. An episode is scraped as a
            // TvShow item, and any type without a mapping ends the flow.
            switch (selected.Type)
            {
                case ButtonType.TvShowEpisode:
                    type = ItemType.TvShow;
                    break;

                case ButtonType.Series:
                    type = ItemType.Series;
                    break;

                case ButtonType.Movie:
                    type = ItemType.Movie;
                    break;
                case ButtonType.MediaScas:
                    type = ItemType.MediaScas;
                    break;
                default:
                    _isLoadingView = false;
                    yield break;
            }

            var media = new MediaScas();
            var isNas = false;
            var shouldMoveFile = false;

            // Only movie and episode files are checked for NAS storage. Only a file on the NAS can
            // be moved, so only there is the user asked for the real type.
            if (type == ItemType.Movie || type == ItemType.TvShow)
            {
                yield return NasHelper.CheckValvatroNASPath(getPath.MediaPathHash.Path, k => isNas = k);

                if (isNas)
                {
                    var sourceType = type;
                    // If the type popup cannot be created, or is closed with no choice, type keeps
                    // its original value.
                    yield return ShowWhatTypeIsThisVideoCoroutine(k => { if (k != ItemType.Empty) type = k; });
        
                    // The file is moved before rescraping when the user changed the type, or when
                    // the settings ask to rename NAS files on scan. Example: an episode
                    // reclassified as a Movie sets the flag even with renaming turned off.
                    if (sourceType != type || ValvatroBusiness.Instance.Settings.RenameFileOnNasWhenScan)
                    {
                        shouldMoveFile = true;
                    }
                }
            }

            RescrapViewComponent view = null;
            yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<RescrapViewComponent>("ContextualViews/Rescrap/OutlinedRescrapView", result => { view = result; });
            if (view == null)
            {
                _isLoadingView = false;
                yield break;

            }

            // The MediaScas was created a few lines above with no path, so this always takes the
            // path from the server reply.
            if (media.Path == null)
            {
                media.Path = getPath.MediaPathHash.Path;
            }
            media.Type = type;
            media.Title = title;
            media.Id = selected.Id;
            media.Hash = getPath.MediaPathHash.Hash;
            view.Media = media;
            view.NeedTechnicalInformation = false;
            // The view receives all its inputs, including the move flag, after it has been
            // instantiated. It reads them once it is running.
            view.MoveFileBeforeRescrap = shouldMoveFile;
            view.Episode = selected.Episode;
            _isLoadingView = false;
        }

        /// <summary>
        /// Asks whether a video is a movie or a TV show. onResult receives ItemType.Empty when the
        /// popup is closed without a choice. When the popup fails to load, onResult is never
        /// called, so callers keep their current value.
        /// </summary>
        public IEnumerator ShowWhatTypeIsThisVideoCoroutine(Action<ItemType> onResult)
        {
            var newType = ItemType.Empty;
            SimpleFlexibleQuestionPopupComponent popupTypeVideo = null;
            yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<SimpleFlexibleQuestionPopupComponent>(
                "ContextualViews/PopupWindows/OutlinedSimpleFlexibleQuestionPopup", result => popupTypeVideo = result);

            if (popupTypeVideo == null) { yield break;  }

            var choices = new List<SimpleFlexibleQuestionButtonModel>
            {
                new SimpleFlexibleQuestionButtonModel
                {
                    DefaultSelected = true,
                    OnSelected = () => { newType = ItemType.Movie; },
                    AnswerValue = "ItemType.Movie".TranslateText()
                },
                new SimpleFlexibleQuestionButtonModel
                {
                    OnSelected = () => { newType = ItemType.TvShow; },
                    AnswerValue = "ItemType.TvShow".TranslateText()
                }
            };

            // No close action is given here, and the coroutine relies on WaitForClose to know when
            // the user is done.
            popupTypeVideo.Init(choices.ToArray(), "Rescrap.ChooseTypeTitle", "Rescrap.ChooseTypeDisclaimer", null);

            yield return popupTypeVideo.WaitForClose();

            // Exceptions thrown by the caller's callback are logged and shown as an error
            // notification instead of ending the coroutine with an exception.
            try
            {
                if(onResult != null)
                {
                    onResult(newType);
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
                NotificatorComponent.Instance.Show(e.Message, NotificationType.Error);
            }
        }

        /// <summary>
        /// Clears a button's identification on the server instead of opening the rescrap view. It
        /// uses the same running-task refusal and the same type mapping as
        /// ReScrapSelectedCoroutine.
        /// </summary>
        public IEnumerator ReScrapToEmptySelectedCoroutine(Button selected)
        {
            if (_isLoadingView) { yield break; }

            TaskListResult taskListResult = null;
            yield return ValvatroClient.GetTaskList(result => { taskListResult = result; });
            if (taskListResult == null || ErrorCode.OK.Equals(taskListResult.ErrorCode) == false ||
                taskListResult.TaskArrays.Any(info => info.Id == "Rescrap" || info.Id == "SCAS"))
            {
                NotificatorComponent.Instance.Show("Messages.AnotherIdentificationRunning".TranslateText(),
                    NotificationType.Information);
                yield break;
            }

            // The loading item covers the whole request. Every early exit also clears the busy
            // flag by hand.
            using(var loading = new LoadingItem())
            {
                _isLoadingView = true;
                var getPath = new PathHashMediaResult();

                yield return ValvatroClient.GetPathMedia(selected.Id, selected.Type, result =>
                {
                    getPath = result;
                });
                if (getPath?.MediaPathHash == null) { _isLoadingView = false; yield break; }

                var title = selected.Text;
                ItemType type;

                switch (selected.Type)
                {
                    case ButtonType.TvShowEpisode:
                        type = ItemType.TvShow;
                        break;

                    case ButtonType.Series:
                        type = ItemType.Series;
                        break;

                    case ButtonType.Movie:
                        type = ItemType.Movie;
                        break;
                    case ButtonType.MediaScas:
                        type = ItemType.MediaScas;
                        break;
                    default:
                        _isLoadingView = false;
                        yield break;
                }

                RescrapToEmptyResult onResult = null;
                // Sends the path, hash and mapped type.
                yield return
                    ValvatroClient.RescrapToEmptyItem(getPath.MediaPathHash.Path, getPath.MediaPathHash.Hash, type, 0,
                        result => { onResult = result; });

                if (onResult == null || onResult.ErrorCode != ErrorCode.OK)
                {
                    NotificatorComponent.Instance.Show("Messages.ScrapRequestError",
                        NotificationType.Information);
                    _isLoadingView = false;
                    yield break;
                }

                // The single refresh entry from the reply goes through the shared
                // ApplyButtonRefresh path, which redraws the affected menus.
                yield return ApplyButtonRefresh(onResult.ButtonToRefresh);
                _isLoadingView = false;
            }
        }

        public void ReScrapSelected(Button selected)
        {
            StartCoroutine(ReScrapSelectedCoroutine(selected));
        }

        public void ForceMediaInfo(Button selected)
        {
            StartCoroutine(ForceMediaInfoCoroutine(selected));
        }

        public void ReScrapToEmptySelected(Button selected)
        {
            StartCoroutine(ReScrapToEmptySelectedCoroutine(selected));
        }

        #endregion

        #region SetPicture Button

        /// <summary>
        /// Opens the picture selector for a button. The try/finally clears the busy flag even when
        /// the popup fails to load.
        /// </summary>
        public IEnumerator SetPictureSelectedCoroutine(Button button)
        {
            if (_isLoadingView)
            {
                yield break;
            }
            
            // The flag is set inside the try, so the finally runs for every path that set it.
            try
            {
                _isLoadingView = true;

                SetPictureComponent setPictureComponent = null;
                yield return
                Prefabs.Instance.InstanciatePopupComponentWithGrid<SetPictureComponent>(
                    "ContextualViews/NeoSetPictures/OutlinedSetPicture",
                    result => { setPictureComponent = result; });

                if (setPictureComponent == null) yield break;

                setPictureComponent.SelectedButton = button;
            }
            finally
            {
                _isLoadingView = false;
            }
        }

        public void SetPictureSelected(Button button)
        {
            StartCoroutine(SetPictureSelectedCoroutine(button));
        }

        public void SetPictureFromSagaSelected(Button button)
        {
            StartCoroutine(SetPictureFromSagaSelectedCoroutine(button));
        }

        /// <summary>
        /// Asks the server to give the current group its saga, then opens the picture selector for
        /// that group. A loading overlay is shown during the server call.
        /// </summary>
        public IEnumerator SetPictureFromSagaSelectedCoroutine(Button button)
        {
            if (_isLoadingView) { yield break; }
            _isLoadingView = true;

            ErrorCodeResult errorCodeResult = null;
            LoadingOverlayComponent overlay = null;
            yield return
                 Prefabs.Instance.InstanciatePopupComponentWithGrid<LoadingOverlayComponent>("ContextualViews/PopupWindows/LoadingOverlay",
                     result => overlay = result);

            if (overlay == null) { _isLoadingView = false; yield break; }

            // The overlay is also stored in the shared _overlay field, and it is destroyed through
            // that field once the server answers.
            _overlay = overlay;
      
            yield return ValvatroClient.SetGroupSaga(MenuManagerComponent.Instance.LastMenuComponent.MenuModel.Id, button.Id,
                result => { errorCodeResult = result; });
            
            // Destroyed before the reply is checked, so the overlay disappears on success and on
            // failure alike.
            Destroy(_overlay.gameObject);
            

            if (errorCodeResult == null || !errorCodeResult.ErrorCode.Equals(ErrorCode.OK))
            {
               NotificatorComponent.Instance.Show("Messages.NoSagaAvailable", NotificationType.Information);
               _isLoadingView = false;
                yield break;
            }

            SetPictureComponent setPictureComponent = null;
            yield return
                Prefabs.Instance.InstanciatePopupComponentWithGrid<SetPictureComponent>(
                    "ContextualViews/NeoSetPictures/OutlinedSetPicture",
                    result => { setPictureComponent = result; });

            if (setPictureComponent == null) { _isLoadingView = false; yield break; }
            // The picture selector targets the current group menu rather than the pressed button,
            // by using a synthetic Group button with the menu's id.
            setPictureComponent.SelectedButton = new Button
            {
                Id = MenuManagerComponent.Instance.LastMenuComponent.MenuModel.Id,
                Type = ButtonType.Group
            };

            _isLoadingView = false;
        }

        #endregion

        #region SetGroupPicture Button

        public void SetThisButtonAsGroupPicture(Button button)
        {
            StartCoroutine(SetThisButtonAsGroupPictureCoroutine(button));
        }

        /// <summary>
        /// Sets the pressed button's picture as the picture of the group menu it sits in. Outside a
        /// group menu nothing happens.
        /// </summary>
        public IEnumerator SetThisButtonAsGroupPictureCoroutine(Button button)
        {
            // The group check comes before the busy check, so outside a group the flag is never
            // read or set.
            if (!MenuManagerComponent.Instance.IsCurrentMenuAGroup)
            { yield break; }

            if (_isLoadingView) { yield break; }
            _isLoadingView = true;

            SetGroupPictureResult setGroupPictureResult = null;

            yield return ValvatroClient.SetGroupPicture(MenuManagerComponent.Instance.LastMenuComponent.MenuModel.Id, button.Id,
                result => { setGroupPictureResult = result; });

            if (setGroupPictureResult == null || !setGroupPictureResult.ErrorCode.Equals(ErrorCode.OK))
            {
                NotificatorComponent.Instance.Show("Messages.SetPictureFailed", NotificationType.Error);
                _isLoadingView = false;
                yield break;
            }

            NotificatorComponent.Instance.Show("Messages.SetPictureSucceed", NotificationType.Information);
            // The success notice is shown before the refresh, and the flag is cleared only after
            // the affected menus have redrawn.
            yield return ApplyButtonRefresh(setGroupPictureResult.ButtonsToRefresh);

            _isLoadingView = false;
        }

        #endregion

        #region Subtitles

        /// <summary>
        /// Opens the subtitle download view for a button.
        /// </summary>
        public IEnumerator DownloadSelectedSubtitlesCoroutine(Button button)
        {
            if (_isLoadingView) { yield break; }

            _isLoadingView = true;
            DownloadSubtitleComponent downloadSubtitle = null;
            yield return
                Prefabs.Instance.InstanciatePopupComponentWithGrid<DownloadSubtitleComponent>(
                    "ContextualViews/DownloadSubtitle/DownloadSubtitleView",
                    result => { downloadSubtitle = result; });
            if (downloadSubtitle == null) { _isLoadingView = false; yield break; }
            downloadSubtitle.SetSourceButton(button);
            _isLoadingView = false;
        }

        /// <summary>
        /// Applies a chosen subtitle: it remembers the language on the collection date, mounts the
        /// media path, downloads on a worker thread, and reports the outcome by button text.
        /// </summary>
        private IEnumerator OnLangChosenCoroutine(Button button, SubtitlesInfo[] subtitlesInfos, CollectionDate collectionDate, string databasePath, string selectedKey)
        {
            // When selectedKey matches no entry, the stored language is kept. The download then
            // uses that stored language.
            var subtitlesInfo = subtitlesInfos.FirstOrDefault(k => k.IDSubtitleFile == selectedKey);
            if (subtitlesInfo != null)
            {
                collectionDate.SubtitleLanguage = subtitlesInfo.SubLanguageID;
            }
            ValvatroBusiness.Instance.SaveConfiguration();

            using (var mountResult = new MountResult())
            {
                // The MountResult copies the contextual path and is disposed when the using block
                // ends, including the early yield break when no path was found.
                yield return AbstractPathHelper.Instance.GetContextualMediaPathCoroutine(databasePath, true, cmp => mountResult.CopyFrom(cmp));

                if (mountResult.MountedPath == null)
                {
                    NotificatorComponent.Instance.Show(
                        string.Format("Messages.PathNotFound".TranslateText(), databasePath),
                        NotificationType.Error);
                    yield break;
                }

                var openSubtitlesDownload = new SubtitlesScraper();

                var downloaded = false;
                // The download runs on a ThreadedMethod so the main thread keeps drawing.
                // WaitThreadOver yields until the thread sets the downloaded flag.
                var th =
                    new ThreadedMethod(() =>
                        downloaded = openSubtitlesDownload.ObsoleteDownloadSub(selectedKey, mountResult.MountedPath, subtitlesInfo?.SubLanguageID ?? collectionDate.SubtitleLanguage));
                yield return th.WaitThreadOver();

                if (downloaded)
                {
                    NotificatorComponent.Instance.Show(
                        string.Format("Messages.SubtitleDownloaded".TranslateText(), button.Text),
                        NotificationType.Information);
                }
                else
                {
                    NotificatorComponent.Instance.Show(
                        string.Format("Messages.SubtitleNotDownloaded".TranslateText(), button.Text),
                        NotificationType.Error);
                }
            }
        }

        public void DownloadSubtitlesSelected(Button button)
        {
            StartCoroutine(DownloadSelectedSubtitlesCoroutine(button));
        }

        #endregion

        #region Trailer Button

        /// <summary>
        /// Asks the cloud for a trailer URL and plays it. When no URL is available, it shows either
        /// not-found or the encoding queue position.
        /// </summary>
        private IEnumerator LaunchTrailerVideo(Button button)
        {
            if (IsTrailerStarting)
            {
                NotificatorComponent.Instance.Show("Messages.TrailerAlreadyStarting", NotificationType.Information);
                yield break;
            }

            var trailerFound = Assets.Scripts.API.ErrorCode.Failed;

            using (new LoadingItem())
            {
                // Set just before the cloud request and cleared right after it, so only the lookup
                // itself is guarded, not the playback that follows.
                IsTrailerStarting = true;
                GetValvatroTrailerResult result = null;

                yield return ValvatroCloudClient.GetValvatroTrailer(button, k => result = k);

                IsTrailerStarting = false;

                // A null result means the cloud request produced no reply, which is reported as an
                // unreachable server.
                if (result == null)
                {
                    NotificatorComponent.Instance.Show("Connect.UnreachableServerMsg", NotificationType.Error);
                    yield break;
                }

                if (result.ErrorCode == ErrorCode.OK)
                {
                    if (result.TrailerUrl != null)
                    {
                        yield return AbstractPlayerHelper.Instance.PlayTrailer(result.TrailerUrl, k => trailerFound = k);
                    }
                    else
                    {
                        NotificatorComponent.Instance.Show("Messages.TrailerNotFound", NotificationType.Error);
                    }
                } 
                else if (result.ElementInQueueToGenerate == -1)
                {
                    // A queue value of -1 means there is no trailer to wait for.
                    NotificatorComponent.Instance.Show("Messages.TrailerNotFound", NotificationType.Error);
                }
                else
                {
                    // Any other value is shown multiplied by three after the translated label.
                    // Example: ElementInQueueToGenerate 4 displays the label followed by 12.
                    var msg = "Notifications.EncodingTrailerPosition".TranslateText() + " " + (result.ElementInQueueToGenerate)*3;
                    NotificatorComponent.Instance.Show(msg, NotificationType.Error);
                }

            }
            
        }

        public void LaunchSelectedTrailer(Button button)
        {
            StartCoroutine(LaunchTrailerVideo(button));
        }

        #endregion

        #region Video Button

        /// <summary>
        /// Only Movie, VideoFromFavouriteScene, TvShowEpisode and MediaScas buttons are playable.
        /// Null or other buttons return without a request.
        /// </summary>
        public IEnumerator PlaySelectedCoroutine(Button button)
        {
            if (button == null || !(button.Type.Equals(ButtonType.Movie) || button.Type.Equals(ButtonType.VideoFromFavouriteScene)
                || button.Type.Equals(ButtonType.TvShowEpisode) || button.Type.Equals(ButtonType.MediaScas)))
            { yield break; }

            MediaResult media = null;
            yield return ValvatroClient.GetMedia(button.Id, result => media = result);
            // A failed lookup passes null media, and PlaySelectedMedia then returns without
            // showing anything.
            PlaySelectedMedia((media != null) ? media.MediaInfo : null, button);
        }

        public void PlaySelected(Button selected)
        {
            StartCoroutine(PlaySelectedCoroutine(selected));
        }

        public void PlaySelectedMedia(Media media, Button mediaButton = null)
        {
            if (media == null) return;
            StartCoroutine(ShowPlayOverlay(media, mediaButton));
        }

        /// <summary>
        /// Opens the play overlay for one media item. When one is already among PopupSection's
        /// children it returns without loading another, so double presses do not stack overlays.
        /// </summary>
        private IEnumerator ShowPlayOverlay(Media media, Button mediaButton = null)
        {
            SynopsisVideoLauncherComponent playOverlay = null;
            // The existing-overlay check comes before the load, so two calls started in the same
            // frame can both pass it.
            if (Instance.PopupSection.GetComponentInChildren<SynopsisVideoLauncherComponent>() != null)
            { yield break; }

            yield return
                Prefabs.Instance.InstanciatePopupComponentWithGrid<SynopsisVideoLauncherComponent>(
                    "ContextualViews/PlayOverlay/SynopsisMedia",
                    result => { playOverlay = result; });
            if (playOverlay == null) yield break;
            playOverlay.MediaButton = mediaButton;
            playOverlay.Media = media;
            playOverlay.Parent = MenuManagerComponent.Instance.LastMenuComponent;
        }

        #endregion

        #region GroupPlaylist Button

        public void PlayGroupPlaylist(Button selected)
        {
            StartCoroutine(PlayGroupPlaylistCoroutine(selected));
        }

        /// <summary>
        /// Builds a group playlist, honoring the random and looping settings, and hands it to the
        /// play overlay.
        /// </summary>
        private IEnumerator PlayGroupPlaylistCoroutine(Button selected)
        {
            GroupPlaylist playlist = null;
            bool isRandom = ValvatroBusiness.Instance.Settings.IsGroupPlaylistRandom;
            bool isLooping = ValvatroBusiness.Instance.Settings.IsGroupPlaylistLooping;

            // On the favourite scenes menu, the playlist uses the menu's current ordering as
            // displayed. Other menus are fetched from the server with the parental control state
            // and then sorted and filtered.
            if (MenuManagerComponent.Instance.LastMenuComponent.MenuModel.Code == MenuCode.FavouriteScenesMenu)
            {
                
                playlist = new GroupPlaylist(MenuManagerComponent.Instance.LastMenuComponent.CurrentOrdering, isLooping, isRandom);
            } else
            {
                MenuResult result = null;
                yield return ValvatroClient.GetMenu(selected.Id, MenuType.Video, ValvatroBusiness.Instance.IsParentalControlActive, k => result = k);
                // Stops on a missing or failed reply, or on a menu without buttons.
                if (result == null || result.ErrorCode != ErrorCode.OK || result.Menu.Buttons == null) { yield break; }
                playlist = new GroupPlaylist(FilteringAndSortingHelper.SortAndFilterButtonsFromServerMenu(result.Menu), isLooping, isRandom);
            }

            // An empty playlist, for example when every button was filtered out, opens no overlay.
            if (!playlist.MediasToPlay.Any()) yield break;
            yield return ShowPlayOverlayGroupPlaylist(playlist);
        }

        private IEnumerator ShowPlayOverlayGroupPlaylist(GroupPlaylist playlist)
        {
            SynopsisVideoLauncherComponent playOverlay = null;
            if (Instance.PopupSection.GetComponentInChildren<SynopsisVideoLauncherComponent>() != null)
            { yield break; }

            yield return
                Prefabs.Instance.InstanciatePopupComponentWithGrid<SynopsisVideoLauncherComponent>(
                    "ContextualViews/PlayOverlay/SynopsisMedia",
                    result => { playOverlay = result; });
            if (playOverlay == null) yield break;
            playOverlay.GroupPlaylist = playlist;
            playOverlay.Parent = MenuManagerComponent.Instance.LastMenuComponent;
        }
     
        #endregion

        #region Group Button

        /// <summary>
        /// Refused while a view is loading. Otherwise GroupController runs the group coroutine on
        /// this component.
        /// </summary>
        public void GroupSelected(Button selected)
        {
            if (_isLoadingView) { return; }
            StartCoroutine(GroupController.GroupSelectedCoroutine(selected));
        }

        #endregion

        #region Delete Button

        /// <summary>
        /// Video items lead to a popup asking whether to delete the file too. Every other button
        /// type goes straight to removing the library entry.
        /// </summary>
        public void DeleteSelected(Button selected)
        {

            switch (selected.Type)
            {
                case ButtonType.Movie:
                case ButtonType.TvShowEpisode:
                case ButtonType.MediaScas:
                    // If it's a video : ask if user wants to delete properly by deleting the file on NAS
                    AskIfDeleteFile(selected);
                    break;

                default:
                    StartCoroutine(DeleteSelectedFromValvatroCoroutine(selected));
                    break;
            }
        }

        public void DeleteFromNextModule(Button selected)
        {
            StartCoroutine(DeleteFromNextModuleCoroutine(selected.Id));
        }

        /// <summary>
        /// Removes an item from the next module and reloads the current menu. On failure it only
        /// logs, with the error code or the text NULL when there was no reply.
        /// </summary>
        private IEnumerator DeleteFromNextModuleCoroutine(Guid targetId)
        {
            DeleteItemFromNextModuleResult deleteItemFromNextModuleResult = null;
            yield return ValvatroClient.DeleteItemFromNextModule(targetId, result => deleteItemFromNextModuleResult = result);

            if (deleteItemFromNextModuleResult == null || deleteItemFromNextModuleResult.ErrorCode != ErrorCode.OK)
            {
                var resultStatus = "NULL";

                if (deleteItemFromNextModuleResult != null)
                {
                    resultStatus = deleteItemFromNextModuleResult.ErrorCode.ToString();
                }

                Debug.LogError("Something went wrong while delete video from next " + targetId + "(" + resultStatus + ")");
                yield break;
            }

            yield return MenuManagerComponent.Instance.ReloadCurrentMenu();
        }

        #region Needed function for Delete On Button

        private void AskIfDeleteFile(Button selected)
        {
            StartCoroutine(AskIfDeleteFileCoroutine(selected));
        }

        /// <summary>
        /// Ask the user if he wants to delete the file or not
        /// </summary>
        private IEnumerator AskIfDeleteFileCoroutine(Button selected)
        {
            #region Confirmation
            // First step of the video delete flow: the user picks between removing only the entry,
            // which is the default, and removing the entry and its file.
            SimpleFlexibleQuestionPopupComponent confirmPop = null;
            yield return
                Prefabs.Instance.InstanciatePopupComponentWithGrid<SimpleFlexibleQuestionPopupComponent>(
                    "ContextualViews/PopupWindows/OutlinedSimpleFlexibleQuestionPopup",
                    result => { confirmPop = result; });
            if (confirmPop == null) yield break;

            // Remove-only starts the entry delete at once. Media-and-file leads to a second
            // confirmation before any file is touched.
            var choices = new SimpleFlexibleQuestionButtonModel[]
            {
                new SimpleFlexibleQuestionButtonModel
                {
                    DefaultSelected = true, 
                    OnSelected = () =>
                    {
                        StartCoroutine(DeleteSelectedFromValvatroCoroutine(selected));
                    },
                    AnswerValue = "DeleteMedia.JustMedia"
                },
                new SimpleFlexibleQuestionButtonModel
                {
                    OnSelected = () =>
                    {
                        AskDeleteConfirmation(selected);
                    },
                    AnswerValue = "DeleteMedia.MediaAndFile"
                }
            };

            confirmPop.Init(choices, "DeleteMedia.DeleteItemOnlyOrBoth", "DeleteMedia.DeleteItemOnlyOrBothDisclaimer", confirmPop.DestroyThis);
            #endregion
        }

        /// <summary>
        /// Ask to the user if he really wants to delete the file
        /// </summary>
        private void AskDeleteConfirmation(Button selected)
        {
            StartCoroutine(AskDeleteConfirmationCoroutine(selected));
        }
        /// <summary>
        /// Second confirmation before the file is deleted. Cancel is the default choice, so a stray
        /// confirm press does not delete.
        /// </summary>
        private IEnumerator AskDeleteConfirmationCoroutine(Button selected)
        {
            #region Confirmation

            SimpleFlexibleQuestionPopupComponent confirmPop = null;
            yield return
                Prefabs.Instance.InstanciatePopupComponentWithGrid<SimpleFlexibleQuestionPopupComponent>(
                    "ContextualViews/PopupWindows/OutlinedSimpleFlexibleQuestionPopup",
                    result => { confirmPop = result; });
            if (confirmPop == null) yield break;

            // Only the explicit confirmation starts DeleteFileThenElementFromValvatro.
            var choices = new[]
            {
                new SimpleFlexibleQuestionButtonModel
                {
                    OnSelected = () =>
                    {
                        StartCoroutine(DeleteFileThenElementFromValvatro(selected));
                    },
                    AnswerValue = "DeleteMedia.ImSureToDelete"
                },
                new SimpleFlexibleQuestionButtonModel
                {
                    DefaultSelected = true, 
                    AnswerValue = "Button.Cancel"
                }
            };

            confirmPop.Init(choices, "Popup.AreYouSure",
                "DeleteMedia.DeleteConfirmDisclaimer", confirmPop.DestroyThis);

            #endregion
        }

        /// <summary>
        /// Delete the file of targetted media and then, the media from the database
        /// </summary>
        private IEnumerator DeleteFileThenElementFromValvatro(Button selected)
        {
            // Deletes the media file or folder from storage first, and removes the library entry
            // only after the storage delete succeeds. A loading overlay is kept up while this
            // runs.
            LoadingOverlayComponent overlay = null;
            yield return
                Prefabs.Instance.InstanciatePopupComponentWithGrid<LoadingOverlayComponent>("ContextualViews/PopupWindows/LoadingOverlay",
                    result => overlay = result);

            if (overlay == null)
                yield break;

            _overlay = overlay;

            MediaResult selectedMedia = null;

            // Get the targetted media
            yield return ValvatroClient.GetMedia(selected.Id, result => { selectedMedia = result; });

            // When the media cannot be read, the overlay is removed and nothing is deleted.
            if (selectedMedia == null || selectedMedia.ErrorCode != ErrorCode.OK)
            {
                NotificatorComponent.Instance.Show("Messages.UnableToGetMediaInfo".TranslateText(), NotificationType.Information);
                Destroy(_overlay.gameObject);
                yield break;
            }
            var isDeleteOkay = false;
            var isReachable = false;
            // Starts at Mounted, so the error message only mentions a mount problem when the mount
            // step actually reported one.
            var mountError = MountErrorCode.Mounted;
            using (var mountResult = new MountResult())
            {
                // Resolves the stored path to a path this device can reach, mounting it if needed.
                yield return AbstractPathHelper.Instance.GetContextualMediaPathCoroutine(selectedMedia.MediaInfo.Path, true, cmp => mountResult.CopyFrom(cmp));
                mountError = mountResult.MountErrorCode;
                // If there was a mount error, do not continue
                if (mountResult.MountErrorCode == MountErrorCode.Mounted)
                {
                    // Select the targetted media path
                    var contextualMediaPath = mountResult.MountedPath;

                    // Try and delete the targetted file from the file system
                    var th =
                        new ThreadedMethod(() =>
                        {
                            // Runs on a worker thread. A file is deleted directly and a folder is
                            // deleted recursively. An empty path leaves both flags false, and an
                            // exception is logged and counted as failure.
                            try
                            {
                                if (string.IsNullOrEmpty(contextualMediaPath))
                                {
                                    return;
                                }

                                if (File.Exists(contextualMediaPath))
                                {
                                    isReachable = true;
                                    File.Delete(contextualMediaPath);
                                    isDeleteOkay = true;
                                }
                                else if (Directory.Exists(contextualMediaPath))
                                {
                                    isReachable = true;
                                    Directory.Delete(contextualMediaPath, true);
                                    isDeleteOkay = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                Debug.LogError(ex);
                                isDeleteOkay = false;
                            }
                        });
                    yield return th.WaitThreadOver();
                }
            }
            // The overlay is removed before the library entry delete, which shows its own overlay.
            Destroy(_overlay.gameObject);

            // If delete okay then
            if (isDeleteOkay)
            {
                // The entry is removed and the menus are reloaded before the success notice
                // appears.
                yield return DeleteSelectedFromValvatroCoroutine(selected);
                NotificatorComponent.Instance.Show("Messages.DeleteElementSuccess".TranslateText(),
                    NotificationType.Information);
            }
            else
            {
                // The failure message adds one cause: the mount error when mounting failed,
                // otherwise a missing-media line with the path as shown in the UI when neither a
                // file nor a folder existed. A delete that raised an exception gets only the
                // generic text.
                var errorMessage = "Messages.DeleteElementFailure".TranslateText();
                if (mountError != MountErrorCode.Mounted)
                {
                    errorMessage += Environment.NewLine + ("MountErrorCode." + mountError).TranslateText();
                }
                else if (!isReachable)
                {
                    var expectedPath = AbstractPathHelper.GetUiPath(selectedMedia.MediaInfo.Path);
                    errorMessage += Environment.NewLine + ("Messages.ErrorMissingMedia"
                        .TranslateText(expectedPath));
                }

                NotificatorComponent.Instance.Show(errorMessage, NotificationType.Error);
            }
        }

        #endregion

        #region Needed functions for Delete On Button

        /// <summary>
        /// Removes an item from the library on the server and reloads the active menus. Video-like
        /// types, groups, sagas, series and shutdown protocol are deleted as video buttons,
        /// playlists as playlists, and any other type returns.
        /// </summary>
        public IEnumerator DeleteSelectedFromValvatroCoroutine(Button button)
        {
            if (button == null) yield break;

            DeleteType deleteType;
            switch (button.Type)
            {
                case ButtonType.Movie:
                case ButtonType.Series:
                case ButtonType.Group:
                case ButtonType.Saga:
                case ButtonType.TvShowEpisode:
                case ButtonType.ShutdownProtocol:
                case ButtonType.MediaScas:
                    deleteType = DeleteType.AsVideoButton;
                    break;

                case ButtonType.Playlist:
                    deleteType = DeleteType.AsPlaylist;
                    break;
                default:
                    yield break;
            }

            // When the overlay cannot be created, the delete is not sent at all.
            LoadingOverlayComponent overlay = null;
            yield return
                Prefabs.Instance.InstanciatePopupComponentWithGrid<LoadingOverlayComponent>("ContextualViews/PopupWindows/LoadingOverlay",
                    result => overlay = result);
            
            if (overlay == null) yield break;

            DeleteItemResult deleteItemResult = null;

            yield return
                ValvatroClient.Delete(button.Id, deleteType,
                    result => { deleteItemResult = result; });
            
            // Menus are reloaded only after a successful delete. The overlay is destroyed either
            // way.
            if (deleteItemResult != null && deleteItemResult.ErrorCode == ErrorCode.OK)
            {
                yield return MenuManagerComponent.Instance.ReloadActiveMenusCoroutine();
            }

            Destroy(overlay.gameObject);
        }

        #endregion

        #endregion

        #endregion

        /// <summary>
        /// Changes a button's seen state and may also mark earlier episodes. Nothing is done in
        /// ReadOnly mode or for a null button.
        /// </summary>
        public IEnumerator ChangeSeenStateCoroutine(Button button, SeenState state)
        {
            if (ValvatroBusiness.Instance.CurrentBehaviour == ValvatroBehaviourModeEnum.ReadOnly) { yield break; }
            if (button == null)
            {
                yield break;
            }
            var hasPreviousEpisodeNotSeen = false;
            var updatePreviousEpisode = false;
            if (button.Type == ButtonType.TvShowEpisode)
            {
                // Earlier episodes are only considered for a TvShowEpisode that is being marked
                // Seen or SeenOutsideValvatro, and not when the MarkPreviousEpisodes setting is
                // Never.
                if (state == SeenState.Seen || state == SeenState.SeenOutsideValvatro)
                {
                    if (ValvatroBusiness.Instance.Settings.MarkPreviousEpisodes !=
                        UpdatePreviousEpisodeEnum.Never.ToString())
                    {
                        var buttons = MenuManagerComponent.Instance.LastMenuComponent.MenuModel.Buttons;
                        if (buttons != null)
                        {
                            // This walks the episodes listed before the selected one and stops at
                            // the selected one or at the first earlier episode not marked Seen.
                            // SeenOutsideValvatro on an earlier episode also counts as not seen
                            // here.
                            foreach (var curButton in buttons)
                            {
                                if (curButton.Id == button.Id)
                                {
                                    break;
                                }
                                if (curButton.SeenState != SeenState.Seen)
                                {
                                    hasPreviousEpisodeNotSeen = true;
                                    break;
                                }
                            }
                        }

                        // With the setting at Always, earlier episodes are marked without asking.
                        // Any other value asks the user, and a popup closed without a choice
                        // leaves the flag false.
                        if (hasPreviousEpisodeNotSeen)
                        {
                            if (ValvatroBusiness.Instance.Settings.MarkPreviousEpisodes == UpdatePreviousEpisodeEnum.Always.ToString())
                            {
                                updatePreviousEpisode = true;
                            }
                            else
                            {
                                yield return AskUpdatePreviousEpisode(k => updatePreviousEpisode = k);
                            }
                        }
                    }
                }
            }

            // The server call is started as a separate coroutine and is not awaited, so this
            // coroutine ends before the reply arrives. A null reply passes null to
            // ApplyButtonRefresh, which ignores it.
            StartCoroutine(ValvatroClient.ChangeState(button.Id, state, updatePreviousEpisode,
                result =>
                {
                    StartCoroutine(ApplyButtonRefresh(result?.ButtonsToRefresh));
                }));
        }

        /// <summary>
        /// Updates the open synopsis's seen state and applies the server refreshes. A missing or
        /// failed reply changes nothing.
        /// </summary>
        private IEnumerator RefreshNewSeenState(SeenState state, SetSeenStateResult setSeenStateResult)
        {
            if (setSeenStateResult == null || setSeenStateResult.ErrorCode != ErrorCode.OK) { yield break; }
            var currentSynoComponent = MenuManagerComponent.Instance.CurrentSynopsis;
            if (currentSynoComponent != null)
            {
                currentSynoComponent.Media.SeenState = state;
                currentSynoComponent.Refresh(null);
            }

            yield return ApplyButtonRefresh(setSeenStateResult.ButtonsToRefresh);
        }

        public void ChangeSeenState(Button selected, SeenState state)
        {
            StartCoroutine(ChangeSeenStateCoroutine(selected, state));
        }

        /// <summary>
        /// Asks whether to mark earlier episodes too. Yes is the default. When the popup fails to
        /// load, or is closed without a choice, the callback is never called.
        /// </summary>
        public IEnumerator AskUpdatePreviousEpisode(Action<bool> result)
        {
            SimpleFlexibleQuestionPopupComponent confirmPop = null;
            yield return
                Prefabs.Instance.InstanciatePopupComponentWithGrid<SimpleFlexibleQuestionPopupComponent>(
                    "ContextualViews/PopupWindows/OutlinedSimpleFlexibleQuestionPopup",
                    res => { confirmPop = res; });
            if (confirmPop == null) yield break;

            // Always and Never also store the answer in the settings and save them, so later calls
            // in ChangeSeenStateCoroutine stop asking. Yes and No apply only to this one change.
            var choices = new List<SimpleFlexibleQuestionButtonModel>
            {
                new SimpleFlexibleQuestionButtonModel
                {
                    DefaultSelected = true, OnSelected = () =>
                    {
                        if (result != null) result(true);
                    },
                    AnswerValue = "UpdatePreviousEpisode.Yes"
                },
                new SimpleFlexibleQuestionButtonModel
                {
                    OnSelected = () =>
                    {
                        if (result != null) result(false);
                    },
                    AnswerValue = "UpdatePreviousEpisode.No"
                },
                new SimpleFlexibleQuestionButtonModel
                {
                    OnSelected = () =>
                    {
                        // The save is started and not awaited, and its reply is ignored. The local
                        // setting takes effect at once in any case.
                        ValvatroBusiness.Instance.Settings.MarkPreviousEpisodes = UpdatePreviousEpisodeEnum.Always.ToString();
                        StartCoroutine(ValvatroClient.SaveSettings(k => { }));
                        if (result != null) result(true);
                    },
                    AnswerValue = "UpdatePreviousEpisode.Always"
                },
                new SimpleFlexibleQuestionButtonModel
                {
                    OnSelected = () =>
                    {
                        ValvatroBusiness.Instance.Settings.MarkPreviousEpisodes = UpdatePreviousEpisodeEnum.Never.ToString();
                        StartCoroutine(ValvatroClient.SaveSettings(k => {}));
                        if (result != null) result(false);
                    },
                    AnswerValue = "UpdatePreviousEpisode.Never"
                }
            };

            confirmPop.Init(choices.ToArray(), "UpdatePreviousEpisode.Title", "UpdatePreviousEpisode.Body", confirmPop.DestroyThis);
            yield return confirmPop.WaitForClose();
        }

        public void UpdateAllowForChildrenValue(Button button, bool isAllowed)
        {
            StartCoroutine(UpdateAllowForChildrenValueCoroutine(button, isAllowed));
        }

        /// <summary>
        /// Changes whether an item is allowed for children. A parental code must exist first, so
        /// the user is asked to register one when none is set.
        /// </summary>
        private IEnumerator UpdateAllowForChildrenValueCoroutine(Button button, bool isAllowed)
        {
            if (!ValvatroBusiness.Instance.IsParentalControlConfigured)
            {
                yield return RegisterParentalCodeCoroutine();
            }

            // When the user cancelled registration, the item is not changed.
            if (!ValvatroBusiness.Instance.IsParentalControlConfigured) { yield break; }

            SetAllowedForChildrenResult allowedForChildrenResult = null;

            yield return ValvatroClient.UpdateAllowForChildrenValue(button.Id, isAllowed, result =>
            {
                allowedForChildrenResult = result;
            });

            if (allowedForChildrenResult != null && allowedForChildrenResult.ErrorCode == ErrorCode.OK)
            { 
                // On success the open synopsis shows the new permission at once, without waiting
                // for the menu refresh.
                var currentSynoComponent = MenuManagerComponent.Instance.CurrentSynopsis;
                if (currentSynoComponent != null)
                {
                    currentSynoComponent.Media.AllowedForChildren = isAllowed;
                    currentSynoComponent.Refresh(null);
                }

                if (isAllowed)
                {
                    NotificatorComponent.Instance.Show("ParentalControl.ElementHasBeenAllowed", NotificationType.Information);
                }
                else
                {
                    NotificatorComponent.Instance.Show("ParentalControl.ElementHasBeenRestricted", NotificationType.Information);
                }

                yield return ApplyButtonRefresh(allowedForChildrenResult.ButtonsToRefresh);
            }
            else
            {
                NotificatorComponent.Instance.Show("ParentalControl.FailedToUpdateAllowState", NotificationType.Error);
            }
        }

        public void UpdateIsAnimatedBackgroundEnabledValue(Button button, bool isEnabled)
        {
            StartCoroutine(UpdateIsAnimatedBackgroundEnabledValueCoroutine(button, isEnabled));
        }

        /// <summary>
        /// Toggles the animated background for a button. A failed or missing reply changes nothing
        /// locally.
        /// </summary>
        private IEnumerator UpdateIsAnimatedBackgroundEnabledValueCoroutine(Button button, bool isEnabled)
        {
            SetIsAnimatedBackgroundEnabledResult setIsAnimatedBackgroundEnabledResult = null;

            yield return ValvatroClient.UpdateIsAnimatedBackgroundEnabledValue(button.Id, isEnabled, result =>
            {
                setIsAnimatedBackgroundEnabledResult = result;
            });

            if (setIsAnimatedBackgroundEnabledResult == null ||
                setIsAnimatedBackgroundEnabledResult.ErrorCode != ErrorCode.OK)
            {
                yield break;
            }

            var currentSynoComponent = MenuManagerComponent.Instance.CurrentSynopsis;

            if (currentSynoComponent != null)
            {
                // The flag is written onto the first button of the open synopsis menu, which is
                // the button the synopsis was opened for.
                currentSynoComponent.MenuModel.Buttons[0].IsAnimatedBackgroundEnabled = isEnabled;
            }
        }


        #region Server Communication

        /// <summary>
        /// Leaves offline mode and forces server selection. Because the configuration is saved
        /// before the controller is reinstantiated, the new controller starts from these flags.
        /// </summary>
        public void GoToLogin()
        {
            using (new LoadingItem())
            {
                ValvatroBusiness.Instance.Configuration.IsOffline = false;
                ValvatroBusiness.Instance.Configuration.ForceSelectServer = true;
                ValvatroBusiness.Instance.SaveConfiguration();
                RootController.Instance.ReinstanciateValvatroController();
            }
        }

        /// <summary>
        /// Mirror of GoToLogin: it turns offline mode on and server selection off, saves, then
        /// rebuilds the controller.
        /// </summary>
        public void GoToOffline()
        {
            using (new LoadingItem())
            {
                ValvatroBusiness.Instance.Configuration.IsOffline = true;
                ValvatroBusiness.Instance.Configuration.ForceSelectServer = false;
                ValvatroBusiness.Instance.SaveConfiguration();
                RootController.Instance.ReinstanciateValvatroController();
            }
        }

        public void ShowGetValvatroScreen()
        {
            StartCoroutine(ShowGetValvatroScreenCoroutine());
        }

        /// <summary>
        /// Opens the demo purchase screen under the usual busy-flag pattern.
        /// </summary>
        private IEnumerator ShowGetValvatroScreenCoroutine()
        {
            if (_isLoadingView) { yield break; }
            _isLoadingView = true;
            GetValvatroComponent component = null;
            yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<GetValvatroComponent>("ContextualViews/Demo/GetValvatro", result => { component = result; });
            if (component == null)
            {
                _isLoadingView = false;
                yield break;
            }
            _isLoadingView = false;
        }

        public void ShowRestrictMode()
        {
            StartCoroutine(ShowRestrictModeCoroutine());
        }

        /// <summary>
        /// Opens the restricted-mode screen under the usual busy-flag pattern.
        /// </summary>
        private IEnumerator ShowRestrictModeCoroutine()
        {
            if (_isLoadingView) { yield break; }
            _isLoadingView = true;
            RestrictModeComponent modeComponent = null;
            yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<RestrictModeComponent>("ContextualViews/RestrictMode/RestrictMode", result => { modeComponent = result; });
            if (modeComponent == null)
            {
                _isLoadingView = false;
                yield break;
            }
            _isLoadingView= false;
            
        }

        /// <summary>
        /// Lists the sort options for the current menu. Confirming one maps the displayed label
        /// back to its key and calls OnSortMethodChanged.
        /// </summary>
        public IEnumerator ShowSortPopup()
        {
            var lastMenuComponent = MenuManagerComponent.Instance.LastMenuComponent;
            var sortOptions = FilteringAndSortingHelper.GetSortOptionFromMenu(lastMenuComponent);

            OutlinedChoicesPopupComponent outlinedChoicesPopupComponent = null;
            yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<OutlinedChoicesPopupComponent>(
                "ContextualViews/FoldersManager/OutlinedChoicesPopup",
                component => outlinedChoicesPopupComponent = component);

            outlinedChoicesPopupComponent.Init("Sort.SortTitle", sortOptions.Values.ToList(), null);
            // The key is the first option whose label equals the confirmed text. When two options
            // share a label, the first one wins.
            outlinedChoicesPopupComponent.OnConfirm += k => OnSortMethodChanged(sortOptions.Where(v => v.Value == k).First().Key);
            yield return outlinedChoicesPopupComponent.WaitForClose();
        }

        #endregion

        /// <summary>
        /// Clear local cache
        /// </summary>
        public void ClearCache()
        {
            // Refused while any client task or server task is counted. Before the first successful
            // state poll, CurrentState reports zero server tasks.
            if (ClientTasksController.Instance.Count + CurrentState.TaskCount > 0)
            {
                NotificatorComponent.Instance.Show("Messages.AnotherTaskPending", NotificationType.Information);
                return;
            }
            StartCoroutine(ClearCacheCoroutine());
        }

        /// <summary>
        /// Clears the local caches on a worker thread, then resets the offline cache records and
        /// the picture download manager.
        /// </summary>
        public IEnumerator ClearCacheCoroutine()
        {
            // Delete needed files
            var success = true;
            var th =
                new ThreadedMethod(() =>
                {
                    try
                    {
                        var files =
                            Directory.GetFiles(
                                Path.Combine(BusinessPath.PersistentDataPath));
                        foreach (var file in files)
                        {
                            // configuration.dat is skipped, so the app's configuration survives
                            // the clear. Every other file directly in the persistent data folder
                            // is deleted.
                            if ("configuration.dat".Equals(Path.GetFileName(file)))
                            {
                                continue;
                            }
                            File.Delete(file);
                        }
                        //Delete background image
                        BusinessPath.DeleteAllFilesInsideFolder(BusinessPath.GetContextualPath("Background"));

                        //Delete poster image
                        BusinessPath.DeleteAllFilesInsideFolder(BusinessPath.GetContextualPath("Poster"));

                        //Delete silver background image
                        BusinessPath.DeleteAllFilesInsideFolder(
                            BusinessPath.GetContextualPath("Silver-Background"));

                        //Delete silver poster image
                        BusinessPath.DeleteAllFilesInsideFolder(BusinessPath.GetContextualPath("Silver-Poster"));

                        //Delete default background image
                        BusinessPath.DeleteAllFilesInsideFolder(
                            BusinessPath.GetContextualPath("Default-Background"));

                        //Delete default poster image
                        BusinessPath.DeleteAllFilesInsideFolder(
                            BusinessPath.GetContextualPath("Default-Poster"));

                        // Clear api request cache
                        BusinessPath.DeleteAllFilesInsideFolder(
                            BusinessPath.RequestCachePath);

                        // Clear menu request cache
                        BusinessPath.DeleteAllFilesInsideFolder(
                            BusinessPath.MediaMenuRequestCachePath);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        success = false;
                    }
                });
            yield return th.WaitThreadOver();

            // The offline cache records are reset and saved only when every delete succeeded. A
            // partial failure leaves them as they were.
            if (success)
            {
                ValvatroBusiness.Instance.Configuration.ResetOfflineCache();
                ValvatroBusiness.Instance.SaveConfiguration();
                NotificatorComponent.Instance.Show("Messages.CacheCleared", NotificationType.Information);
            }
            else
            {
                NotificatorComponent.Instance.Show("Messages.CacheNotCleared", NotificationType.Error);
            }
            // The picture download manager is reset whatever the outcome.
            ValvatroPictureDownloadManager.Instance.ResetManager();
        }

        public void ShowOfflineDialog()
        {
            StartCoroutine(ShowConfirmPopCoroutine());
        }

        /// <summary>
        /// Confirmation before going offline. Yes runs PutEverythingInCache, which opens the
        /// offline-mode view.
        /// </summary>
        private IEnumerator ShowConfirmPopCoroutine()
        {
            SimpleConfirmPopup confirmPop = null;
            yield return
                Prefabs.Instance.InstanciatePopupComponentWithGrid<SimpleConfirmPopup>(
                    "ContextualViews/PopupWindows/OutlinedSimpleConfirmBox",
                    result => { confirmPop = result; });
            if (confirmPop == null) yield break;
            confirmPop.Init("OfflineMode.OfflinePopupTitle", "OfflineMode.OfflineDisclaimer");
            confirmPop.OnYes = PutEverythingInCache;
        }

        /// <summary>
        /// Applies server-provided button changes to the menus in memory. For each target menu it
        /// records whether anything changed, then refreshes only the changed menus, refetches the
        /// letter menu if there is one, and unloads unused assets. Null or empty input does
        /// nothing.
        /// </summary>
        public IEnumerator ApplyButtonRefresh(ButtonRefresh[] buttonsToRefresh)
        {
            if(buttonsToRefresh == null || !buttonsToRefresh.Any())
            {
                yield break;
            }

            var menuRefreshResult = new Dictionary<Guid, bool>();
            
            foreach (var buttonToRefresh in buttonsToRefresh)
            {
                var newButton = buttonToRefresh.Button;

                // Each action either removes the button from a menu, when it is no longer in that
                // menu, or adds or updates it at the given position.
                foreach(var action in buttonToRefresh.ActionsToPerform)
                {
                    bool result = false;

                    if (!action.IsInThisMenu)
                    {
                        result = DeleteButton(newButton, action.TargetMenuId);
                    }
                    else
                    {
                        result = AddOrRefreshButton(newButton, action.TargetMenuId, action.PositionInMenu);
                    }

                    // Results for the same menu are OR-ed together. Example: a delete that finds
                    // nothing (false) and an add (true) on menu M leave M marked true, so M is
                    // refreshed once.
                    if (!menuRefreshResult.ContainsKey(action.TargetMenuId))
                    {
                        menuRefreshResult.Add(action.TargetMenuId, result);
                    }
                    else
                    {
                        menuRefreshResult[action.TargetMenuId] |= result;
                    }
                }
            }

            foreach (var menu in menuRefreshResult)
            {
                if (menu.Value)
                {
                    yield return MenuManagerComponent.Instance.RefreshMenu(menu.Key);
                }
            }

            // The letter menu is always refetched from the server when it exists, even when no
            // other menu changed.
            BaseMenuComponent abcMenu = MenuManagerComponent.Instance.GetLetterMenu();
            yield return abcMenu?.AskMenuFromServerCoroutine();
            RootController.Instance.UnloadUnusedAssets();
        }

        /// <summary>
        /// Finds every open menu with the target id and updates the button if it is already there,
        /// or adds it otherwise. It returns true when at least one menu was touched before any
        /// exception.
        /// </summary>
        private bool AddOrRefreshButton(Button button, Guid targetMenuId, int indexInList)
        {
            var refresh = false;

            try
            {
                var menusThatNeedsUpdate = MenuManagerComponent.Instance.GetMenusFromId(targetMenuId);

                foreach (var menu in menusThatNeedsUpdate)
                {
                    // A menu with a null Buttons array is treated as not containing the button, so
                    // the button is added.
                    if (menu.MenuModel.Buttons != null && menu.MenuModel.Buttons.Any(btn => btn.Id == button.Id))
                    {
                        UpdateButton(button, menu, indexInList);
                    }
                    else
                    {
                        AddButton(button, menu, indexInList);
                    }

                    refresh = true;
                }

                return refresh;
            }
            catch
            {
                // An exception, such as a malformed episode string in AddButton, is swallowed. The
                // menus handled before it still count.
                return refresh;
            }
        }

        /// <summary>
        /// Inserts a button into a copy of the menu's button list and writes the array back. A null
        /// menu is ignored.
        /// </summary>
        public void AddButton(Button selected, BaseMenuComponent menu, int indexInList)
        {
            if (menu == null) return;

            var buttonList = new List<Button>();
            if(menu.MenuModel.Buttons != null)
            {
                buttonList = menu.MenuModel.Buttons.ToList();
            }

            // A negative index appends, and it does so even in the seasons menu, because this
            // check comes first.
            if (indexInList < 0)
            {
                // Default case we add at last position
                buttonList.Add(selected);
            }
            else if (menu.MenuModel.Code == MenuCode.TvShowSeasonsMenu)
            {
                // If this is Tvshowseason take episode and order by it
                var episodeOrder = buttonList.Select(k => int.Parse(k.Episode.Split('x')[1]))
                    .OrderBy(x => x)
                    .ToList()
                    .FindIndex(k => k > int.Parse(selected.Episode.Split('x')[1]));
                // The index is taken from the sorted episode numbers after the x. Example:
                // existing 1x01, 1x02 and 1x04 with new 1x03 sort to [1,2,4], the first number
                // above 3 is at index 2, so the button is inserted at position 2. When no number
                // is larger, it is appended.
                if (episodeOrder < 0)
                {
                    buttonList.Add(selected);
                }
                else
                {
                    buttonList.Insert(episodeOrder, selected);
                }
            }
            else
            {
                // Otherwise we add at specific position
                buttonList.Insert(Math.Min(indexInList, buttonList.Count), selected);
            }

            // The whole array is replaced, so components holding the old array do not see the
            // change until the menu refreshes.
            menu.MenuModel.Buttons = buttonList.ToArray();
        }

        /// <summary>
        /// Removes a button by id from every open menu with the given id, including their
        /// CurrentOrdering. It returns true only when some menu's button count actually dropped.
        /// </summary>
        public bool DeleteButton(Button selected, Guid menuId)
        {
            var refreshM = false;

            var menusThatNeedsUpdate = MenuManagerComponent.Instance.GetMenusFromId(menuId);
            foreach (var menu in menusThatNeedsUpdate)
            {
                if (menu.MenuModel.Buttons == null || !menu.MenuModel.Buttons.Any()) continue;

                var nb = menu.MenuModel.Buttons.Length;
                menu.MenuModel.Buttons = menu.MenuModel.Buttons.Where(button => button.Id != selected.Id).ToArray();
                // CurrentOrdering is cleaned as well, so ordered menus stop drawing the removed
                // button.
                menu.CurrentOrdering?.RemoveAll(button => button.Id == selected.Id);

                if (nb > menu.MenuModel.Buttons.Length)
                {
                    refreshM = true;
                }
            }

            return refreshM;
        }

        /// <summary>
        /// Replaces the first button with the same id in the menu model and in CurrentOrdering,
        /// then asks the menu to redraw that single button.
        /// </summary>
        public void UpdateButton(Button selected, BaseMenuComponent menu, int indexInList)
        {
            if (menu == null || menu.MenuModel.Buttons == null) return;

            for (var i = 0; i < menu.MenuModel.Buttons.Length; ++i)
            {
                if (menu.MenuModel.Buttons[i].Id == selected.Id)
                {
                    menu.MenuModel.Buttons[i] = selected;
                    break;
                }
            }
            // Menus that keep their order (the home, the synopsis) draw CurrentOrdering as it is.
            menu.CurrentOrdering = menu.CurrentOrdering?.Select(button => button.Id == selected.Id ? selected : button).ToList();

            // The redraw happens even when no button matched the id.
            StartCoroutine(menu.AskToRefreshButtonCoroutine(selected));
        }

        public void SwapCollection()
        {
            StartCoroutine(SwapCollectionCoroutine());
        }

        /// <summary>
        /// Show all collections that we can access
        /// </summary>
        public IEnumerator SwapCollectionCoroutine()
        {
            // Re-authenticates and shows the collections the user can access. Choosing a different
            // one switches to it. The overlay covers the whole flow and is removed in the finally
            // block.
            LoadingOverlayComponent overlay = null;
            yield return
                 Prefabs.Instance.InstanciatePopupComponentWithGrid<LoadingOverlayComponent>("ContextualViews/PopupWindows/LoadingOverlay",
                     result => overlay = result);

            if (overlay == null) yield break;

            _overlay = overlay;

            AuthResult auth = null;
            yield return ValvatroClient.Auth(ValvatroBusiness.Instance.Configuration.Email, ValvatroBusiness.Instance.Configuration.AuthKey,
                result => auth = result);
            // Every exit inside the try, including the early return on a failed auth, reaches the
            // finally, which destroys the overlay.
            try
            { 
            if (auth == null || auth.Products == null || !ErrorCode.OK.Equals(auth.ErrorCode))
                {
                    yield break;
                }
                ValvatroBusiness.Instance.RoleNames = auth.RoleNames;


            // Rebuild collections available for user
            if(auth.CollectionInfos != null && auth.CollectionInfos.Length > 0)
                {
                // The map is rebuilt only when the reply lists collections, so an empty list keeps
                // the earlier entries. A duplicate collection key makes Dictionary.Add throw, and
                // the finally block still removes the overlay.
                _userCollections.Clear();
                foreach(var collectionInfo in auth.CollectionInfos)
                {
                    _userCollections.Add(collectionInfo.Collection, Collection.From(collectionInfo));
                }
            }

                #region Collections Selection

                OutlinedChoicesPopupComponent outlinedChoicesPopupComponent = null;
                yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<OutlinedChoicesPopupComponent>(
                    "ContextualViews/FoldersManager/OutlinedChoicesPopup",
                    component => outlinedChoicesPopupComponent = component);

                // The choices are the collection aliases in dictionary order.
                outlinedChoicesPopupComponent.Init("Connect.Collection", _userCollections.Values.Select(k => k.Alias).ToList(), null);
                // The alias chosen by the user is mapped back to its collection key.
                // SingleOrDefault throws when two collections share that alias.
                outlinedChoicesPopupComponent.OnConfirm += k => GoToCollection(_userCollections.Where(z => z.Value.Alias == k).SingleOrDefault().Key);
                yield return outlinedChoicesPopupComponent.WaitForClose();

                #endregion
            }
            finally
            {
                Destroy(_overlay.gameObject);
            }
        }

        /// <summary>
        /// Close this collection and launch a new quick login
        /// </summary>
        /// <param name="collection">server selected</param>
        private void GoToCollection(string collection)
        {
            // Choosing the current collection does nothing.
            if (ValvatroBusiness.Instance.Collection == collection) return;

            ValvatroBusiness.Instance.Configuration.IsOffline = false;
            ValvatroBusiness.Instance.Configuration.ForceSelectServer = false;
            ValvatroBusiness.Instance.Configuration.LastCollectionUsed = collection;

            // The alias is stored before the save, so the reinstantiated controller can show the
            // new collection's alias.
            UpdateCollectionAlias(collection);

            ValvatroBusiness.Instance.SaveConfiguration();
            RootController.Instance.ReinstanciateValvatroController();
        }

        /// <summary>
        /// A collection key not in _userCollections leaves the stored alias unchanged.
        /// </summary>
        private void UpdateCollectionAlias(string collectionInput)
        {
            if (_userCollections.ContainsKey(collectionInput))
            {
                ValvatroBusiness.Instance.Configuration.LastCollectionUsedAlias = _userCollections[collectionInput].Alias;
            }
        }

        #region Parental/Children Control

        public void SwitchChildrenMode(bool enable)
        {
            StartCoroutine(SwitchChildrenModeCoroutine(enable));
        }

        /// <summary>
        /// Turning children mode on needs no code. Turning it off needs the parental PIN, and when
        /// no code exists yet the user is asked to create one first.
        /// </summary>
        public IEnumerator SwitchChildrenModeCoroutine(bool enable)
        {
            if (enable)
            {
                ValvatroBusiness.Instance.ActiveParentalControl(true);
            }
            else
            {
                // When no code exists, the user registers one, and parental control is switched on
                // when a code now exists and off otherwise. This branch returns before the home
                // refresh below.
                if (!ValvatroBusiness.Instance.IsParentalControlConfigured)
                {
                    yield return RegisterParentalCodeCoroutine();
                    ValvatroBusiness.Instance.ActiveParentalControl(ValvatroBusiness.Instance.IsParentalControlConfigured);
                    yield break;
                }

                SimpleFlexiblePinCodeComponent pin = null;
                yield return
                    Prefabs.Instance.InstanciatePopupComponentWithGrid<SimpleFlexiblePinCodeComponent>(
                        "ContextualViews/PopupWindows/OutlinedSimpleFlexiblePinCodePopup",
                        result => pin = result);

                if (pin == null) yield break;

                // A correct PIN turns parental control off and closes the popup. A wrong PIN
                // resets the popup with an error so the user can retry.
                pin.Init("ParentalControl.EnterPin", "ParentalControl.UnlockParentalControlDisclaimer",
                    "ParentalControl.ConnectAsChild", result =>
                    {
                        if (ValvatroBusiness.Instance.CheckParentalCode(result))
                        {
                            ValvatroBusiness.Instance.ActiveParentalControl(false);
                            pin.DestroyThis();
                        }
                        else
                        {
                            pin.Reset("ParentalControl.WrongCode");
                        }
                    });

                // Cancel only closes the popup and leaves parental control as it is. The home menu
                // is still refreshed after the close.
                pin.OnCancel += () =>
                {
                    pin.DestroyThis();
                };

                yield return pin.WaitForClose();
            }

            // The showcase menu is refetched so it matches the new mode, and navigation returns to
            // the home menu.
            StartCoroutine(MenuManagerComponent.Instance.MainShowcaseMenuComponent?.AskMenuFromServerCoroutine());
            MenuManagerComponent.Instance.GoToHomeMenu();
        }

        public void RegisterParentalCode()
        {
            StartCoroutine(RegisterParentalCodeCoroutine());
        }

        /// <summary>
        /// Lets the user create a parental code. Cancelling sets the code to null. The settings are
        /// saved after the popup closes, whatever the outcome.
        /// </summary>
        public IEnumerator RegisterParentalCodeCoroutine()
        {
            SimpleFlexiblePinCodeComponent pin = null;
            yield return
                Prefabs.Instance.InstanciatePopupComponentWithGrid<SimpleFlexiblePinCodeComponent>(
                    "ContextualViews/PopupWindows/OutlinedSimpleFlexiblePinCodePopup",
                    result => { pin = result; });

            if (pin == null) yield break;

            pin.Init("ParentalControl.SetupParentalCode", "ParentalControl.SetupParentalCodeDisclaimer",
                "Button.Cancel", pin.OnCodeComplete);

            // Closing through cancel clears any code, so IsParentalControlConfigured stays false
            // for the callers that check it afterwards.
            pin.OnCancel += () =>
            {
                ValvatroBusiness.Instance.SetParentalCode(null);
                pin.DestroyThis();
            };

            yield return pin.WaitForClose();
            yield return ValvatroClient.SaveSettings(k => { });
        }

        #endregion

        #region Virtual Remote

        /// <summary>
        /// Calls HideOrShow(false) on the virtual remote, which must already be set.
        /// </summary>
        public void ShowVirtualRemote()
        {
            VirtualRemote.HideOrShow(false);
        }

        #endregion

        /// <summary>
        /// Cancels the local internal scan when needed, asks the server to cancel its scas task
        /// without waiting on a reply callback, then refreshes the task notificator if one exists.
        /// </summary>
        public IEnumerator CancelScasTask()
        {
            ClientTasksController.Instance.CancelInternalScanIfNecessary();
            yield return ValvatroClient.CancelScasTask(null);
            TaskNotificatorComponent.Instance?.AskToRefresh();
        }

        ///<summary>
        /// Verify if the current menu is a synopsis or not.
        ///</summary>
        public bool IsSynopsisOpened()
        {
            // Every step is null-conditional, so a missing navigation controller or active view
            // also counts as no synopsis.
            if (NavigationController.Instance?.CurrentActiveView?.GetComponent<SynopsisComponent>() == null)
            {
                return false;
            }
            return true;
        }

        #region Trial Mode

        public bool NeedToDisplayTrialTip { get; set; }

        public void StartTrialTipWithDelay(int seconds)
        {
            StartCoroutine(DelayTrialTipAtStart(seconds));
        }

        /// <summary>
        /// Shows the trial limit popup after the given delay, with no callback.
        /// </summary>
        private IEnumerator DelayTrialTipAtStart(int seconds)
        {
            yield return new WaitForSeconds(seconds);
            StartCoroutine(Prefabs.Instance.InstanciatePopupComponentWithGrid<TrialLimitPopupComponent>(
                "ContextualViews/PopupWindows/OutlinedTrialLimitPopup", null));
        }

        #endregion

        #region Favourite scenes

        /// <summary>
        /// When the previous menu is a synopsis, that synopsis shows its own favourite scenes.
        /// Otherwise the favourite scenes menu for the movie button is loaded.
        /// </summary>
        public void ShowFavouriteScenesFromItem(Button movieButton)
        {
            if (MenuManagerComponent.Instance.IsPreviousMenuASynopsis())
            {
                (MenuManagerComponent.Instance.LastMenuComponent as SynopsisComponent).ShowFavouriteScenes();
                return;
            }

            StartCoroutine(MenuManagerComponent.Instance.LoadFavouriteScenesMenu(movieButton, null));
        }

        public void PlayFavouriteScene(FavouriteSceneButton favouriteSceneButton)
        {
            StartCoroutine(PlayFavouriteSceneCoroutine(favouriteSceneButton));
        }

        /// <summary>
        /// The last menu is cast to FavouriteScenesMenuComponent. When another menu is on top the
        /// cast throws, and the coroutine ends without playing.
        /// </summary>
        private IEnumerator PlayFavouriteSceneCoroutine(FavouriteSceneButton favouriteSceneButton)
        {
            yield return
                ((FavouriteScenesMenuComponent)
                    MenuManagerComponent.Instance.LastMenuComponent).PlayFavouriteScene(favouriteSceneButton);
        }

        public void CreateFavouriteScene()
        {
            StartCoroutine(CreateFavouriteSceneCoroutine());
        }

        private IEnumerator CreateFavouriteSceneCoroutine()
        {
            // This is the only favourite-scene action that checks the menu code before the cast.
            // The others rely on being called from that menu.
            if (MenuManagerComponent.Instance == null || MenuManagerComponent.Instance.LastMenuComponent.MenuModel.Code != MenuCode.FavouriteScenesMenu) yield break;
            yield return
                ((FavouriteScenesMenuComponent)
                    MenuManagerComponent.Instance.LastMenuComponent).CreateFavouriteSceneCoroutine();
        }

        public void AssociateFavouriteScene(FavouriteSceneButton favouriteSceneButton)
        {
            StartCoroutine(AssociateFavouriteSceneCoroutine(favouriteSceneButton));
        }

        /// <summary>
        /// Forwards the button to the favourite scenes menu, with the same cast as
        /// PlayFavouriteSceneCoroutine.
        /// </summary>
        private IEnumerator AssociateFavouriteSceneCoroutine(FavouriteSceneButton favouriteSceneButton)
        {
            yield return
                ((FavouriteScenesMenuComponent)
                    MenuManagerComponent.Instance.LastMenuComponent).AssociateFavouriteSceneCoroutine(
                    favouriteSceneButton);
        }

        public void DeleteFavouriteScene(FavouriteSceneButton favouriteSceneButton)
        {
            StartCoroutine(DeleteFavouriteSceneCoroutine(favouriteSceneButton));
        }

        /// <summary>
        /// Forwards the delete to the favourite scenes menu component, with the same cast as
        /// PlayFavouriteSceneCoroutine.
        /// </summary>
        private IEnumerator DeleteFavouriteSceneCoroutine(FavouriteSceneButton favouriteSceneButton)
        {
            yield return
                ((FavouriteScenesMenuComponent)
                    MenuManagerComponent.Instance.LastMenuComponent).DeleteFavouriteSceneCoroutine(favouriteSceneButton);
        }

        public void RenameFavouriteScene(FavouriteSceneButton favouriteSceneButton)
        {
            StartCoroutine(RenameFavouriteSceneCoroutine(favouriteSceneButton));
        }

        /// <summary>
        /// Forwards the rename to the favourite scenes menu component, with the same cast as
        /// PlayFavouriteSceneCoroutine.
        /// </summary>
        private IEnumerator RenameFavouriteSceneCoroutine(FavouriteSceneButton favouriteSceneButton)
        {
            yield return
                ((FavouriteScenesMenuComponent)
                    MenuManagerComponent.Instance.LastMenuComponent).RenameFavouriteSceneCoroutine(favouriteSceneButton);
        }

        #endregion

        #region Scan
        public void PreloadPostersInCacheAndScan()
        {
            StartCoroutine(PreloadPostersInCacheAndScanCoroutine());
        }

        /// <summary>
        /// Runs the poster preload task to the end, then may start a silent scan.
        /// </summary>
        public IEnumerator PreloadPostersInCacheAndScanCoroutine()
        {
            // Check if posters that were requested when offline are in cache.
            // If not, put posters in cache.
            var preloadPosterTask = gameObject.AddComponent<PreloadPostersTask>();

            yield return preloadPosterTask.Run();

            // Only Server, Standalone and ReadOnly modes scan here. Any other behaviour stops
            // after the preload.
            switch (ValvatroBusiness.Instance.CurrentBehaviour)
            {
                case ValvatroBehaviourModeEnum.Server:
                case ValvatroBehaviourModeEnum.Standalone:
                case ValvatroBehaviourModeEnum.ReadOnly:
                    // The scan needs all three: the app is online, scan-at-launch is enabled, and
                    // at least one folder is configured. It runs silently, so the task list does
                    // not open.
                    if (!ValvatroBusiness.Instance.Configuration.IsOffline && ValvatroBusiness.Instance.Settings.ScanAtLauch && ValvatroBusiness.Instance.Settings.Folders.Any())
                    {
                        Scan(true);
                    }
                    break;
            }
        }
        #endregion
    }
}
