using Assets.Scripts.Business;
using Assets.Scripts.Business.Pictures;
using Assets.Scripts.Components.MediaInfo;
using Assets.Scripts.Components.Menu;
using Assets.Scripts.Components.Synopsis;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers;
using Assets.Scripts.Helpers.BlurayHelpers;
using Assets.Scripts.Helpers.MountIsoHelpers;
using Assets.Scripts.Helpers.PathHelpers;
using Assets.Scripts.Helpers.PlayerHelpers;
using Valvatro.Api.Common.Containers;
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Drives favourite-scene recording, playback and thumbnail capture; a recording fills the scene
/// that the thumbnail step then completes, so StartRecording, EndRecording and
/// TakeFavouriteSceneThumbnail must run in that order.
/// </summary>
public class FavouriteSceneHelper
{
    /// <summary>
    /// Indique si le player est en cours de lecture
    /// </summary>
    public bool IsPlaying = false;

    /// <summary>
    /// Indique si l'enregistrement du favouriteScene est en cours
    /// </summary>
    public bool IsRecording { get; private set; }
    /// <summary>
    /// Set for the whole thumbnail coroutine, including early exits, because the finally block
    /// clears it; WaitEndOfThumbnailCreation polls it.
    /// </summary>
    public bool IsThumbnailBeingTaken { get; private set; }

    /// <summary>
    /// Nouvelle scene pendant l'enregistrement d'un un favoriteScene
    /// </summary>
    private FavouriteSceneContainer _newScene = null;

    /// <summary>
    /// Image à envoyer au serveur
    /// </summary>
    private byte[] _thumbnailBytes = null;

    /// <summary>
    /// Stocke le dernier media sur lequel un calcul de hash a été demandé
    /// </summary>
    private Valvatro.Api.Common.Media _lastMedia = null;

    /// <summary>
    /// Instance singleton du pont firmware, créée une seule fois.
    /// </summary>
    private ValvatroPluginFirmwareBridge _bridgeInstance;

    /// <summary>
    /// Emptied at each recording start so no values from a previous recording survive.
    /// </summary>
    private string _filePath = "/tmp/FavouriteScene.txt";

    #region Methods

    /// <summary>
    /// Retourne l'instance du pont firmware. L'instance est un singleton :
    /// elle est créée une seule fois.
    /// </summary>
    private ValvatroPluginFirmwareBridge GetBridge()
    {
        // Created lazily and reused; TakeFavouriteSceneThumbnail creates its own bridge instead of
        // using this one.
        if (_bridgeInstance == null)
        {
            _bridgeInstance = new ValvatroPluginFirmwareBridge();
        }
        return _bridgeInstance;
    }

    /// <summary>
    /// Récupère la position actuelle du timer du player (dunehd.media.position)
    /// </summary>
    /// <returns>Position en secondes, ou -1 en cas d'erreur</returns>
    public long GetCurrentPlayingTimer()
    {
        try
        {
            ValvatroPluginFirmwareBridge bridge = GetBridge();
            string result = bridge.ExecuteCommand("getprop dunehd.media.position");

            // Parse le résultat (la propriété dunehd.media.position retourne le temps en secondes)
            long timer = 0;
            // Any non-numeric or empty property value yields -1, the same as an exception, so
            // callers cannot tell a parse failure from a bridge error.
            if (long.TryParse(result, out timer))
            {
                return timer;
            }

            return -1;
        }
        catch (Exception ex)
        {
            Debug.LogError("Erreur lors de la récupération du timer actuel de la vidéo : " + ex.Message);
            return -1;
        }
    }

    /// <summary>
    /// Arrete la lecture de la vidéo
    /// </summary>
    public void StopVideo()
    {
        try
        {
            ValvatroPluginFirmwareBridge bridge = GetBridge();
            // Stops playback by sending a BACK key event to the device rather than calling the
            // player directly.
            bridge.ExecuteCommand("input keyevent BACK");
        }
        catch (Exception ex)
        {
            Debug.LogError("Erreur lors de l'arret de la vidéo : " + ex.Message);
        }
    }

