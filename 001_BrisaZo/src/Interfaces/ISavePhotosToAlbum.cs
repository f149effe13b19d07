/*
 * Saves photo data from a stream, with a bool result of the save.
 */
using System.IO;
using System.Threading.Tasks;

namespace BrisaZo.Interfaces
{
    public interface ISavePhotosToAlbum
    {
        Task<bool> SavePhotosWithStreamAsync(Stream stream);
    }
}
