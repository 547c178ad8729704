using System;
using Android.App;
using OBVELIX.Interface;

namespace OBVELIX.Droid
{
	/// <summary>
	/// ロード中メッセージ
	/// </summary>
	public class LoadingMessage : ILoadingMessage
	{
		/// <summary>
		/// プログレスバー
		/// </summary>
		ProgressDialog progress = null;
		
		/// <summary>
		/// 表示中かどうか
		/// </summary>
		bool ishow = false;
		
		/// <summary>
		/// 表示
		/// </summary>
		/// <param name="message">メッセージ</param>
		public void Show(String message)
		{
			// The dialog is built on the current activity, whose window it shows in. Each Show makes
			// a new dialog, and a dialog shown earlier is not dismissed.
			progress = new ProgressDialog(Microsoft.Maui.ApplicationModel.Platform.CurrentActivity);
			progress.Indeterminate = true;
			progress.SetProgressStyle(ProgressDialogStyle.Spinner);
			progress.SetCancelable(false);
			progress.SetMessage(message);
			progress.Show();
			ishow = true;
		}

		/// <summary>
		/// 非表示
		/// </summary>
		public void Hide()
		{
			if (progress != null)
			{
				// Only the most recent dialog is dismissed. The reference is kept, so a second
				// Hide calls Dismiss again.
				progress.Dismiss();
			}
			ishow = false;
			return;
		}

		/// <summary>
		/// 表示中かどうか
		/// </summary>
		public Boolean IsShow
		{
			get {return ishow;}
		}
	}
}
