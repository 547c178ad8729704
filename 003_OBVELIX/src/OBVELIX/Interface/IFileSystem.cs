/*
 * Platform contract that FileSystem forwards each call to; permission checks return a
 * CommonCheckStatus.
 */
using static OBVELIX.Common.Constants;

namespace OBVELIX.Interface
{
    public interface IFileSystem
    {
        CommonCheckStatus checkFilePermission();
        string getExternalPath();
        string getFolderSeparatorChar();
        void deleteFile(string path);
    }
}
