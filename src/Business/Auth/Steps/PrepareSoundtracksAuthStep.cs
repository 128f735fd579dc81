/*
 * When online, deletes the soundtrack files that the database check listed for removal, but only
 * paths that resolve inside the soundtrack folder. It then starts the soundtrack volume coroutine
 * on the auth sequence without waiting for it and reports no error.
 */
using System;
using System.Collections;
using Assets.Scripts.Components;
using Assets.Scripts.Controllers.Applications;
using System.IO;

namespace Assets.Scripts.Business.Auth.Steps
{
    public class PrepareSoundtracksAuthStep : IAuthStep
    {
        public IEnumerator DoWork(AuthSequenceContext context)
        {
            if (!context.Configuration.IsOffline)
                if (context.CheckDatabaseResult.ListSoundtrackToDelete != null)
                    foreach (var soundtrackToDelete in context.CheckDatabaseResult.ListSoundtrackToDelete)
                    {
                        string soundtrackPath = Path.Combine(BusinessPath.SoundtrackPath, soundtrackToDelete);
                        // Entries such as "../x.mp3", or an absolute path, which Path.Combine
                        // returns unchanged, resolve outside the folder and are skipped rather
                        // than deleted.
                        if (IsInsideFolder(BusinessPath.SoundtrackPath, soundtrackPath))
                            File.Delete(soundtrackPath);
                    }

            AuthSequence.Instance.StartCoroutine(ValvatroController.Instance.SoundtrackHelper.SetVolumeSoundtrack());
            context.CurrentConnectError = ConnectErrorEnum.None;
            yield break;
        }

        public string GetMessage(AuthSequenceContext context)
        {
            return LocalizationComponent.TranslateText("AuthView.PrepareSoundtracks");
        }

        private static bool IsInsideFolder(string folder, string path)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            // The trailing separator stops a sibling folder that shares the prefix, such as
            // "Soundtracks2", from counting as inside "Soundtracks".
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
        }
    }
}
