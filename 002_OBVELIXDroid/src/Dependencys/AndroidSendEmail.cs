/*
 * Opens an email app with the recipient, subject, body and one attached file. It returns false
 * when no installed app can handle the send intent. The file path becomes a content URI through
 * the app's FileProvider, whose authority is the package name plus ".provider".
 */
using Android.Content;
using Android.Net;
using Android.OS;
using AndroidX.Core.Content;
using OBVELIX.Interface;

namespace OBVELIX.Droid.Dependencys
{
    public class AndroidSendEmail : ISendEmail
    {
        public bool OpenEmailApp(string recipient,string subject, string body,string path)
        {
            bool ret = false;
            Context context = Android.App.Application.Context;
            var uri = FileProvider.GetUriForFile(context, context.PackageName + ".provider", new Java.IO.File(path));    
            string[] emailAddress = {recipient };
            Intent emailIntent = new Intent(Android.Content.Intent.ActionSend);            
            // NewTask is needed because the activity starts from the application context rather
            // than an activity, and GrantReadUriPermission lets the receiving app read the
            // attachment URI.
            emailIntent.AddFlags(ActivityFlags.NewTask|ActivityFlags.GrantReadUriPermission);
            emailIntent.PutExtra(Intent.ExtraEmail, emailAddress);
            emailIntent.PutExtra(Intent.ExtraSubject, subject);
            emailIntent.PutExtra(Intent.ExtraText, body);
            emailIntent.SetType("*/*");
            emailIntent.PutExtra(Intent.ExtraStream, uri);

            if (emailIntent.ResolveActivity(Android.App.Application.Context.PackageManager) != null)
            {
                Android.App.Application.Context.StartActivity(emailIntent);
                ret = true;
            }          
            return ret;
        }
    }
}
