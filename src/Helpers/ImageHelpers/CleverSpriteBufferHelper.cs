/*
 * Caches sprites in memory under a pixel budget derived from the screen size. Ordinary sprites are
 * keyed by hash and requested size and counted against the budget; once usage reaches it,
 * AddSprite evicts entries by the chosen strategy before inserting. Hashes under
 * "component/Themes/" go to a separate map keyed by hash alone that is never counted, evicted or
 * destroyed. Sprites whose width plus height reach the screen's width plus height are neither
 * stored nor returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Helpers.ImageHelpers
{
    public class CleverSpriteBufferHelper
    {
        /// <summary>
        /// Insertion order matters here: FIFO and LIFO eviction rely on enumeration order to pick
        /// the oldest or newest key.
        /// </summary>
        private OrderedDictionary<string, Sprite> _bufferedSprites;
        private Dictionary<string, Sprite> _ressourcesSprites;


        private Int64 _availableSizeForSprites;
        private Int64 _currentUsage;
        private int _spriteSizeLimit;

        private SpriteBufferRemoveStrategy _removeStrategy;


        private readonly int NumberOfTime = 10;

        public  CleverSpriteBufferHelper(SpriteBufferRemoveStrategy removeStrategy= SpriteBufferRemoveStrategy.FIFO)
        {
            // The readonly field is overwritten here, so the budget factor is 300, not 10; a
            // 1920×1080 screen allows 2,073,600 × 300 = 622,080,000 texture pixels.
            NumberOfTime = 300;
            _availableSizeForSprites = (Int64)Screen.width * Screen.height * NumberOfTime;
            _currentUsage = 0;
            _bufferedSprites = new OrderedDictionary<string, Sprite>();
            _ressourcesSprites = new Dictionary<string, Sprite>();
            // Cut-off compared against width + height: on 1920×1080 it is 3000, so a 2000×1000
            // request is neither cached nor looked up.
            _spriteSizeLimit = Screen.width + Screen.height;
            _removeStrategy = removeStrategy;
        }

        public bool IsFull()
        {
            return _currentUsage >= _availableSizeForSprites;
        }

        public Sprite GetSprite(string hash, int width, int height)
        {
            Sprite result = null;
            if (width + height >= _spriteSizeLimit)
                return result;

            // Theme lookups ignore width and height, so one theme sprite serves every size.
            if (hash.StartsWith("component/Themes/"))
            {
                if (_ressourcesSprites.ContainsKey(hash))
                    _ressourcesSprites.TryGetValue(hash, out result);
            }
            else
            {
                // Key example: hash "abc" at 64×32 becomes "abc_64x32"; the same hash at another
                // size is a separate entry.
                string keyPath = string.Format("{0}_{1}x{2}", hash, width, height);
                _bufferedSprites.TryGetValue(keyPath, out result);
            }
            return result;
        }

        public void AddSprite(string hash, Sprite s, int width, int height)
        {
            if (s == null)
                return;

            if (width + height < _spriteSizeLimit)
            {
                // Eviction runs before insertion and only while usage is at or above the budget,
                // so the new sprite can push usage past it; it also runs for theme sprites even
                // though they are not counted.
                while (_currentUsage >= _availableSizeForSprites)
                {
                    switch (_removeStrategy)
                    {
                        case SpriteBufferRemoveStrategy.RandomRemove:
                            RandomRemoveSpriteFromBuffer();
                            break;
                        case SpriteBufferRemoveStrategy.FIFO:
                            FIFORemoveFromSpriteBuffer();
                            break;
                        case SpriteBufferRemoveStrategy.LIFO:
                            LIFORemoveFromSpriteBuffer();
                            break;
                    }

                }
                if (hash.StartsWith("component/Themes/"))
                {
                    if (!_ressourcesSprites.ContainsKey(hash))
                    {
                        _ressourcesSprites.Add(hash, s);
                    }
                }
                else
                {
                    string keyPath = string.Format("{0}_{1}x{2}", hash, width, height);
                    if (!_bufferedSprites.ContainsKey(keyPath))
                    {
                        // Usage counts the texture's own pixels, not the requested width and
                        // height, and only for a new key; a duplicate leaves both usage and the
                        // stored sprite unchanged.
                        _currentUsage += s.texture.width * s.texture.height;
                        _bufferedSprites.Add(keyPath, s);
                    }
                }
            }
            // Logs the usage line on every call, including skipped oversized or duplicate sprites.
            Debug.LogWarning(ToString());
        }

        private void FIFORemoveFromSpriteBuffer()
        {
            // Takes the first enumerated entry, the oldest: the buffer keeps insertion order.
            string key = _bufferedSprites.ElementAt(0).Key;
            _currentUsage -= _bufferedSprites[key].texture.width * _bufferedSprites[key].texture.height;
            _bufferedSprites.Remove(key);
            return;
        }

        private void LIFORemoveFromSpriteBuffer()
        {
            string key = _bufferedSprites.ElementAt(_bufferedSprites.Count - 1).Key;
            _currentUsage -= _bufferedSprites[key].texture.width * _bufferedSprites[key].texture.height;
            _bufferedSprites.Remove(key);
            return;
        }

        private void RandomRemoveSpriteFromBuffer()
        {
            // Random.Range with ints excludes the upper bound, so the index stays within
            // 0..Count-1.
            string key = _bufferedSprites.ElementAt(UnityEngine.Random.Range(0, _bufferedSprites.Count)).Key;
            _currentUsage -= _bufferedSprites[key].texture.width * _bufferedSprites[key].texture.height;
            _bufferedSprites.Remove(key);
            return;
        }

        public String ToString()
        {
            // Integer percentage: 311,040,000 used of 622,080,000 prints 50%.
            return String.Format("Usage : {0}%, remove strategy : {1}", (_currentUsage*100) / _availableSizeForSprites, _removeStrategy);
        }

        public void SetRemoveStrategy(SpriteBufferRemoveStrategy remStrategy)
        {
            _removeStrategy = remStrategy;
        }

        /// <summary>
        /// Destroys the textures of cached ordinary sprites, then recomputes budget and size limit
        /// from the current screen and resets the strategy to FIFO whatever the constructor chose;
        /// theme sprites stay in their map untouched.
        /// </summary>
        public void Clean()
        {
            foreach (var item in _bufferedSprites)
            {
                UnityEngine.GameObject.Destroy(item.Value.texture);
            }

            _bufferedSprites = new OrderedDictionary<string, Sprite>();
            _availableSizeForSprites = (Int64)Screen.width * Screen.height * NumberOfTime;
            _currentUsage = 0;
            _bufferedSprites = new OrderedDictionary<string, Sprite>();
            _spriteSizeLimit = Screen.width + Screen.height;
            _removeStrategy = SpriteBufferRemoveStrategy.FIFO;
        }

    }
}
