using System;

namespace Assets.Scripts.Helpers.BrowsingHelpers
{
    /// <summary>
    /// Collects the user-facing message of the last browsing or mounting error.
    /// </summary>
    public static class BrowsingErrorMessage
    {
        public static void PrepareErrorMessageIfNeeded(Exception exception)
        {
            if (exception == null)
                return;
            throw new NotImplementedException();
        }

        public static void ClearErrorMessages()
        {
            throw new NotImplementedException();
        }
    }
}
