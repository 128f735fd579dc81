/*
 * Enumerable wrapper over a private list of elements, exposing only indexing, appending and
 * iteration.
 */
using System.Collections;
using System.Collections.Generic;

namespace Assets.Scripts.Business.MireVideo
{
    public class MireVideoList : IEnumerable<MireVideoElement>
    {
        private List<MireVideoElement> Elements { get; set; }

        public MireVideoList()
        {
            Elements = new List<MireVideoElement>();
        }

        public MireVideoElement this[int index]
        {
            // An out-of-range index throws ArgumentOutOfRangeException from the underlying list.
            get { return Elements[index]; }
            set { Elements[index] = value; }
        }

        public void Add(MireVideoElement mireVideoElement)
        {
            Elements.Add(mireVideoElement);
        }

        public IEnumerator<MireVideoElement> GetEnumerator()
        {
            // Iteration walks the live list, so adding an element during a foreach throws
            // InvalidOperationException when the next element is requested.
            foreach (var element in Elements)
            {
                yield return element;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
