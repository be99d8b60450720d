/*
 * Keeps a list of holders that pair a thumbnail with an image, and disposes a holder's image when
 * that holder leaves the list. Add keeps each holder in the list at most once. Clear disposes
 * every non-null image. Remove by holder disposes its image only when the holder is listed. Remove
 * by thumbnail disposes the image only when it is not the thumbnail's own image.
 */
using System;
using System.Collections.Generic;
using Atalasoft.Imaging.WinControls;

namespace Simple.FileEditor.Client
{
    class TemporaryImageCollection
    {
        private List<TemporaryImageHolder> _items = new List<TemporaryImageHolder>();

        public TemporaryImageCollection()
        {
        }

        public void Add(TemporaryImageHolder item)
        {
            // Removing first keeps a holder in the list at most once; its image stays, as the
            // holder is added again.
            _items.Remove(item);
            _items.Add(item);
        }

        public void Clear()
        {
            foreach (TemporaryImageHolder item in _items)
            {
                if (item.Image != null)
                    item.Image.Dispose();
            }
            _items.Clear();
        }

        public void Remove(TemporaryImageHolder item)
        {
            // Returning early when the holder is absent means an unlisted holder's image is left
            // undisposed.
            int index = _items.IndexOf(item);
            if (index == -1)
                return;

            if (item.Image != null)
                item.Image.Dispose();
            _items.Remove(item);
        }

        /// <summary>
        /// Only the first holder whose Thumbnail equals the argument under == is removed.
        /// </summary>
        public void Remove(Thumbnail thumbnail)
        {
            TemporaryImageHolder item = null;
            foreach (TemporaryImageHolder holder in _items)
            {
                if (holder.Thumbnail == thumbnail)
                {
                    item = holder;
                    break;
                }
            }

            if (item != null)
            {
                _items.Remove(item);
                // An image that is the same object the thumbnail holds is not disposed, so the
                // thumbnail's image stays usable.
                if (item.Image != null && item.Image != item.Thumbnail.Image)
                    item.Image.Dispose();
            }
        }

        public bool Contains(Thumbnail thumbnail)
        {
            foreach (TemporaryImageHolder item in _items)
            {
                if (item.Thumbnail == thumbnail)
                    return true;
            }
            return false;
        }
    }
}
