/*
 * Windows player helper that opens files and URLs either through the shell's default application
 * or through the mpv executable in streaming assets. It keeps a handle to the last mpv process, so
 * a new launch first kills the previous one. PlayVideo shows the playback options popup and waits
 * for it to close. OpenVideoFile then picks the launcher by checking existence, directory
 * structure, the ISO extension and the integrated-player setting. Failures are reported both as a
 * notification and through the caller's result code.
 */
using Assets.Scripts.API;
using Assets.Scripts.Business;
using Assets.Scripts.Components;
using Assets.Scripts.Components.Playback;
using Assets.Scripts.Helpers.AnalyseHelpers;
using System;
using System.Diagnostics;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Helpers.PlayerHelpers
{
	public class WinPlayerHelper : AbstractPlayerHelper
	{
		/// <summary>
		/// Only mpv launches are tracked here; applications started through the shell are not.
		/// </summary>
		private Process _playbackProcess;

		string _mpvPath {
			get{
				return Application.streamingAssetsPath + "/Windows/Mpv/mpv.exe";}
		}

		public override void OpenWithDefaultSystemApplication(string url)
		{
			using Process proc = new Process();
			// Quoting keeps paths with spaces intact, and shell execution lets Windows choose the
			// associated application. Disposing the Process object at the end of the method
			// releases only its handle.
			proc.StartInfo = new ProcessStartInfo("\"" + url + "\"") { UseShellExecute = true };
			proc.Start();
		}
		public override void OpenWithMpv(string url, string options = null)
		{
			// Kills a still-running previous mpv instance, so only one plays at a time.
			if (_playbackProcess != null && !_playbackProcess.HasExited)
			{
				_playbackProcess.Kill();
			} 
			// Base options are full screen and a 20-second read-ahead cache; any extra options are
			// appended after a space.
			string optionsToUse = "--fs --cache=yes --demuxer-readahead-secs=20";
			if (!string.IsNullOrWhiteSpace(options))
				optionsToUse += " " + options;

			var psi = new ProcessStartInfo();
			psi.FileName = _mpvPath;
			psi.Arguments = optionsToUse + " \"" + url + "\"";
			psi.RedirectStandardOutput = false;
			psi.RedirectStandardError = false;
			psi.UseShellExecute = true;
			_playbackProcess = new Process();
			_playbackProcess.StartInfo = psi;
			_playbackProcess.Start();
		}
		public override void OpenWithMpv(string path,int startTimer,int endTimer)
		{
			if (_playbackProcess != null && !_playbackProcess.HasExited)
			{
				_playbackProcess.Kill();
			} 
			var psi = new ProcessStartInfo();
			psi.FileName = _mpvPath;
			// The length is end minus start plus one, so the end second is included: start 30 and
			// end 45 give --length=16. The on-screen controller is hidden for scene playback.
			psi.Arguments = "--fs --cache=yes --demuxer-readahead-secs=20 --script-opts=osc-visibility=never --start=" + startTimer + " --length=" + (endTimer - startTimer+1) + " \"" + path + "\"";
			psi.RedirectStandardOutput = false;
			psi.RedirectStandardError = false;
			psi.UseShellExecute = true;
			_playbackProcess = new Process();
			_playbackProcess.StartInfo = psi;
			_playbackProcess.Start();
		}

		public override System.Collections.IEnumerator PlayVideo(PlayBackOptions playbackOptions, string contextualMediaPath, Valvatro.Api.Common.Media media, Action<PlayErrorCode> onPlayResult)
		{
			// The options popup must close before the file is opened.
			yield return DisplayPlaybackOptions(new PlayBackInformation(contextualMediaPath, media, playbackOptions));
			PlayErrorCode playErrorCode = PlayErrorCode.Success;
			// Any failure from OpenVideoFile, including a caught exception, is reported as
			// FileNotExists.
			if (!OpenVideoFile(contextualMediaPath, PathHelpers.AbstractPathHelper.GetUiPath(media.Path)))
			{
				playErrorCode = PlayErrorCode.FileNotExists;
			}

			if(onPlayResult != null)
				onPlayResult(playErrorCode);
		}

	    public override IEnumerator PlayTrailer(string trailerUrl, Action<ErrorCode> trailerStarted)
	    {
	        // A null URL ends the coroutine without calling trailerStarted.
	        if (trailerUrl == null)
	            yield break;

	        ErrorCode errorCode = OpenVideoFile(trailerUrl) ? ErrorCode.NoError : ErrorCode.Failed;
	        if(trailerStarted != null)
				trailerStarted(errorCode);
	    }

		private bool OpenVideoFile(string contextualMediaPath, string uiMediaPath = null)
		{
			try
			{
				// A missing path shows a notification naming the UI path when one was given,
				// otherwise the contextual path.
				if (!Exist(contextualMediaPath))
				{
					var message = LocalizationComponent.TranslateText("Messages.ErrorMissingMedia", uiMediaPath ?? contextualMediaPath);
					NotificatorComponent.Instance.Show(message, NotificationType.Information);
					return false;
				}

				// Directories are treated as disc structures and played through their best file.
				if (((File.GetAttributes(contextualMediaPath)) & FileAttributes.Directory) == FileAttributes.Directory)
				{
					var structureType = ValvatroBusiness.Instance.GetStructureType(contextualMediaPath);

					string pathToPlay;
					string bestFileInStructure = AnalyseHelper.GetBestFileInStructure(contextualMediaPath, out pathToPlay);
					// Only BDMV structures get this rewrite, which turns a clip-info path into its
					// stream file: "BDMV\CLIPINF\00001.clpi" becomes "BDMV\STREAM\00001.m2ts".
					if (structureType != StructureType.Simple && structureType == StructureType.BDMV)
					{
						bestFileInStructure = bestFileInStructure.Replace("CLIPINF", "STREAM").Replace("clpi", "m2ts");
					}
					OpenWithDefaultSystemApplication(bestFileInStructure);
				}
				else if (contextualMediaPath.EndsWith(".iso", StringComparison.InvariantCultureIgnoreCase))
				{
					// ISO images, matched by extension regardless of case, always go to the
					// default application.
					OpenWithDefaultSystemApplication(contextualMediaPath);
				}
				else if (ValvatroBusiness.Instance.Settings.UseIntegratedPlayer)
				{
					// Only plain, non-ISO files reach the choice between the integrated player and
					// the default application.
					OpenWithMpv(contextualMediaPath);
				}
				else
				{
					OpenWithDefaultSystemApplication(contextualMediaPath);
				}
				return true;
			}
			catch (Exception ex)
			{
				// Any exception while checking or launching is logged, shown as a notification and
				// returned as false.
				UnityEngine.Debug.LogError(ex.Message);
				string message = LocalizationComponent.TranslateText("Messages.ErrorPlayMedia");
				message = string.Format(message, uiMediaPath ?? contextualMediaPath ?? String.Empty);
				NotificatorComponent.Instance.Show(message, NotificationType.Information);
				return false;
			}
		}
		public override bool NeedsFourCC(string contextualPath)
		{
			return FourCC.IsSupported(contextualPath);
		}

        private IEnumerator DisplayPlaybackOptions(PlayBackInformation playBackInformation)
        {
            AskPlaybackOptionsComponent component = null;
            yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<AskPlaybackOptionsComponent>("ContextualViews/PopupWindows/OutlinedAskPlayBackOptionsPopup", result => { component = result; });

            // If the popup can't be created, the options step is skipped and playback goes ahead.
            if (component == null) yield break;
            // The information is assigned before Init is awaited, so Init already sees this
            // request.
            component.CurrentPlayBackInformation = playBackInformation;
            yield return component.Init();
            yield return component.WaitForClose();
        }
    }
}
