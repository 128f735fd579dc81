/*
 * Three removal strategy values, FIFO, LIFO and RandomRemove, with no behaviour of their own.
 */
namespace Assets.Scripts.Helpers.ImageHelpers
{
    public enum SpriteBufferRemoveStrategy
    {
        FIFO,
        LIFO,
        RandomRemove
    }
}
