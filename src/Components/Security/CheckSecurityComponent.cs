/*
 * Component with no members or behaviour of its own.
 */
using Assets.Scripts.Business;
using Assets.Scripts.Controllers;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Security
{
    public class CheckSecurityComponent : MonoBehaviour
    {
    }
}
