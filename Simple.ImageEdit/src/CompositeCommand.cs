using Atalasoft.Imaging;
using Atalasoft.Imaging.ImageProcessing;

namespace Simple.ImageEdit
{
    /// <summary>
    /// Runs its commands in order, each on the result of the one before. A command that does not
    /// support the pixel format it is given is skipped, as AtaFunctions.ApplyCommand does.
    /// </summary>
    public class CompositeCommand : ImageCommand
    {
        public ImageCommandCollection Commands { get; } = new ImageCommandCollection();

        protected override ImageResults PerformActualCommand(AtalaImage image)
        {
            AtalaImage result = image;
            foreach (ImageCommand command in Commands)
            {
                if (!command.IsPixelFormatSupported(result.PixelFormat))
                    continue;
                AtalaImage next = command.Apply(result).Image;
                // Only the images made in between are disposed; the caller's image is left alone.
                if (result != image && next != result)
                    result.Dispose();
                result = next;
            }
            return new ImageResults(result);
        }
    }
}
