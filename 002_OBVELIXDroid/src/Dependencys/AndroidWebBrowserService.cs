/*
 * Opens a URI in whatever app handles viewing it, adding NewTask because it starts from the
 * application context.
 */
using Android.Content;
using System;
using OBVELIX.Interface;

namespace OBVELIX.Droid.Dependencys
{
    public class AndroidWebBrowserService:IWebBrowserService
    {
        public void Open(Uri uri)
        {
            var webpageUri = Android.Net.Uri.Parse(uri.AbsoluteUri);
            var intent = new Intent(Intent.ActionView, webpageUri);
            intent.AddFlags(ActivityFlags.NewTask);
            Android.App.Application.Context.StartActivity(intent);
           
        }
    }
}
