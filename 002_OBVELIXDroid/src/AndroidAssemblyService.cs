/*
 * Reads the app's version name from the package manager entry for the running package, using the
 * application context, so no activity is needed.
 */
using System;
using Android.Content.PM;
using OBVELIX.Interface;

namespace OBVELIX.Droid
{
	/// <summary>
	/// アセンブリ情報取得
	/// </summary>
	public class AndroidAssemblyService : IAssemblyService
	{
		/// <summary>
		/// アプリケーションバージョン取得
		/// </summary>
        /// <returns>アプリケーションバージョン文字列</returns>
		public String GetVersionName()
        {
            var context = Android.App.Application.Context;
            var info = context.PackageManager.GetPackageInfo(context.PackageName, 0);
            return info.VersionName;
        }
	}
}
