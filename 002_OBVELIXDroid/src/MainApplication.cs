/*
 * Defines the Android application class. Its constructor maps each OBVELIX service interface to
 * its Android implementation in MAUI's DependencyService, and CreateMauiApp hands app building to
 * the shared MauiProgram.
 */
using System;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.OS;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Hosting;
using OBVELIX.Droid.Dependencys;

namespace OBVELIX.Droid;

[Application]
public class MainApplication : MauiApplication
{
    /// <summary>
    /// The application object is constructed before any activity, so these mappings already exist
    /// when MainActivity.OnCreate calls DependencyService.Get.
    /// </summary>
    public MainApplication(IntPtr handle, JniHandleOwnership ownership) : base(handle, ownership) {
      DependencyService.Register<OBVELIX.Interface.IAssemblyService, AndroidAssemblyService>();
      DependencyService.Register<OBVELIX.Interface.ICommonWidget, AndroidCommonWidget>();
      DependencyService.Register<OBVELIX.Interface.IEnvInfo, AndroidEnvInfo>();
      DependencyService.Register<OBVELIX.Interface.IExportZip, AndroidExportZip>();
      DependencyService.Register<OBVELIX.Interface.IFileSystem, AndroidFileSystem>();
      DependencyService.Register<OBVELIX.Interface.IIPAddress, AndroidIPAddress>();
      DependencyService.Register<OBVELIX.Interface.ILog, AndroidLog>();
      DependencyService.Register<OBVELIX.Interface.IMediaGallery, AndroidMediaGalleryHelper>();
      DependencyService.Register<OBVELIX.Interface.IOrientationControl, AndroidOrientationControl>();
      DependencyService.Register<OBVELIX.Interface.ISendEmail, AndroidSendEmail>();
      DependencyService.Register<OBVELIX.Interface.ISleepScreen, AndroidSleepScreen>();
      DependencyService.Register<OBVELIX.Interface.IWebBrowserService, AndroidWebBrowserService>();
      // MainActivity casts the IWifiConnect it fetches to AndroidWifiConnect, so the cast holds
      // only while this line maps the interface to that type.
      DependencyService.Register<OBVELIX.Interface.IWifiConnect, AndroidWifiConnect>();
      DependencyService.Register<OBVELIX.Interface.ISystemTheme, AndroidSystemTheme>();
    }
    protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
}
