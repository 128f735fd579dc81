/*
 * Displays one search item. When an item is assigned, Start sets the title and starts a coroutine
 * that requests a background sprite sized to the poster's current rect. A received sprite becomes
 * the poster, and the aspect-ratio fitter gets width over height; for example, 1920x1080 gives
 * about 1.78.
 */
using System.Collections;
using Assets.Scripts.Business;
using Assets.Scripts.Business.Pictures;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Search
{
    public class SearchResultComponent : MonoBehaviour
    {
        public Text Title;
        public Text Info;
        public Image Poster;
        public AspectRatioFitter PosterRatioFitter;

        public SearchItem Item;

        void Start()
        {
            if (Item != null)
            {
                Title.text = Item.Title;

                StartCoroutine(LoadPoster());
            }
        }

        IEnumerator LoadPoster()
        {
            Sprite posterSprite = null;
            yield return ValvatroBusiness.Instance.GetSprite(Item.BackgroundHash, PictureTypeEnum.Background, (int)Poster.GetComponent<RectTransform>().rect.width, (int)Poster.GetComponent<RectTransform>().rect.height, result =>
            {
                posterSprite = result;
            }, false);

            // With no sprite, the poster keeps its current image and size.
            if (posterSprite != null)
            {
                Poster.sprite = posterSprite;
                Poster.rectTransform.sizeDelta = new Vector2(posterSprite.texture.width, posterSprite.texture.height);
                PosterRatioFitter.aspectRatio = (float)posterSprite.texture.width / (float)posterSprite.texture.height;
            }
        }

        void Update()
        {
        }
    }
}
