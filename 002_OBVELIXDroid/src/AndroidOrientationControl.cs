/*
 * Locks the static activity to portrait or releases that lock, depending on the flag; the activity
 * must be assigned before the first call.
 */
using Android.Content.PM;
using OBVELIX.Common;
using OBVELIX.Interface;

namespace OBVELIX.Droid
{
	/// <summary>
	/// Android側 回転指示クラス
	/// </summary>
	class AndroidOrientationControl : IOrientationControl
	{
		public static MainActivity actvity;

		/// <summary>
		/// Orientationの固定を切り替える
		/// </summary>
		/// <param name="hold">true:縦向きに固定 false:固定解除</param>
        /// <returns>オリエンテーション種別</returns>
		public ManualRotationTypes setOrientationHold(bool hold)
		{
			Log.dlog("[Android] setOrientationHold hold=" + hold.ToString());
			if (hold)
			{
				actvity.RequestedOrientation = ScreenOrientation.Portrait;
			}
			else
			{
				// Unspecified hands the choice of orientation back to the system and the
				// activity's own settings.
				actvity.RequestedOrientation = ScreenOrientation.Unspecified;
			}
            return ManualRotationTypes.ManualRotationTypesPortrait;
		}
	}
}
