/*
 * Keeps the screen awake or lets it sleep by setting or clearing the keep-screen-on flag on the
 * static activity's window. It can also report whether that flag is set. With no activity
 * assigned, the setters do nothing and the check reports false.
 */
using System;
using Android.Views;
using OBVELIX.Common;
using OBVELIX.Interface;

namespace OBVELIX.Droid
{
	public class AndroidSleepScreen : ISleepScreen
	{
        public static MainActivity actvity;

 		public AndroidSleepScreen()
		{
		}

		/// <summary>
		/// スリープを無効にする
		/// </summary>
		public void SleepDisabled()
		{
			if (actvity != null)
			{
				Log.dlog("Android SleepDisabled ");
				actvity.Window.AddFlags(WindowManagerFlags.KeepScreenOn);
			}
		}

		/// <summary>
		/// スリープを有効にする
		/// </summary>
		public void SleepEnabled()
		{
			if (actvity != null)
			{
				Log.dlog("Android SleepEnabled ");
				actvity.Window.ClearFlags(WindowManagerFlags.KeepScreenOn);
			}
		}

		/// <summary>
		/// スリープ禁止状況の確認
		/// </summary>
		/// <returns>true:Disabled:スリープできない状態 false:Enabled:スリープできる状態</returns>
		public bool SleepCheck()
		{
			bool ret = false;
			if (actvity != null)
			{
				// The flag is masked out so that other flags on the window don't change the
				// result.
				if ((actvity.Window.Attributes.Flags & WindowManagerFlags.KeepScreenOn) == WindowManagerFlags.KeepScreenOn)
				{
					ret = true;
				}
			}
			Log.dlog("Android SleepCheck ret=" + ret.ToString());
			return ret;
		}
	}
}
