using System;

namespace Assets.Scripts.Helpers
{
    /// <summary>
    /// Checks and patches the FourCC code of a video file.
    /// </summary>
    public static class FourCC
    {
        public static bool IsSupported(string path)
        {
            throw new NotImplementedException();
        }

        public static bool Update(string path)
        {
            throw new NotImplementedException();
        }
    }
}
