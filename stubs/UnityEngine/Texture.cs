// Stand-in for the Unity engine: Texture.
namespace UnityEngine
{
    public class Texture : Object
    {
        internal int _width;
        internal int _height;

        /// <summary>
        /// Unity's base Texture width and height setters throw NotImplementedException; these
        /// setters store the value.
        /// </summary>
        public virtual int width
        {
            get { return _width; }
            set { _width = value; }
        }

        public virtual int height
        {
            get { return _height; }
            set { _height = value; }
        }
    }
}
