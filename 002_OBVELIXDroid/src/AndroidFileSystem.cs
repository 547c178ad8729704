/*
 * Provides storage helpers that use the static mainActivity and appContext, which must be assigned
 * first: a write-permission check, the external folder path, the path separator and file deletion.
 * The permission check is the only helper that needs mainActivity. The path lookup uses appContext
 * when it is present and falls back otherwise.
 */
using System;
using Android.Content;
using Android.OS;
using OBVELIX.Common;
using OBVELIX.Interface;

namespace OBVELIX.Droid
{
    /// <summary>
    /// ファイルシステムのサポート
    /// </summary>
    public class AndroidFileSystem : IFileSystem
    {
        public static MainActivity mainActivity;
        public static Context appContext;

        /// <summary>
        /// Test
        /// </summary>
        public void Test()
        {
        }

        /// <summary>
        /// 端末ストレージのアクセス確認
        /// </summary>
        public Constants.CommonCheckStatus checkFilePermission()
        {
            // From major version 11 no permission is requested, and NoError is returned directly.
            if (mainActivity.GetAndroidMajorVersion() >= 11)
            {
                return Constants.CommonCheckStatus.NoError;
            }
            else
            {
                // If the permission is not yet granted, the calling thread blocks in 500 ms steps,
                // with no timeout, until the activity sets PermissionCheckComplete. The outcome
                // then comes from LastCheckPermissionResult.
                if (!mainActivity.CheckMyPermission(Android.Manifest.Permission.WriteExternalStorage))
                {
                    while (!mainActivity.PermissionCheckComplete)
                    {
                        Log.dlog("CheckMyPermission wait..");
                        System.Threading.Tasks.Task.Delay(500).Wait();
                    }
                    Log.dlog("CheckMyPermission result = " + mainActivity.LastCheckPermissionResult.ToString());
                    if (!mainActivity.LastCheckPermissionResult)
                    {
                        return Constants.CommonCheckStatus.FileAccessPermissionError;
                    }
                }

                return Constants.CommonCheckStatus.NoError;
            }
        }

        /// <summary>
        /// 外部ストレージのパス取得
        /// </summary>
        public String getExternalPath()
        {
            if (appContext != null)
            {
                // With appContext set, this returns the app-specific external files folder; the
                // null argument asks for the folder's root rather than a typed subfolder.
                return appContext.GetExternalFilesDir(null).AbsolutePath;
            }
            else
            {
                // Without appContext, the shared external storage root is returned instead.
                return Android.OS.Environment.ExternalStorageDirectory.Path;
            }
        }

        /// <summary>
        /// 端末のフォルダ区切り文字を返す
        /// </summary>
        public String getFolderSeparatorChar()
        {
            return System.IO.Path.DirectorySeparatorChar.ToString();
        }

        /// <summary>
        /// ファイル削除
        /// </summary>
        public void deleteFile(String path)
        {
            // A path with no file is ignored rather than reported.
            if (System.IO.File.Exists(path))
            {
                System.IO.File.Delete(path);
            }
        }

    }
}
