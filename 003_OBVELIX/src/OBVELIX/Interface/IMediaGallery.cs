/*
 * Declares adding a file, given by name, to the media gallery.
 */
namespace OBVELIX.Interface
{
    public interface IMediaGallery
    {
        void AddFileToGallery(string name);
    }
}
