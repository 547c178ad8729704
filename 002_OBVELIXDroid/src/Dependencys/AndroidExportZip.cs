/*
 * Builds one zip archive at a time in a static field that every instance shares. Create starts a
 * fresh unencrypted archive at best compression. SetPassword optionally switches it to AES-256.
 * Files and byte or stream entries are then added, and Export saves it. Before Create runs, each
 * call does nothing except Export's folder creation.
 */
using Ionic.Zip;
using Ionic.Zlib;
using System.IO;
using OBVELIX.Interface;

namespace OBVELIX.Droid.Dependencys
{
    public class AndroidExportZip : IExportZip
    {
        static ZipFile? zipFile;

        public void Create()
        {
            if (zipFile != null)
            {
                zipFile = null;
            }
            zipFile = new ZipFile();
            zipFile.Encryption =EncryptionAlgorithm.None;
            zipFile.CompressionLevel = CompressionLevel.BestCompression;
        }

        public void SetPassword(string password)
        {
            if (zipFile != null)
            {
                // Replaces the "None" set in Create, so it only takes effect after Create has run.
                zipFile.Encryption = EncryptionAlgorithm.WinZipAes256;
                zipFile.Password = password;
               
            }
        }
        public void AddFile(string filename, string archivePath)
        {
            zipFile?.AddFile(filename, archivePath);
        }
        public void AddEntry(byte[] bytes, string archivePath_fileName)
        {
            zipFile?.AddEntry(archivePath_fileName,bytes);
        }
        public void AddEntry(Stream stream,string archivePath_fileName)
        {
            zipFile?.AddEntry(archivePath_fileName, stream);
        }
        public void Export(string zipfilename)
        {
            // Creates the target folder first so that Save has somewhere to write.
            Directory.CreateDirectory(Path.GetDirectoryName(zipfilename));
            zipFile?.Save(zipfilename);
        }
    }
}
