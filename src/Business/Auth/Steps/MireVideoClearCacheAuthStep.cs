/*
 * Marks the step as having no error, then runs CheckMireFiles, which ends at once. The other
 * members check one cached file against a tree of MireVideoElement. The tree is flattened into a
 * dictionary keyed by element name. A file whose name is missing from it is deleted. A file that
 * is found is deleted when its creation time is older than the server's Last-Modified header.
 */
using Assets.Scripts.Business.MireVideo;
using Assets.Scripts.Components.MireVideo;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Globalization;
using System;
using UnityEngine;

namespace Assets.Scripts.Business.Auth.Steps
{
    class MireVideoClearCacheAuthStep : IAuthStep
    {
        /// <summary>
        /// Keyed by element Name; the first element seen with a given name wins and later
        /// duplicates are skipped.
        /// </summary>
        Dictionary<string, MireVideoElement> _mireVideoElements = new Dictionary<string, MireVideoElement>();
        private MireVideoElement _rootMireVideoElement;

        public IEnumerator DoWork(AuthSequenceContext context)
        {
            context.CurrentConnectError = ConnectErrorEnum.None;
            yield return CheckMireFiles();
        }

        private IEnumerator CheckMireFiles()
        {
            yield break;
        }

        private IEnumerator CheckIfLocalFileIsOutdatedOrDeleted(string file)
        {
            FileInfo fileInfo = new FileInfo(file);
            // _rootMireVideoElement must be set before this runs, because the walk reads
            // source.Name; the whole tree is walked on each call.
            ConstructDictionnary(fileInfo.Name, _rootMireVideoElement);
            MireVideoElement mire = null;
            if (_mireVideoElements.ContainsKey(fileInfo.Name))
            {
                mire = _mireVideoElements[fileInfo.Name];
            }
            if (mire != null)
            {
                CheckDateLastModification(mire, fileInfo);
            }
            else
            {
                DeleteMireFile(fileInfo.FullName);
            }
            yield return null;
        }

        private void CheckDateLastModification(MireVideoElement element, FileInfo fileInfo)
        {
            // A HEAD request fetches only the headers, and GetResponse blocks the calling thread
            // until the server answers.
            var request = WebRequest.Create(Path.Combine(MireVideoComponent.GetPrefix(), element.Path));
            request.Method = "HEAD";
            using (var resp = request.GetResponse())
            {
                // ParseExact throws unless the header has exactly this day-name, day, month, year,
                // time and GMT form.
                DateTime headerLastModified = DateTime.ParseExact(resp.Headers.Get("Last-Modified"), "ddd, dd MMM yyyy HH:mm:ss 'GMT'", CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.AssumeUniversal);
                // A local copy created before the server's last modification counts as outdated
                // and is removed.
                if (DateTime.Compare(File.GetCreationTimeUtc(fileInfo.FullName), headerLastModified) < 0)
                {
                    DeleteMireFile(fileInfo.FullName);
                }
            }
        }

        private void ConstructDictionnary(string fileName, MireVideoElement source)
        {
            if (!_mireVideoElements.ContainsKey(source.Name))
            {
                _mireVideoElements.Add(source.Name, source);
            }
            if (source.Children != null && source.Children.Any())
            {
                foreach (var child in source.Children)
                {
                    ConstructDictionnary(fileName, child);
                }
            }
        }

        private void DeleteMireFile(string filename)
        {
            // Delete failures are logged and not rethrown, so one locked or missing file does not
            // stop the caller.
            try
            {
                File.Delete(filename);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        public string GetMessage(AuthSequenceContext context)
        {
            return "";
        }
    }
}
