/*
 * Pairs a Thumbnail with an AtalaImage. Both are set once in the constructor and only read
 * afterwards, and TemporaryImageCollection uses the pair to decide which image to dispose.
 */
using Atalasoft.Imaging;
using Atalasoft.Imaging.WinControls;

namespace Simple.FileEditor.Client
{
    class TemporaryImageHolder
    {
        private Thumbnail _thumbnail;
        private AtalaImage _image;

        public TemporaryImageHolder(Thumbnail thumbnail, AtalaImage image)
        {
            _thumbnail = thumbnail;
            _image = image;
        }

        public AtalaImage Image
        {
            get { return _image; }
        }

        public Thumbnail Thumbnail
        {
            get { return _thumbnail; }
        }
    }
}
