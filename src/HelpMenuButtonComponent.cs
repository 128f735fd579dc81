/*
 * Declares a menu-bar context holder, public so Unity serializes it for the inspector, and a
 * private animator, with no behaviour of its own.
 */
using Assets.Scripts.Business;
using Assets.Scripts.Components;
using Assets.Scripts.Components.Menu;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MenuBar;
using Valvatro.Api.Common;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class HelpMenuButtonComponent : MonoBehaviour
{
    public MenuBarContextHolder MenuBarContextHolder;

    private Animator _animator;
}
