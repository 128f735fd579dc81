using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Helpers.BrowsingHelpers
{
    /// <summary>
    /// Collects the user-facing message of the browsing and mounting errors since the last clear;
    /// each one is written to the log.
    /// </summary>
    public static class BrowsingErrorMessage
    {
        private static readonly List<string> Messages = new List<string>();

        public static void PrepareErrorMessageIfNeeded(Exception exception)
        {
            if (exception == null)
                return;
            // A browsing error carries its own code; any other error (share access, I/O) its text.
            string message = exception is BrowsingException ? "FolderSelect." + exception.Message : exception.Message;
            lock (Messages)
            {
                Messages.Add(message);
            }
            Debug.LogWarning(message);
        }

        public static void ClearErrorMessages()
        {
            lock (Messages)
            {
                Messages.Clear();
            }
        }
    }
}
