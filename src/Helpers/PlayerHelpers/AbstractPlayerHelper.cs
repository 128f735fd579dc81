/*
 * Base component for platform player helpers. Most playback entry points are virtual no-ops or
 * abstract members that a subclass such as the Windows helper overrides, and the component that
 * last ran Awake becomes the shared Instance. The shared code builds a YouTube watch URL and
 * extracts a direct stream URL on a worker thread with a 10-second limit. It also starts playback
 * on a remote player by serializing a StartVideoExRequest to JSON and sending it to that player's
 * StartVideo endpoint on port 8990. LastVideoPlayedInfo is a static holder for the last mount path
 * and media.
 */
using Assets.Scripts.API;
using Assets.Scripts.Business;
using Assets.Scripts.Business.Services.StartVideo;
using Assets.Scripts.Business.Youtube.YoutubeExtractor;
using Assets.Scripts.Components;
using Assets.Scripts.Components.Popups;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers.AnalyseHelpers;
using Assets.Scripts.Helpers.PathHelpers;
using Assets.Scripts.Helpers.PlayerHelpers;
using Valvatro.Api.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ErrorCode = Assets.Scripts.API.ErrorCode;
using Screen = UnityEngine.Screen;

namespace Assets.Scripts.Helpers.PlayerHelpers
{
public abstract class AbstractPlayerHelper : MonoBehaviour
{
    protected DateTime _startTime;

    public static AbstractPlayerHelper Instance { get; private set; }

    private void Awake()
    {
        // The last awakened component wins, and Instance is null before any Awake has run.
        Instance = this;
    }
	
	#region Play 

	public abstract IEnumerator PlayTrailer(string trailerUrl, Action<ErrorCode> isVideoStarted);

	public virtual void OpenWithDefaultSystemApplication(string url)
	{}
	public virtual void OpenWithMpv(string url, string options = null)
	{}
	public virtual void OpenWithMpv(string path, int startTimer,int endTimer)
	{ }
	public virtual IEnumerator PlayNatif(string contextualMediaPath, string mediaPathToDisplay, bool fromPlaylist, Action<ErrorCode> onPlayResult, MediaType mediaType, bool demoTrailerEnabled, List<string> demoTrailerPaths, int bookmarkPosition, Guid mediaId = default(Guid))
	{
		yield break;
	}

	public virtual IEnumerator PlayFavouriteScene(string contextualMediaPath, string uiMediaPath, Action<bool> playNatifReturn)
	{
		// By default this reports that no native scene playback took place.
		if(playNatifReturn != null)
			playNatifReturn(false);
		yield break;
	}

	public virtual IEnumerator PlayVideo(PlayBackOptions playbackOptions, string contextualMediaPath, Media media, Action<PlayErrorCode> onPlayResult)
	{
		yield break;
	}

    public virtual void SetIsPlaying(bool isPlaying)
    {
        
    }
	
    public IEnumerator GetYoutubeLaunchUrl(string videoId, Action<string> onResult)
    {
        // The id is inserted into the watch URL as given, and the callback runs before the
        // coroutine's first yield.
        var url = string.Format("https://www.youtube.com/watch?v={0}", videoId);
        if (onResult != null)
            onResult(url);
        yield break;
    }

    public IEnumerator GetYoutubeExtractedLaunchUrl(string videoId, Action<string, Valvatro.Api.Common.ErrorCode> onResult)
    {
        // Without a callback there is nowhere to report the result, so nothing is extracted.
        if (onResult == null) yield break;
        
        var uri = string.Format("https://www.youtube.com/watch?v={0}", videoId);

        string readableUrl = String.Empty;

        // The extractor must finish initialising before GetDownloadUrl is called on the worker
        // thread.
        yield return YoutubeExtractorHelper.Init();

        // readableUrl is written by the worker thread and read only after WaitThreadOver, so the
        // coroutine sees its final value.
        var method = new ThreadedMethod(() =>
        {
            readableUrl = YoutubeExtractorHelper.GetDownloadUrl(uri);
        }, TimeSpan.FromSeconds(10)); // timeout of 10 seconds on method
        yield return method.WaitThreadOver();

        // The timeout is checked first. An empty or whitespace URL then counts as a generic error,
        // and only a non-blank URL is reported as OK.
        if (method.HasTimedOut)
        { 
            onResult(null, Valvatro.Api.Common.ErrorCode.Timeout);
            yield break;
        }
        else if (string.IsNullOrWhiteSpace(readableUrl))
        {
            onResult(null, Valvatro.Api.Common.ErrorCode.GenericError);
            yield break;
        }

        if(onResult != null)
			onResult(readableUrl, Valvatro.Api.Common.ErrorCode.OK);
    }

