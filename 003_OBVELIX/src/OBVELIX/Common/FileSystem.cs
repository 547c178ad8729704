using OBVELIX.Interface;
using static OBVELIX.Common.Constants;

namespace OBVELIX.Common
{
    /// <summary>
    /// The phone's storage: hands each call on to the platform's IFileSystem.
    /// </summary>
    public class FileSystem
    {
        private static FileSystem instance = null;

        public static FileSystem GetInstance()
        {
            return instance ??= new FileSystem();
        }

        private IFileSystem Service
        {
            get { return DependencyService.Get<IFileSystem>(); }
        }

        /// <summary>
        /// The platform check may wait for the user's answer, so it runs off the calling thread.
        /// </summary>
        public Task<CommonCheckStatus> checkFilePermission()
        {
            return Task.Run(() => Service.checkFilePermission());
        }

        /// <summary>
        /// The app's root folder.
        /// </summary>
        public string getExternalPath()
        {
            return Service.getExternalPath();
        }

        public string getFolderSeparatorChar()
        {
            return Service.getFolderSeparatorChar();
        }

        public void deleteFile(string path)
        {
            Service.deleteFile(path);
        }
    }
}