    public IEnumerator StartPlayingFavouriteScene(Valvatro.Api.Common.Media media, int startTimer, int endTimer)
    {
        // Playback is skipped entirely when the integrated player is turned off in settings.
        if (!ValvatroBusiness.Instance.Settings.UseIntegratedPlayer)
        {
            yield break;
        }

        yield return LaunchVideo(media, startTimer, endTimer);
    }

    public void StopPlayingFavouriteScene()
    {
    }
    #endregion Methods

    #region FavouriteScene Recording Methods
    /// <summary>
    /// Zero for both timers means play from the start with no end bound, which is how recording
    /// launches the video.
    /// </summary>
    private IEnumerator LaunchVideo(Valvatro.Api.Common.Media media, int startTimer = 0, int endTimer = 0)
    {
        try
        {
            //Recuperation du chemin de la video a jouer
            string path = null;

            //set de west_playing a false pour forcer le redemarrage du player depuis l'etat initial de l'api
            AbstractPlayerHelper.Instance.SetIsPlaying(false);

            String uiPath = AbstractPathHelper.GetUiPath(media.Path);

            // Disposing the mount result at the end of the block releases the mount after playback
            // has been handed off.
            using (MountResult mountResult = new MountResult())
            {
                yield return AbstractPathHelper.Instance.GetContextualMediaPathCoroutine(media.Path, true, cmp => mountResult.CopyFrom(cmp));

                // Any outcome other than Mounted ends playback silently without reporting to the
                // caller.
                if (mountResult.MountErrorCode != MountErrorCode.Mounted)
                {
                    yield break;
                }

                path = mountResult.MountedPath;

                //gestion des images iso
                string extension = Path.GetExtension(path)?.ToLowerInvariant();
                // ISO images are not played here; the thumbnail path mounts them instead.
                if (extension == ".iso")
                {
                    yield break;
                }

                //gestion des chemins invalides
                if (Directory.Exists(path))
                {
                    // A directory path means a disc structure rather than a single file, which
                    // this method does not play.
                    yield break;
                }

                DateTime dtLaunch = DateTime.Now;

                // Never changes after being set, so the check below never exits.
                int ret = 0;
                AbstractPlayerHelper.Instance.OpenWithMpv(path, startTimer, endTimer);
                AbstractPlayerHelper.Instance.SetIsPlaying(false);

                if (ret != 0)
                {
                    yield break;
                }

                //on mime le comportement du joueur pour eviter que la tv s'eteigne au bout de 2h
                yield return RootController.Instance.SimulateUserActivityOnPlayer();
            }
        }
        finally
        {
            // The finally block runs on every exit, including the early yield breaks and when the
            // caller stops the coroutine.
            StopPlayingFavouriteScene();
        }
    }

    /// <summary>
    /// Methode appelé au début de l'enregistrement de la favouriteScene
    /// </summary>
    /// <param name="media"></param>
    /// <returns></returns>
    public IEnumerator StartRecordingFavouriteScene(Valvatro.Api.Common.Media media)
    {
        if (media == null)
        {
            yield break;
        }

        _lastMedia = media;
        IsRecording = true;
        // Cleared so a failed read at the end of recording leaves null rather than the previous
        // scene.
        _newScene = null;

        // Creates or truncates the file and closes the handle at once so nothing holds it open.
        File.Create(_filePath).Dispose();
        ValvatroPluginFirmwareBridge bridge = GetBridge();
        bridge.StartRecordingFavouriteScene();

        yield return LaunchVideo(media);
    }

    /// <summary>
    /// Methode appelé lors de la fin d'enregistrement de la favouriteScene
    /// </summary>
    /// <returns></returns>
    public IEnumerator EndRecordingFavouriteScene()
    {
        // Read before the firmware task is stopped.
        _newScene = GetFavouriteSceneValues();
        ValvatroPluginFirmwareBridge bridge = GetBridge();
        bridge.StopTask("StartRecordingFavouriteScene");

        // IsRecording goes false last, which releases WaitEndOfRecording.
        _lastMedia = null;
        IsRecording = false;
        yield break;
    }

