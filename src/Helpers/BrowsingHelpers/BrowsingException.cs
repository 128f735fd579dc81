/*
 * An exception whose message is the BrowsingError name, for example AccessDenied.
 */
using System;

namespace Assets.Scripts.Helpers.BrowsingHelpers
{
    public class BrowsingException : Exception
    {
        public BrowsingException(BrowsingError error)
            : base(error.ToString())
        {
        }
    }
}
