using System;

namespace Assets.Scripts.Components.Overlay
{
    /// <summary>
    /// Shows the application's loader for as long as it is not disposed.
    /// </summary>
    public class LoadingItem : IDisposable
    {
        public LoadingItem()
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
            throw new NotImplementedException();
        }
    }
}
