using System;
using Valvatro.Api.Common;

namespace Assets.Scripts.API
{
    /// <summary>
    /// Converts the server's models into the forms the own HTTP API answers with.
    /// </summary>
    public static class ApiHelper
    {
        public static Media Convert(Media media)
        {
            throw new NotImplementedException();
        }
    }
}
