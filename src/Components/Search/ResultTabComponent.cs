using Assets.Scripts.Business;
using Valvatro.Api.Common;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Components.ScrollList;
using Assets.Scripts.Helpers;
using Assets.Scripts.Components.Menu;

namespace Assets.Scripts.Components.Search
{
    /// <summary>
    /// Only exposes the header text; Start and Update do nothing.
    /// </summary>
    public class ResultTabComponent : MonoBehaviour {

        public Text HeaderValue;

        // Use this for initialization
        void Start () {
		
        }
	
        // Update is called once per frame
        void Update () {
		
        }
    }
}
