/*
 * Checks two helpers against a screen resolution set through Unity. The sprite buffer, once full,
 * drops a sprite by its remove strategy but keeps theme sprites. ScreenHelper scales sizes per
 * axis and works out a DPI.
 */
using Assets.Scripts.Helpers.ImageHelpers;
using Assets.Scripts.Helpers.ScreenHelpers;
using UnityEngine;
using Xunit;

namespace Valvatro.Tests
{
    public class HelperTests : SceneFixture
    {
        private static Sprite Picture(int size)
        {
            return Sprite.Create(new Texture2D(size, size), new Rect(0, 0, size, size), Vector2.zero);
        }

        [Theory]
        [InlineData(SpriteBufferRemoveStrategy.FIFO, "a")]
        [InlineData(SpriteBufferRemoveStrategy.LIFO, "c")]
        [InlineData(SpriteBufferRemoveStrategy.RandomRemove, null)]
        public void SpriteBufferMakesRoomWhenFullAndKeepsThemeSprites(SpriteBufferRemoveStrategy strategy, string evicted)
        {
            // 100x100 screen: a budget of 3 million texture pixels, three 1000x1000 sprites.
            UnityEngine.Screen.SetResolution(100, 100, true);
            var buffer = new CleverSpriteBufferHelper(strategy);
            var theme = Picture(1000);
            // The key lies under a Themes path, so this sprite must survive any eviction.
            buffer.AddSprite("component/Themes/Dark/back", theme, 10, 10);
            foreach (var hash in new[] { "a", "b", "c" })
            {
                buffer.AddSprite(hash, Picture(1000), 10, 10);
            }
            Assert.True(buffer.IsFull());

            // The buffer is full, so adding "d" must drop one of a, b and c: FIFO drops "a", LIFO
            // drops "c", and RandomRemove any one of them.
            buffer.AddSprite("d", Picture(1000), 10, 10);

            Assert.NotNull(buffer.GetSprite("d", 10, 10));
            var left = new[] { "a", "b", "c" };
            int kept = 0;
            foreach (var hash in left)
            {
                if (buffer.GetSprite(hash, 10, 10) != null) kept++;
                else if (evicted != null) Assert.Equal(evicted, hash);
            }
            Assert.Equal(2, kept);
            Assert.Same(theme, buffer.GetSprite("component/Themes/Dark/back", 10, 10));
            // A stored sprite is not returned for a request of other dimensions.
            Assert.Null(buffer.GetSprite("d", 150, 60));
        }

        [Fact]
        public void ScreenHelperScalesEachAxisFromTheReferenceScreen()
        {
            UnityEngine.Screen.SetResolution(1280, 720, true);
            var small = ScreenHelper.AjustWidthHeightToCurrentScreenSize(100, 100);
            // The reference screen is 1920x1080 on both axes: 100 * 1280 / 1920 = 66.67 and 100 *
            // 720 / 1080 = 66.67.
            Assert.Equal(66.67f, small.x, 2);
            Assert.Equal(66.67f, small.y, 2);

            UnityEngine.Screen.SetResolution(2560, 1080, true);
            var wide = ScreenHelper.AjustWidthHeightToCurrentScreenSize(100, 100);
            // Each axis scales on its own: 100 * 2560 / 1920 = 133.33, while the height stays 100
            // * 1080 / 1080 = 100.
            Assert.Equal(133.33f, wide.x, 2);
            Assert.Equal(100f, wide.y, 2);

            ScreenHelper.CurrentDevice = new PhysicalDeviceType { Name = "Galaxy S5", Diagonal = 5.1f, Width = 1920, Height = 1080 };
            // The diagonal in pixels is sqrt(1920² + 1080²) ≈ 2202.9, and 2202.9 / 5.1 ≈ 431.9,
            // which rounds to 432.
            Assert.Equal(432f, ScreenHelper.GetDpiFromResolutionAndScreenDiag(), 0);
        }
    }
}
