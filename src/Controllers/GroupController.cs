using System;
using System.Collections;
using Assets.Scripts.Components.PutInCache;
using Assets.Scripts.Controllers.Applications;
using Button = Valvatro.Api.Common.Button;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Puts items into groups for the application controller.
    /// </summary>
    public class GroupController
    {
        private readonly ValvatroController _controller;
        private readonly LoadingOverlayComponent _overlay;

        public GroupController(ValvatroController controller, LoadingOverlayComponent overlay)
        {
            _controller = controller;
            _overlay = overlay;
        }

        /// <summary>
        /// Lets the user put the selected item into a group.
        /// </summary>
        public IEnumerator GroupSelectedCoroutine(Button selected)
        {
            throw new NotImplementedException();
        }
    }
}
