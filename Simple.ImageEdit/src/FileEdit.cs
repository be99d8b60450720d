// Namespace Simple.FileEdit: imported by ThumbnailEdit.cs, which uses no type from it.
namespace Simple.FileEdit
{
    internal class Placeholder { }
}
