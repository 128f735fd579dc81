/*
 * Data holder for one search category: its id, the buttons it lists, its search type and whether
 * it holds person results.
 */
using System;
using Valvatro.Api.Common;
using UnityEngine;
using UnityEngine.UI;
using Valvatro.Api.Common.Enums;
using Assets.Scripts.Business;
using Assets.Scripts.Business.Pictures;

namespace Assets.Scripts.Components.Search
{
    public class SearchCategorieResult
    {
        public Guid id { get; set; }
        public System.Collections.Generic.List<Valvatro.Api.Common.Button> Buttons { get; set; }
        public SearchType Type { get; set; }
        public bool IsPersonResult { get; set; }
    }
}
