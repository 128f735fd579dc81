using System;
using Valvatro.Api.Common;
using UnityEngine;

namespace Assets.Scripts.Components.EditMedia
{
    /// <summary>
    /// View editing a media's information and its demo trailers.
    /// </summary>
    public class EditMediaComponent : MonoBehaviour
    {
        public void SetMedia(Media media)
        {
            throw new NotImplementedException();
        }

        public void SetDemoTrailersAllAndAssociated(DemoTrailer[] allDemoTrailers, DemoTrailerAssociation[] associatedDemoTrailers)
        {
            throw new NotImplementedException();
        }
    }
}