    public IEnumerator LaunchPlaybackVideoRemotely(Guid mediaId, string databasePath, string rvolutionPlayerIPAdress, Action<StartVideoExResult> onResult)
    {
        // Activity is simulated on the player before the request is built and sent.
        yield return RootController.Instance.SimulateUserActivityOnPlayer();

        // The request carries the app's keys, connection settings, the media id and stored path,
        // plus the Folder resolved from that path, which is null when no folder matches.
        var json = JsonFx.Json.JsonWriter.Serialize(new StartVideoExRequest
        {
            ApiKey = AbstractRvolutionClient.GetApiKey(),
            AuthKey = ValvatroBusiness.Instance.AuthKey, 
            Collection= ValvatroBusiness.Instance.Collection,
            Ip = ValvatroBusiness.Instance.Configuration.Ip,
            Port = ValvatroBusiness.Instance.Configuration.Port,
            MediaId = mediaId,
            DatabasePath = databasePath,
            Folder = AbstractPathHelper.Instance.GetFolderFromDatabasePath(databasePath)
        });
        
        yield return SendVideoInformationToRvolutionPlayer(json, onResult, rvolutionPlayerIPAdress);
    }

    private IEnumerator SendVideoInformationToRvolutionPlayer(string json, Action<StartVideoExResult> onResult, string rvolutionPlayerIPAdress)
    {
        StartVideoExResult res = null;

        // The HTTP call runs on a worker thread so the frame loop isn't blocked; the coroutine
        // resumes when the call finishes.
        yield return new ThreadedMethod(() =>
        {
            var bytes = System.Text.Encoding.UTF8.GetBytes(json);
            var webReqHelper = new WebRequestHelper();
            try
            {
                const int timeOut = 20;
                // The timeout is given in milliseconds: 20 * 1000 = 20000.
                var data = webReqHelper.GetStringUtf8("http://" + rvolutionPlayerIPAdress + ":8990/StartVideo", null, bytes, timeOut*1000);
                // A null response leaves res null, so onResult can receive null as well as a
                // Failed result.
                if (data != null)
                {
                    res = JsonFx.Json.JsonReader.Deserialize<StartVideoExResult>(data);
                }
            }
            catch (Exception ex)
            {
                // Any exception is turned into a Failed result and logged.
                res = new StartVideoExResult
                {
                    ErrorCode = Assets.Scripts.API.ErrorCode.Failed,
                };
                Debug.LogError(ex);
            }
        }).WaitThreadOver();

        onResult(res);
    }
    #endregion

    #region FourCC

    public virtual bool NeedsFourCC(string contextualPath)
    {
        // By default no FourCC check is needed unless a platform overrides this.
        return false;
    }

    #endregion

    #region Bookmark

	public virtual string GetLastVideoBookmarkValues()
	{
		return "";
	}

    #endregion
    
    #region IUtility
    
    protected bool Exist(string videoPath)
	{
		bool fileExists = System.IO.File.Exists(videoPath);
		bool folderExists = System.IO.Directory.Exists(videoPath);    // Bluray: the path is a directory, not a media file...
		return fileExists || folderExists;

	}
	
	public bool NeedToLaunchMenu(PlayBackInformation playBackInformation)
	{
		// An IsoBluray with BlurayMenuAllowed true needs the menu. The same file with the option
		// false does not, and neither does any non-Blu-ray type.
		return
		    (playBackInformation.MediaFileType == MediaFileType.IsoBluray || playBackInformation.MediaFileType == MediaFileType.StructureBluray) &&
		    playBackInformation.PlayBackOptions.BlurayMenuAllowed;
	}

	#endregion
}

/// <summary>
/// Process-wide static state shared by all callers; Set replaces both values together.
/// </summary>
public static class LastVideoPlayedInfo
{
	public static string VideoMountPath;
	public static Media Media;

	public static void Set(string mountpath,Media media)
	{
		VideoMountPath = mountpath;
		Media = media;
	}
}
}
