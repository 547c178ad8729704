/*
 * Shows long-duration Android toasts anchored at the top of the screen.
 */
using Android.Content;
using Android.Widget;
using OBVELIX.Interface;

namespace OBVELIX.Droid.Dependencys
{
    public class AndroidCommonWidget : ICommonWidget
    {
        /// <summary>
        /// Must be assigned before Toast runs, because MakeText receives it as the context.
        /// </summary>
        public static Context appContext;       
        public void Toast(string message)
        {
            var toast=Android.Widget.Toast.MakeText(appContext, message, ToastLength.Long);
            toast.SetGravity(Android.Views.GravityFlags.Top, 0,0);
            toast.Show();
        }       
    }
}