    /// <summary>
    /// Attends la fin du favouriteScene
    /// </summary>
    /// <returns></returns>
    public IEnumerator WaitEndOfRecording()
    {
        while (IsRecording)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Recupere les valeurs des favouriteScene des differents log et les retourne
    /// </summary>
    /// <returns></returns>
    private FavouriteSceneContainer GetFavouriteSceneValues()
    {
        FavouriteSceneContainer favouriteSceneContainer = new FavouriteSceneContainer();
        try
        {
            ValvatroPluginFirmwareBridge bridge = GetBridge();
            string[] timers = bridge.GetStartRecordingFavouriteSceneResult();

            // Both start and end must be present; an empty array of fewer than two entries raises
            // and is caught below, giving null.
            if (timers == null || string.IsNullOrWhiteSpace(timers[0]) || string.IsNullOrWhiteSpace(timers[1]))
            {
                favouriteSceneContainer = null;
                return favouriteSceneContainer;
            }

            favouriteSceneContainer.StartTimer = int.Parse(timers[0]);
            favouriteSceneContainer.EndTimer = int.Parse(timers[1]);
            // Example: start 120 and end 185 give a duration of 65 seconds.
            favouriteSceneContainer.DurationInSeconds = favouriteSceneContainer.EndTimer - favouriteSceneContainer.StartTimer;

            // A reversed range is discarded; equal times are kept with a duration of zero.
            if (favouriteSceneContainer.EndTimer < favouriteSceneContainer.StartTimer)
            {
                favouriteSceneContainer = null;
            }
        }
        catch(Exception ex)
        {
            Debug.LogError("Erreur lors de la lecture des valeurs de scène favorites : " + ex.Message);
            favouriteSceneContainer = null;
        }
        return favouriteSceneContainer;
    }

    /// <summary>
    /// Methode pour la prise de la miniature de la favouriteScene
    /// </summary>
    /// <returns></returns>
    public IEnumerator TakeFavouriteSceneThumbnail(long timerStart, Valvatro.Api.Common.Media media)
    {
        // Reads and writes _newScene below, so it expects a scene left by
        // EndRecordingFavouriteScene; if that is null, setting MovieDuration throws.
        IsThumbnailBeingTaken = true;
        bool needToUnmount = false;
        string contextualMediaPath = null;
        string isoMountPoint = null;
        try
        {
            string ffmpegPath = "/tmp/ffmpeg";
            string thumbnailEndPath = "/tmp/favouriteSceneThumbnail.jpg";
            _thumbnailBytes = null;
            ValvatroPluginFirmwareBridge bridge = new ValvatroPluginFirmwareBridge();
            // Runs synchronously on the calling thread until the bundled binary is copied.
            CheckFfmpeg(ffmpegPath, bridge);

            //Definition des chemins d'accès de la video pour ffmpeg
            using (MountResult mountResult = new MountResult())
            {
                yield return AbstractPathHelper.Instance.GetContextualMediaPathCoroutine(media.Path, true, cmp => mountResult.CopyFrom(cmp));

                if (mountResult.MountErrorCode != MountErrorCode.Mounted)
                {
                    yield break;
                }

                contextualMediaPath = mountResult.MountedPath;

                //Définition du chemin de stockage de la thumbnail
                if (IsIsoFile(contextualMediaPath))
                {
                    // Mounted ISOs are treated like disc folders below and unmounted in the
                    // finally block.
                    contextualMediaPath = isoMountPoint = MountFactoryHelper.MountIso(contextualMediaPath);
                    needToUnmount = true;
                }

                string mplsPlaylistPath = contextualMediaPath;
                if (Directory.Exists(contextualMediaPath))
                {
                    var helper = new MplsHelper();
                    // Maps the time over the whole disc onto one stream file and a time inside it,
                    // since the tool works on a single stream file.
                    MplsInformationFromGlobalTimer mplsInformationFromGlobalTimer = helper.GetFileAndTimer(contextualMediaPath, (int)timerStart);
                    if (mplsInformationFromGlobalTimer?.MplsInformation == null)
                    {
                        yield break;
                    }

                    //bluray
                    _newScene.MovieDuration = helper.MovieDurationInSecondRoundedToUpperMinute;
                    //sometimes, we see TechInfo.Runtime is not correct for bluray
                    if (media.Type == Valvatro.Api.Common.MediaType.Movie && _newScene.MovieDuration > 3600 && media.TechnicalInfo.Runtime != _newScene.MovieDuration)
                    {
                        media.TechnicalInfo.Runtime = _newScene.MovieDuration;
                        yield return ValvatroClient.SaveEditMedia(media);
                        if (MenuManagerComponent.Instance.PreviousMenuComponent is SynopsisComponent)
                        {
                            yield return MenuManagerComponent.Instance.PreviousMenuComponent.AskMenuFromServerCoroutine();
                        }
                    }

                    contextualMediaPath = mplsInformationFromGlobalTimer.M2tsFileName;
                    // From here on, contextualMediaPath and timerStart refer to the stream file
                    // rather than the disc.
                    timerStart = mplsInformationFromGlobalTimer.RelativeTimerInSeconds;
                }
                else
                {
                    yield return MediaInfoWorkerComponent.Instance.AnalyseFile(contextualMediaPath, false, (k) =>
                    {
                        _newScene.MovieDuration = k?.TechnicalInfo == null ? 0 : k.TechnicalInfo.Runtime;
                    });
                }

                //Utilisation de FFmpeg pour la prise de la miniature
                string thumbnailPathResult = null;
                yield return bridge.TakeVideoThumbnail(contextualMediaPath, timerStart, ffmpegPath, thumbnailEndPath, k => thumbnailPathResult = k);
                // Left null when the tool gives no path, so the waiting caller receives null
                // bytes.
                if (!string.IsNullOrWhiteSpace(thumbnailPathResult))
                {
                    _thumbnailBytes = File.ReadAllBytes(thumbnailPathResult);
                }
            }
        }
        finally
        {
            IsThumbnailBeingTaken = false;

            // Unmounts the mount point of the image, kept apart from contextualMediaPath, which the
            // disc branch overwrites with the stream file name.
            if (needToUnmount && !string.IsNullOrWhiteSpace(isoMountPoint))
            {
                MountFactoryHelper.UnmountIso(isoMountPoint);
            }
        }
    }

    /// <summary>
    /// Attends la fin de la creation de la thumbnail
    /// </summary>
    /// <param name="onThumbnailBytes"></param>
    /// <returns></returns>
    public IEnumerator WaitEndOfThumbnailCreation(Action<byte[]> onThumbnailBytes)
    {
        while (IsThumbnailBeingTaken)
        {
            yield return null;
        }

        // Always invoked, with null when capture failed or stopped early.
        onThumbnailBytes(_thumbnailBytes);
    }

    //Méthode pour vérifier si le fichier est une image iso
    private bool IsIsoFile(string filePath)
    {
        return filePath.EndsWith(".iso", StringComparison.OrdinalIgnoreCase);
    }

    //Methode pour télécharger le ffmpeg s'il n'est pas present
    private void CheckFfmpeg(string ffmpegPath, ValvatroPluginFirmwareBridge bridge)
    {
        // Copies the tool from streaming assets only on first use; later calls reuse the file.
        if (!File.Exists(ffmpegPath))
        {
            using UnityWebRequest www = UnityWebRequest.Get(Application.streamingAssetsPath + "/Android/FFmpeg/ffmpeg");
            www.SendWebRequest();
            // Busy-waits on the main thread with no yield until the request finishes or fails.
            while (!www.isDone)
            {
                if (www.isNetworkError || www.isHttpError)
                {
                    break;
                }
            }
            if (www.isNetworkError || www.isHttpError)
            {
                // On failure the tool is left missing and thumbnail capture goes on anyway.
                return;
            }

            File.WriteAllBytes(ffmpegPath, www.downloadHandler.data);
            // Marks the copied binary executable through the su2 helper so FFmpeg can be run.
            bridge.Command("/system/xbin/su2 chmod a+x '/tmp/ffmpeg'");
        }
    }
    #endregion FavouriteScene Recording Methods

    #region FavouriteScene Thumbnail Methods
    /// <summary>
    /// Returns null until a recording has ended with valid start and end times.
    /// </summary>
    public FavouriteSceneContainer GetNewFavouriteScene()
    {
        return _newScene;
    }

    /// <summary>
    /// Attends la fin du téléchargement de la miniature de la favouriteScene
    /// </summary>
    /// <param name="thumbnailHash"></param>
    /// <param name="onCompleted"></param>
    /// <returns></returns>
    public IEnumerator GetThumbnailCoroutine(string thumbnailHash, Action<byte[]> onCompleted)
    {
        if (string.IsNullOrWhiteSpace(thumbnailHash))
        {
            Debug.LogError("name is null");
            yield break;
        }

        //Chemin du dossier cache ou seront stoqué le téléchargement des miniature de la favouriteScene
        string thumbnailDirectory = BusinessPath.GetContextualPath(PictureTypeEnum.Thumbnail.ToString());
        //Nom de la miniature de la favouriteScene avec son extension
        string fileNameWithExtension = $"{thumbnailHash}.jpg";
        //Chemin complet ou sera stoqué la miniature de la favouriteScene
        string picturePathInCache = Path.Combine(thumbnailDirectory, fileNameWithExtension);

        //Verification si la miniature est dans le cache du Canvas du client
        byte[] thumbnailBytes = null;
        // Tries the local cache first and downloads only if the file is missing or too small.
        yield return GetThumbnailFromCache(thumbnailHash, picturePathInCache, (k) => thumbnailBytes = k);

        //Gestion du téléchargement de la miniature de la favouriteScene si nécessaire
        if (thumbnailBytes == null)
        {
            //Téléchargement de la miniature depuis la butt pour la mettre dans le chemin ou sera stocké le cache
            yield return ValvatroPictureDownloadManager.Instance.AskDownloadFavouriteSceneThumbnail(thumbnailHash, picturePathInCache, false);
            //Appelé le coroutine pour la recupération du thumbnail qui vient d'être téléchargé
            yield return GetThumbnailFromCache(thumbnailHash, picturePathInCache, (k) => thumbnailBytes = k);
        }

        // Still null after downloading, so onCompleted is never called and the caller gets no
        // signal.
        if (thumbnailBytes == null)
        {
            yield break;
        }

        onCompleted?.Invoke(thumbnailBytes);
    }

    //Methode pour la recuperation de la miniature téléchargé depuis un chemin en cache
    private IEnumerator GetThumbnailFromCache(string name, string picturePathInCache, Action<byte[]> onResult)
    {
        // When the file is not cached the callback is never invoked, so callers must preset their
        // result to null.
        if (IsThumbnailInCache(name))
        {
            byte[] bytes = null;
            // Reads the file on a worker thread so large images do not block the frame.
            ThreadedMethod action = new ThreadedMethod(() => bytes = File.ReadAllBytes(picturePathInCache));
            yield return action.WaitThreadOver();

            //Callback si les bytes de la miniature sont trouvé en cache
            onResult(bytes);
        }
    }

    /// <summary>
    /// Methode permettant de verifier si la favouriteScene est téléchargé
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private bool IsThumbnailInCache(string name)
    {
        //Chemin du dossier ou est stocké le téléchargement des bytes de la miniature du favouriteScene
        string thumbnailDirectory = BusinessPath.GetContextualPath(PictureTypeEnum.Thumbnail.ToString());
        //Nom de la miniature de la favouriteScene avec son extension
        string fileNameWithExtension = $"{name}.jpg";

        //Verification de la taille et l'existence la miniature
        if (File.Exists(Path.Combine(thumbnailDirectory, fileNameWithExtension)))
        {
            FileInfo file = new FileInfo(Path.Combine(thumbnailDirectory, fileNameWithExtension));
            // Files of 100 bytes or less count as missing, treating truncated downloads as absent
            // so they are fetched again.
            return file.Length > 100;
        }
        return false;
    }

    #endregion FavouriteScene Thumbnail Methods
}
