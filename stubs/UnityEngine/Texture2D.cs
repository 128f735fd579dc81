// Stand-in for the Unity engine: Texture2D (size only; LoadImage reads the size from PNG or JPEG data).
namespace UnityEngine
{
    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            _width = width;
            _height = height;
            name = string.Empty;
        }

        /// <summary>Takes the image's size; false (texture unchanged) when the data is not PNG or JPEG.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || !TryReadSize(data, out int w, out int h))
            {
                return false;
            }
            // Only the width and height are taken from the data and no pixels are decoded, unlike
            // Unity, whose LoadImage loads the image's pixels into the texture and resizes it to
            // match.
            _width = w;
            _height = h;
            return true;
        }

        private static bool TryReadSize(byte[] d, out int w, out int h)
        {
            w = 0;
            h = 0;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return true;
            }
            if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF)
                    {
                        i++;
                        continue;
                    }
                    byte marker = d[i + 1];
                    if (marker == 0xD8 || marker == 0x01 || marker >= 0xD0 && marker <= 0xD7 || marker == 0xFF)
                    {
                        i += marker == 0xFF ? 1 : 2;
                        continue;
                    }
                    int length = (d[i + 2] << 8) | d[i + 3];
                    bool startOfFrame = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
                    if (startOfFrame)
                    {
                        h = (d[i + 5] << 8) | d[i + 6];
                        w = (d[i + 7] << 8) | d[i + 8];
                        return true;
                    }
                    i += 2 + length;
                }
            }
            return false;
        }
    }
}
