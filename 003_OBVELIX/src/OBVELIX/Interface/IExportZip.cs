/*
 * Contract for building a zip from byte arrays or streams, each under an archive path, then
 * exporting it.
 */
using System.IO;

namespace OBVELIX.Interface
{
    public interface IExportZip
    {
        void Create();
        void SetPassword(string password);
        void AddEntry(byte[] bytes, string archivePath_fileName);
        void AddEntry(Stream stream, string archivePath_fileName);
        void Export(string zipfilename);
    }
}
