/*
 * Reports display and platform values taken from the static activity, which must be assigned
 * before use.
 */
using Android.Content;
using Android.Provider;
using Android.Util;
using OBVELIX.Interface;

namespace OBVELIX.Droid
{
    public class AndroidEnvInfo : IEnvInfo
	{
		public static MainActivity actvity;

        public AndroidEnvInfo() { }

		public float getFontScale()
		{
			float fontsize = 1.0f;
			if ((actvity != null) && (actvity.ContentResolver != null))
			{
                // Falls back to 1 when the system has no font-scale setting; the result stays 1.0
                // when the activity or its resolver is missing.
                fontsize = Settings.System.GetFloat(actvity.ContentResolver, Settings.System.FontScale, 1);
			}
			return fontsize;
		}

		public int GetMajorVersion()
		{
			return actvity.GetAndroidMajorVersion();
		}
	}
}
