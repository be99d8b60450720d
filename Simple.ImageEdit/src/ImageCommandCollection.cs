/*
 * Holds an ordered, serializable list of ImageCommand objects. It is built on CollectionBase, so
 * every member forwards to the inner List and only adds the ImageCommand type and casts.
 */
using System;
using System.Collections;

using Atalasoft.Imaging.ImageProcessing;

namespace Simple.ImageEdit
{
    [Serializable()]
    public class ImageCommandCollection : CollectionBase
    {
        public ImageCommandCollection() { }

        public ImageCommand this[int index]
        {
            get { return (ImageCommand)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Returns the index where the command was placed, which is the end of the list.
        /// </summary>
        public int Add(ImageCommand value)
        {
            return List.Add(value);
        }
        public int IndexOf(ImageCommand value)
        {
            return List.IndexOf(value);
        }
        public void Insert(int index, ImageCommand value)
        {
            List.Insert(index, value);
        }
        public void Remove(ImageCommand value)
        {
            List.Remove(value);
        }
        public bool Contains(ImageCommand value)
        {
           return List.Contains(value);
        }
        /// <summary>
        /// Copies through the ICollection view, so the array needs room for every item from index
        /// onward.
        /// </summary>
        public void CopyTo(ImageCommand[] array, int index)
        {
           ((ICollection)this).CopyTo(array, index);
        }
    }
}
