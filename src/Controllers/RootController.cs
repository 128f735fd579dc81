/*
 * Acts as the long-lived root behaviour of the app. Awake publishes it as Instance, and the Start
 * coroutine builds the ValvatroController from a prefab, picks the culture, runs the first-start
 * language prompt and the global alert check, then launches the chain that loads the menu bar and
 * checks for updates before enabling the controller. Once ready, Update drains queued coroutines,
 * measures inactivity and drives a sleep state machine that shows a regular or tradeshow screen
 * saver and hides opaque canvases until input returns. It also offers support contact, language
 * selection, fullscreen and asset-unloading helpers that other code reaches through Instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using Assets.Scripts.Business;
using Assets.Scripts.Business.Pictures;
using Assets.Scripts.Components;
using Assets.Scripts.Components.Alert;
using Assets.Scripts.Components.MenuBar;
using Assets.Scripts.Components.Popups;
using Assets.Scripts.Components.ScreenSaver;
using Assets.Scripts.Components.StatusMessage;
using Assets.Scripts.Components.Update;
using Assets.Scripts.Controllers.Applications;
using Assets.Scripts.Controllers.ToolTips;
using Assets.Scripts.Framework;
using Assets.Scripts.Helpers;
using Assets.Scripts.Helpers.DeviceHelpers;
using Assets.Scripts.Helpers.ScreenHelpers;
using Assets.Scripts.Helpers.UpdateHelpers;
using Assets.Scripts.UI;
using Ionic.Zip;
using JetBrains.Annotations;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using JsonFx.Json;

namespace Assets.Scripts.Controllers
{
    public class RootController : MonoBehaviour
    {
	    /// <summary>
	    /// Seconds of inactivity before sleep when tradeshow mode is off; only read through
	    /// SleepTrigger.
	    /// </summary>
	    private int _sleeptrigger = 600;
	    private const int TradeShowSleepTrigger = 60;  // in trade mode, sleep trigger is always 60s

	    public event Action OnRefreshOverscan;
	    public EventSystem EventSystem;
		[SerializeField]
		private KeyListenerComponent _keyListener;
		public Camera MainCamera;
		public GameObject SpriteBackgroundContainer;
		private bool _wasNotFullscreen;
		/// <summary>
		/// Stays false until Start has run its whole sequence, and Update does nothing before then,
		/// so inactivity and fullscreen tracking begin only after startup.
		/// </summary>
		private bool _isReady;
		/// <summary>
		/// Assigned in Awake; a later RootController would replace it.
		/// </summary>
		public static RootController Instance { get; private set; }
		public StandaloneInputModule StandaloneInputModule { get; set; }

		[SerializeField] private GameObject _valvatroControllerPrefab;
		public KeyListenerComponent KeyListener { get { return _keyListener; } }

		private UnityEvent _onSwitchFullScreenMode;
		private Resolution? _currentResolution;
		/// <summary>
		/// Starts true so that, if the first ready frame finds the app windowed, the windowed
		/// branch of Update runs once and clamps the window.
		/// </summary>
		private bool _appPreviouslyInFullscreen = true;
		/// <summary>
		/// Returns 60 whenever the configuration enables the tradeshow screen saver, otherwise
		/// _sleeptrigger. CheckActivity reads it every frame, so a configuration change takes
		/// effect on the next frame.
		/// </summary>
		public int SleepTrigger
		{
			get
			{
				if(ValvatroBusiness.Instance.Configuration.UseTradeshowScreenSaver)
					return TradeShowSleepTrigger;

				return _sleeptrigger;
			}
		}

		/// <summary>
		/// Created lazily so callers can add listeners without a null check; assigning replaces the
		/// event and drops its listeners.
		/// </summary>
		public UnityEvent OnSwitchFullScreenMode
		{
			get
			{
				if (_onSwitchFullScreenMode == null)
				{
					_onSwitchFullScreenMode = new UnityEvent();
				}

				return _onSwitchFullScreenMode;
			}
			set { _onSwitchFullScreenMode = value; }
		}

		public AbstractContextualBarComponent MenuBar { get; set; }
		public AbstractApplicationController CurrentApplication { get; set; }

		/// <summary>
		/// Cycle: Awake, FallingAsleep (set by CheckActivity), NearlySleeping (saver being built),
		/// Sleeping, Awaking (input seen), NearlyAwake, back to Awake. The Nearly states stop the
		/// sleep screen code from starting a second saver while one is in progress.
		/// </summary>
		private SleepState _sleepState = SleepState.Awake;
		private ScreenSaverComponent _screenSaver;
		/// <summary>
		/// Canvas groups that were fully opaque when sleep began; they go to alpha 0 while sleeping
		/// and back to 1 on wake, so partly transparent groups are left as they were.
		/// </summary>
		private List<CanvasGroup> _canvasToShowAfterSleep;
		/// <summary>
		/// Created on first AddCoroutine and emptied by Update each frame.
		/// </summary>
		private Queue<IEnumerator> _coroutineQueue;
		/// <summary>
		/// Seconds since the last key press or mouse movement, grown by Time.deltaTime in
		/// CheckActivity.
		/// </summary>
		private float _inactivityTime;
		private int _fastRateIndex;

		private DateTime _lastCheckInternet;

		public RipAudioCodecNasHelper RipAudioCodecHelper { get; private set; }

		private TradeshowScreenSaverComponent _tradeshowPage;
	    public ExternalScreenSaverManagerComponent ExternalScreenSaverManagerComponent=null;
	
		/// <summary>
		/// While the current view forbids it, CheckActivity returns at once, so the timer neither
		/// grows nor resets and no sleep or wake transition happens.
		/// </summary>
		public bool ForbidScreenSaver { get {
				return NavigationController.Instance.IsCurrentViewForbidsScreenSaver();
			} }

        /// <summary>
        /// Subscribes RefreshOverscan here so any TriggerRefreshOverscan call rescales the
        /// sections.
        /// </summary>
        private void Awake()
        {
            Instance = this;
			LanguageLoader.LoadRessource();
			OnRefreshOverscan += RefreshOverscan;
        }

	    /// <summary>
	    /// Unity runs Start as a coroutine, so each yield return waits for the nested step. The
	    /// controller is built first because it calls ValvatroBusiness.Reset before the
	    /// configuration below is read.
	    /// </summary>
	    private IEnumerator Start()
	    {
            UnityEngine.Screen.fullScreen = true;
            InstanciateValvatroController();
            ScreenHelper.ScreenDpi = UnityEngine.Screen.dpi;
            // Forces 1920x1080 fullscreen; Update restores this size after any mode switch that
            // finds a larger screen.
            UnityEngine.Screen.SetResolution(1920, 1080, true);
            _isReady = false;
            InstanciateManagers();

            //Clear download cache
            ClearDownloadCache();

            // Each wake from Sleeping in CheckActivity calls this and starts another update check.
            OnEndSleepEvent = () =>
            {
                StartCoroutine(UpdateHelper.Instance.CheckUpdateCoroutine());
            };

            RipAudioCodecHelper = new RipAudioCodecNasHelper();

            gameObject.AddComponent<TooltipController>();

            _canvasToShowAfterSleep = new List<CanvasGroup>();
            
            ExternalScreenSaverManagerComponent
                = gameObject.GetComponent<ExternalScreenSaverManagerComponent>();
            DeviceHelper.Instance.SetScreenAutoRotate();

            Debug.IsDebugBuild = false;

			// Si aucune langue n'est enregistré prendre US
			if (string.IsNullOrEmpty(ValvatroBusiness.Instance.Configuration.LastCultureUsed))
			{
				// Used only when no culture was saved; CheckFirstStart then asks the user and may
				// replace it.
				LanguageContext.Instance.Culture = CultureInfo.CreateSpecificCulture("en-US");
			}
			else
			{				
				LanguageContext.Instance.Culture = CultureInfo.CreateSpecificCulture(ValvatroBusiness.Instance.Configuration.LastCultureUsed);
			}

			// Affichage du sélecteur de langue en premier lancement

			yield return CheckFirstStart();

			// The alert needs the network, so it is skipped when no internet is reported.
			if(NoInternetWarnerComponent.Instance.IsInternetActive)
				yield return CheckGlobalAlertMessage();

			// StartApplication only launches its coroutine, so _isReady becomes true before the
			// menu bar and update check have finished.
			StartApplication();

			_isReady = true;
        }



		/// <summary>
		/// The body's first line must be "#GlobalAlert" followed by an integer: "#GlobalAlert12"
		/// gives index 12. The popup shows only when that index exceeds LastGlobalAlertIndex, and
		/// Prepare gets the whole body and the index. A download error, empty body, missing header,
		/// unparsable or stale index ends the check without any message to the user.
		/// </summary>
		System.Collections.IEnumerator CheckGlobalAlertMessage()
		{
			string url = "https://alerts.example/GlobalAlert";   
			byte[] buffer = null;
			string content = null;

			try
			{
				buffer = new WebRequestHelper().GetData(url);
				content = System.Text.Encoding.GetEncoding("UTF-8").GetString(buffer);
			}
			catch (System.Exception e)
			{
				// A failed download leaves buffer null, which the next check turns into a quiet
				// exit.
				Debug.LogError("Failed to retrieve CloudStatus from " + url + ". Exception : " + e.Message);
			}

			if (buffer == null || string.IsNullOrWhiteSpace(content))
			{
				yield break;
			}

			// Splitting on '\n' alone leaves a trailing '\r' on the first line; int.TryParse
			// accepts trailing whitespace, so "#GlobalAlert3\r" still parses as 3.
			string[] lines = content.Split(new char[] { '\n' });
			if (!lines.First().StartsWith("#GlobalAlert"))
			{
				yield break;
			}

			string indexStr = lines.First().Substring("#GlobalAlert".Length);

			if (string.IsNullOrWhiteSpace(indexStr))
			{
				yield break;
			}

			int index;

			if (!int.TryParse(indexStr, out index))
			{
				yield break;
			}

			// An index already seen is skipped: saved 5 with fetched 5 shows nothing, fetched 6
			// shows the popup.
			if (index <= ValvatroBusiness.Instance.Configuration.LastGlobalAlertIndex)
			{
				yield break;
			}

			GlobalAlertComponent warningComp = null;
			yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<GlobalAlertComponent>("ContextualViews/PopupWindows/GlobalAlertView", result => { warningComp = result; });
			if (warningComp == null)
			{
				yield break;
			}

			warningComp.Prepare(content, index);
			// Waiting here keeps Start from reaching StartApplication until the alert is closed.
			yield return warningComp.WaitForClose();
		}

		/// <summary>
		/// Asks for confirmation first; only the SendMail button starts ContactSupportProcess,
		/// Return just closes.
		/// </summary>
		public void ContactSupport()
		{
			StartCoroutine(ContactSupportCoroutine());
		}

		private IEnumerator ContactSupportCoroutine()
		{
			SimpleFlexibleQuestionPopupComponent confirmPop = null;

			yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<SimpleFlexibleQuestionPopupComponent>("ContextualViews/PopupWindows/OutlinedSimpleFlexibleQuestionPopup", result => { confirmPop = result; });

			if (confirmPop == null)
			{
				yield break;
			}

			Assets.Scripts.Models.Popups.SimpleFlexibleQuestionButtonModel[] buttons =
				new Assets.Scripts.Models.Popups.SimpleFlexibleQuestionButtonModel[]
				{
					new Assets.Scripts.Models.Popups.SimpleFlexibleQuestionButtonModel
					{
						AnswerValue = "Button.SendMail",
						OnSelected = new UnityAction(() => {
							StartCoroutine(ContactSupportProcess());
						})
					},
					new Assets.Scripts.Models.Popups.SimpleFlexibleQuestionButtonModel
					{
						DefaultSelected = true,
						AnswerValue = "Button.Return",
					}
				};

			// Init returns without waiting, so the coroutine ends while the popup stays open and
			// the button callbacks do the work.
			confirmPop.Init(buttons, "ContactSupport.Title", "ContactSupport.Disclaimer", new UnityAction(confirmPop.DestroyThis));
		}

		/// <summary>
		/// Starts from a fresh result, so if the callback never runs, that object's ErrorCode
		/// decides. A null result or any code other than NoError shows the failure notice.
		/// </summary>
		public IEnumerator ContactSupportProcess()
		{
			ContactSupportResult contactSupportResult = new ContactSupportResult();
			
			yield return ValvatroCloudClient.ContactSupport(result => { contactSupportResult = result; });

			if (contactSupportResult == null || contactSupportResult.ErrorCode != ErrorCode.NoError)
			{
				NotificatorComponent.Instance.Show("ContactSupport.Failed", NotificationType.Error);
			}

			else
			{
				NotificatorComponent.Instance.Show("ContactSupport.Success", NotificationType.Information);
			}
		}

		private void OnApplicationPause(bool pause)
		{
		}


		private IEnumerator InstanciateMenuBar()
		{
			var assetPath = "ContextualViews/Crossbar/CrossBar";

			// Cleared first so a failed load leaves MenuBar null instead of pointing at a previous
			// bar.
			MenuBar = null;
		
			// The bar is parented to the controller's ForegroundSection, so the ValvatroController
			// must exist before this runs.
			yield return Prefabs.Instance.InstanciateAssetBundleView<AbstractContextualBarComponent>(assetPath, ValvatroController.Instance.ForegroundSection, result => { MenuBar = result;});
		}

		/// <summary>
		/// Awake subscribes RefreshOverscan, so this always runs at least that handler.
		/// </summary>
		public void TriggerRefreshOverscan()
		{
			if (OnRefreshOverscan != null)
				OnRefreshOverscan();
		}

		/// <summary>
		/// Scales the application's sections by the saved overscan ratio.
		/// </summary>
		private void RefreshOverscan()
		{
			// A ratio of 0.95 scales each of the four sections to 95% in x and y while z stays 1.
			float ratio = ValvatroBusiness.Instance.Configuration.OverscanRatio;
			// CurrentApplication is set to a ValvatroController by InstanciateValvatroController
			// just before it calls this.
			var application = (ValvatroController)CurrentApplication;
			foreach (var section in new[] { application.PopupSection, application.MenuSection, application.ForegroundSection, application.ModulesSection })
				section.transform.localScale = new Vector3(ratio, ratio, 1);
		}



		#region Fullscreen/Windowed Mode

		/// <summary>
		/// Update sees the mode change on a ready frame and clamps the resolution if needed.
		/// </summary>
		public void ToggleFullscreen()
		{
			UnityEngine.Screen.fullScreen = !UnityEngine.Screen.fullScreen;
		}

		/// <summary>
		/// Application.Quit has no effect in the Unity editor.
		/// </summary>
		public void ExitApp()
		{
			Application.Quit();
		}

		#endregion

		#region Application Management

		/// <summary>
		/// The manager is added to this object, so it lives as long as the root.
		/// </summary>
		private void InstanciateManagers()
		{
			gameObject.AddComponent<ValvatroPictureDownloadManager>();
		}

		public void StartApplication()
		{
			StartCoroutine(StartApplicationCoroutine());
		}

		/// <summary>
		/// Runs as a chain: the menu bar exists before the update check, and the ValvatroController
		/// is enabled only after both finish, so the application starts once its bar and any
		/// pending update are handled.
		/// </summary>
		private IEnumerator StartApplicationCoroutine()
		{
			yield return InstanciateMenuBar();
			yield return UpdateHelper.Instance.CheckUpdateCoroutine();
			// Enabling the controller is the last step, after the bar exists and the update check
			// returns.
			CurrentApplication.enabled = true;
		}
		#endregion

		private bool IsAppInFullscreen()
		{
			// Any mode but Windowed, exclusive or borderless, counts as fullscreen.
			return (UnityEngine.Screen.fullScreenMode != UnityEngine.FullScreenMode.Windowed);
		}


		// Update is called once per frame
		void Update ()
		{
			// Even coroutines queued through AddCoroutine wait until Start has completed.
			if (!_isReady)
				return;

			// Queued coroutines start first, then inactivity is measured, then the sleep screen
			// code acts on any transition CheckActivity made in this same frame.
			StartCoroutinesInQueue();
			CheckActivity();

			ShowSleepingScreen();

			// Check fullscreen mode
			if (IsAppInFullscreen() && !_appPreviouslyInFullscreen)
			{
				// Only a screen larger than 1920x1080 in either dimension is reset; smaller sizes
				// are kept. Tracking the previous mode makes each branch run once per switch, not
				// every frame.
				if (UnityEngine.Screen.width > 1920 || UnityEngine.Screen.height > 1080)
					UnityEngine.Screen.SetResolution(1920, 1080, true);

				_appPreviouslyInFullscreen = true;
			}
			else if (!IsAppInFullscreen() && _appPreviouslyInFullscreen)
			{
				// Leaving fullscreen clamps the same way but stays windowed.
				if (UnityEngine.Screen.width > 1920 || UnityEngine.Screen.height > 1080)
					UnityEngine.Screen.SetResolution(1920, 1080, false);

				_appPreviouslyInFullscreen = false;
			}
		}

        private void CheckActivity()
        {
            if (ForbidScreenSaver)
                return;

            // Any key press or mouse movement counts as activity; mouse movement is only consulted
            // when a NavigationController instance exists.
            var isClicking = Input.anyKeyDown ||
                             (NavigationController.Instance != null &&
                              InputsController.Instance.HasMouseMovedThisFrame);
                
            

	        if (isClicking)
	        {
		        // Any activity resets the timer, but only Sleeping reacts, moving to Awaking so
		        // the sleep screen code tears the saver down; input during the Nearly states just
		        // resets the timer.
		        _inactivityTime = 0;
		        switch (_sleepState)
		        {
					case SleepState.Sleeping:
						if (OnEndSleepEvent != null)
							OnEndSleepEvent();
						_sleepState = SleepState.Awaking;
						break;
			        default:
				        break;
		        };

		        return;
	        }
            

            // Only the Awake state moves to FallingAsleep; in every other state the timer keeps
            // growing until input resets it. With the 60 second tradeshow trigger, the first frame
            // where the timer exceeds 60 starts the saver.
            if (_inactivityTime > SleepTrigger && _sleepState == SleepState.Awake)
            {
                _sleepState = SleepState.FallingAsleep;
            }
            else
            {
                _inactivityTime += Time.deltaTime;
            }
        }

	    /// <summary>
	    /// Deferred: Update starts the coroutine on this object, never before Start has completed.
	    /// </summary>
	    public void AddCoroutine(IEnumerator coroutine)
	    {
		    if (_coroutineQueue == null)
			    _coroutineQueue = new Queue<IEnumerator>();

		    _coroutineQueue.Enqueue(coroutine);
	    }

	    private void StartCoroutinesInQueue()
	    {
		    if (_coroutineQueue != null && _coroutineQueue.Count > 0)
		    {
			    while (_coroutineQueue.Count > 0)
			    {
				    IEnumerator coroutine = _coroutineQueue.Dequeue();
				    StartCoroutine(StartQueuedCoroutine(coroutine));
			    }
		    }
	    }

	    /// <summary>
	    /// Running on this object means StopAllCoroutines in InstanciateUpdateController stops
	    /// these too.
	    /// </summary>
	    private IEnumerator StartQueuedCoroutine(IEnumerator coroutine)
	    {
		    yield return coroutine;
	    }

		/// <summary>
		/// Rebuilds the controller from its prefab and reruns the menu bar and update chain, as at
		/// startup.
		/// </summary>
		public void ReinstanciateValvatroController()
		{
			InstanciateValvatroController();

			StartApplication();
		}

		/// <summary>
		/// Unity's Destroy takes effect at the end of the frame, so the old and new controllers
		/// briefly coexist. The quit callback and overscan scale go on the new instance.
		/// </summary>
		public void InstanciateValvatroController()
		{
			ValvatroBusiness.Reset();

			if (CurrentApplication != null)
				MonoBehaviour.Destroy(CurrentApplication.gameObject);

			CurrentApplication =
				GUIHelper.Instanciate(_valvatroControllerPrefab, gameObject).GetComponent<ValvatroController>();
			CurrentApplication.OnExit = () => Application.Quit();
			RefreshOverscan();
		}

		/// <summary>
		/// Stops every coroutine on this object, including startup, queued and screen saver
		/// coroutines, before showing the updater.
		/// </summary>
		internal void InstanciateUpdateController(VersionInfo version, UpdateHelper updateHelper)
		{
			StopAllCoroutines();
			// A stopped unload would otherwise keep its flag and refuse every later unload.
			_isUnloadingResources = false;
			StartCoroutine(InstanciateUpdateControllerCoroutine(version, updateHelper));
		}

		private IEnumerator InstanciateUpdateControllerCoroutine(VersionInfo version, UpdateHelper updateHelper)
		{
			UpdaterViewComponent updaterViewComponent = null;

			yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<UpdaterViewComponent>("ContextualViews/PopupWindows/UpdaterView", result => { updaterViewComponent = result; });

			// If the updater view cannot be built, nothing else happens and the stopped coroutines
			// are not restarted.
			if (updaterViewComponent == null)
				yield break;

			updaterViewComponent.StartUpdateDownload(version, updateHelper);
		}

		public void OnWarning(string message)
		{
			NotificatorComponent.Instance.Show(message, NotificationType.Warning);
		}
		
		#region Idling Management
		// Listener for init end of sleep

		private void ShowPromoSleepingScreen()
		{
			// Tradeshow variant: on Awaking it kills the page and restores the hidden canvases
			// within one frame.
			if (_sleepState == SleepState.Awaking && _tradeshowPage != null)
			{
				_sleepState = SleepState.NearlyAwake;
				_tradeshowPage.Kill();

				foreach (var canvasGroup in _canvasToShowAfterSleep)
				{
					canvasGroup.alpha = 1;
				}

				_tradeshowPage = null;
				_sleepState = SleepState.Awake;
			}

			// The page loads asynchronously; NearlySleeping keeps this branch from starting a
			// second load while the coroutine waits.
			if (_sleepState == SleepState.FallingAsleep && _tradeshowPage == null)
			{
				_sleepState = SleepState.NearlySleeping;
				StartCoroutine(ShowPromoSleepingScreenCoroutine());
			}

		}

		private IEnumerator ShowPromoSleepingScreenCoroutine()
		{
			TradeshowScreenSaverComponent tradeshowcomponent = null;
			yield return Prefabs.Instance.InstanciateAssetBundleView<TradeshowScreenSaverComponent>("ContextualViews/ScreenSavers/TradeshowScreenSaver",
					ValvatroController.Instance.ForegroundSection, result =>
					{
						tradeshowcomponent = result;
					});

			// Going back to Awake with the timer still past the trigger makes CheckActivity set
			// FallingAsleep again next frame, so the load is retried.
			if (tradeshowcomponent == null)
			{
				_sleepState = SleepState.Awake;
				yield break;
			}

			_tradeshowPage = tradeshowcomponent;

			// Only canvases fully opaque now are hidden and remembered, so waking restores just
			// those.
			_canvasToShowAfterSleep.Clear();

			foreach (Canvas canvas in CurrentApplication.GetComponentsInChildren<Canvas>())
			{
				CanvasGroup group = canvas.GetComponent<CanvasGroup>();
				if (group != null && group.alpha >= 1)
				{
					_canvasToShowAfterSleep.Add(group);
					group.alpha = 0;
				}
			}

			_sleepState = SleepState.Sleeping;
		}

		/// <summary>
		/// Each frame acts on the sleep state; the regular saver is instantiated within the call,
		/// so NearlySleeping never outlasts one frame on this path.
		/// </summary>
		private void ShowSleepingScreen()
		{
			if (ValvatroBusiness.Instance.Configuration.UseTradeshowScreenSaver)
			{
				ShowPromoSleepingScreen();
				return;
			}

			if (_sleepState == SleepState.Awaking && _screenSaver != null)
			{
				_sleepState = SleepState.NearlyAwake;
				_screenSaver.Kill();
				_screenSaver = null;
				foreach (var canvasGroup in _canvasToShowAfterSleep)
				{
					canvasGroup.alpha = 1;
				}

				_sleepState = SleepState.Awake;
			}

			if (_sleepState == SleepState.FallingAsleep && _screenSaver == null)
			{
				_sleepState = SleepState.NearlySleeping;
				_screenSaver = GUIHelper.Instanciate(Prefabs.Instance.ScreenSaver, gameObject).GetComponent<ScreenSaverComponent>();
				_canvasToShowAfterSleep.Clear();
				// Without a current application no canvases are hidden, and waking then restores
				// nothing.
				if (CurrentApplication != null)
				{
					foreach (Canvas canvas in CurrentApplication.GetComponentsInChildren<Canvas>())
					{
						CanvasGroup group = canvas.GetComponent<CanvasGroup>();
						if (group != null && group.alpha >= 1)
						{
							_canvasToShowAfterSleep.Add(group);
							group.alpha = 0;
						}
					}
				}
				_sleepState = SleepState.Sleeping;
			}
		}
		#endregion

		/// <summary>
		/// Invoked by CheckActivity on the step from Sleeping to Awaking.
		/// </summary>
		public Action OnEndSleepEvent { get; set; }

		/// <summary>
		/// True only once the saver is fully up, not during FallingAsleep or NearlySleeping.
		/// </summary>
		public bool IsSleeping
		{
			get { return _sleepState == SleepState.Sleeping; }
		}
		#region Language

		/// <summary>
		/// With no saved culture, startup waits until a language is confirmed; the saved culture,
		/// if any, is then applied.
		/// </summary>
		private IEnumerator CheckFirstStart()
		{
			// Pas de langue enregistré
			if (string.IsNullOrEmpty(ValvatroBusiness.Instance.Configuration.LastCultureUsed))
			{
				yield return ShowLanguageSelect(false);

			}

			Assets.Scripts.Business.Configuration settings = ValvatroBusiness.Instance.Configuration;
			

			if (settings != null && !string.IsNullOrEmpty(settings.LastCultureUsed))
			{
				LanguageLoader.SetCultureInfo(CultureInfo.CreateSpecificCulture(settings.LastCultureUsed));
			}

		}

		/// <summary>
		/// Keys are culture names shown by native name. The loop reopens the selector until the
		/// confirmation's Yes callback sets confirm, so No or a failed confirmation shows the
		/// selector again.
		/// </summary>
		public IEnumerator ShowLanguageSelect(bool canCancel)
		{
			bool confirm = false;

			Popup popup = new Popup();
			Dictionary<string, object> dict = new Dictionary<string, object>();
			foreach (var lang in LanguageDictionary.GetQuickAccessOrderLanguages())
			   dict.Add(lang.Name, lang.NativeName);

			popup.Fill(dict, "Language");
			popup.SetSelectedKey(ValvatroBusiness.Instance.Configuration.LastCultureUsed, true);
			popup.OnCancel = null;

			while (!confirm)
			{
				popup.Show(canCancel);
				yield return popup.WaitForClose();
				yield return LanguageConfirmCoroutine(popup.SelectedKey, () => { confirm = true; });
			}
		}

		/// <summary>
		/// The choice is applied before asking, but only Yes saves the configuration and calls
		/// onCompleted.
		/// </summary>
		private IEnumerator LanguageConfirmCoroutine(string newKey, Action onCompleted)
		{

		    ValvatroBusiness.Instance.Configuration.LastCultureUsed = newKey;

			LanguageLoader.SetCultureInfo(CultureInfo.CreateSpecificCulture(ValvatroBusiness.Instance.Configuration.LastCultureUsed));

			SimpleFlexibleQuestionPopupComponent confirmPop = null;

			yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<SimpleFlexibleQuestionPopupComponent>("ContextualViews/PopupWindows/OutlinedSimpleFlexibleQuestionPopup", result => { confirmPop = result; });

			// Returning here never calls onCompleted, so ShowLanguageSelect reopens the selector.
			if (confirmPop == null)
			{
				yield break;
			}

			string headerKey = "Confirm";
			string headerTranslation = "Are you sure to choose this language ?";


			string buttonTrue = "Yes";
			string buttonFalse = "No";

            // Other cultures get the English text followed by the translation in the chosen
            // culture, such as "Yes - " plus the Button.Yes text, so both languages are readable.
            if (newKey != "en-US")
			{
				headerKey = headerKey + " - " + LocalizationComponent.TranslateText("LanguageSelect.ConfirmTitle", CultureInfo.CreateSpecificCulture(newKey));
				headerTranslation = headerTranslation + "\n" + LocalizationComponent.TranslateText("LanguageSelect.ConfirmDisclaimer", CultureInfo.CreateSpecificCulture(newKey));

				buttonTrue = buttonTrue + " - " + LocalizationComponent.TranslateText("Button.Yes", CultureInfo.CreateSpecificCulture(newKey));
				buttonFalse = buttonFalse + " - " + LocalizationComponent.TranslateText("Button.No", CultureInfo.CreateSpecificCulture(newKey));
            }

			Assets.Scripts.Models.Popups.SimpleFlexibleQuestionButtonModel[] confirmButtons =
				new Assets.Scripts.Models.Popups.SimpleFlexibleQuestionButtonModel[]
				{
					new Assets.Scripts.Models.Popups.SimpleFlexibleQuestionButtonModel
					{
						AnswerValue = buttonTrue,
						DefaultSelected = false,
						OnSelected = new UnityAction(() => {
						ValvatroBusiness.Instance.Configuration.LastCultureUsed = newKey;
						ValvatroBusiness.Instance.SaveConfiguration();

						LanguageLoader.SetCultureInfo(CultureInfo.CreateSpecificCulture(ValvatroBusiness.Instance.Configuration.LastCultureUsed));
						if (onCompleted != null)
						   onCompleted();
						})
					},
					new Assets.Scripts.Models.Popups.SimpleFlexibleQuestionButtonModel
					{
						AnswerValue = buttonFalse,
						DefaultSelected = true,
					}

				};

			confirmPop.Init(confirmButtons, headerKey, headerTranslation, null);

			yield return confirmPop.WaitForClose();
		}
		#endregion

		public IEnumerator ShowRemoteHelper()
		{
			yield break;
		}

		public IEnumerator TestValvatroService()
		{

			var version = ValvatroBusiness.Instance.CurrentBehaviour;
			yield break;
		}

		public IEnumerator SimulateUserActivityOnPlayer()
		{
			// Envoyer un evenement Key proche de la télécommande pour simuler le clic.

			if (string.IsNullOrEmpty(ValvatroRemoteControlClient.Target))
			{
				// Falls back to the local loopback address when no target is set.
				ValvatroRemoteControlClient.Target = "127.0.0.1";
			}
		    yield return ValvatroRemoteControlClient.Press("KEYCODE_UNKNOWN", 3);
		}

		public void SwitchFullScreenMode()
		{
			if (!UnityEngine.Screen.fullScreen)
			{
				// Entering fullscreen uses the display's current resolution and refresh rate;
				// Update then clamps it if it exceeds 1920x1080.
				UnityEngine.Screen.SetResolution(UnityEngine.Screen.currentResolution.width, UnityEngine.Screen.currentResolution.height, true, UnityEngine.Screen.currentResolution.refreshRate);
			}
			else
			{
				UnityEngine.Screen.fullScreen = false;
			}
		}

		private void ClearDownloadCache()
		{
			// Start does not wait for this coroutine.
			StartCoroutine(ValvatroBusiness.Instance.ClearDownloadCacheCoroutine());        
		}

	    
	    #region External Application Handling
        public void SetRunInBackgroundActive(bool enable)
	    {
		    // Controls whether Unity keeps updating while the app is in the background.
		    Application.runInBackground = enable;
	    }
	    #endregion

		/// <summary>
		/// Set while an unload runs, so overlapping calls are ignored instead of stacking.
		/// </summary>
		private bool _isUnloadingResources;

		public void UnloadUnusedAssets()
		{
			if (_isUnloadingResources)
				return;

			StartCoroutine(UnloadUnusedAssetsCoroutine());
		}

		private IEnumerator UnloadUnusedAssetsCoroutine()
		{
			_isUnloadingResources = true;
			// Resources.UnloadUnusedAssets returns an AsyncOperation, which this yield waits on
			// before clearing the flag.
			yield return Resources.UnloadUnusedAssets();
			_isUnloadingResources = false;
		}
    }
}
