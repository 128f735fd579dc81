using System;
using UnityEngine;
using Button = Valvatro.Api.Common.Button;

namespace Assets.Scripts.Components
{
    /// <summary>
    /// The row of modules on the home menu.
    /// </summary>
    public class ModulesComponent : MonoBehaviour
    {
        public static ModulesComponent Instance { get; private set; }

        void Awake()
        {
            Instance = this;
        }

        public bool IsCurrentlyFocused()
        {
            throw new NotImplementedException();
        }

        public bool IsCurrentModuleSelectedNotLegacy()
        {
            throw new NotImplementedException();
        }

        public Button GetCurrentlySelectedButton()
        {
            throw new NotImplementedException();
        }
    }
}
