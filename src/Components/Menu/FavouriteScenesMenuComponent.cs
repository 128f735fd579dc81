using System;
using System.Collections;
using Valvatro.Api.Common;

namespace Assets.Scripts.Components.Menu
{
    /// <summary>
    /// Menu of a movie's favourite scenes: play, create, associate, rename and delete them.
    /// </summary>
    public class FavouriteScenesMenuComponent : BaseMenuComponent
    {
        public IEnumerator Show()
        {
            throw new NotImplementedException();
        }

        public IEnumerator PlayFavouriteScene(FavouriteSceneButton favouriteSceneButton)
        {
            throw new NotImplementedException();
        }

        public IEnumerator CreateFavouriteSceneCoroutine()
        {
            throw new NotImplementedException();
        }

        public IEnumerator AssociateFavouriteSceneCoroutine(FavouriteSceneButton favouriteSceneButton)
        {
            throw new NotImplementedException();
        }

        public IEnumerator DeleteFavouriteSceneCoroutine(FavouriteSceneButton favouriteSceneButton)
        {
            throw new NotImplementedException();
        }

        public IEnumerator RenameFavouriteSceneCoroutine(FavouriteSceneButton favouriteSceneButton)
        {
            throw new NotImplementedException();
        }
    }
}
