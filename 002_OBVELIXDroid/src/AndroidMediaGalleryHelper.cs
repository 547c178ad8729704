/*
 * Asks the media scanner to index one file so it appears in the gallery, using the static activity
 * as the context.
 */
using System;
using Android.Media;
using Android.Provider;
using OBVELIX.DataModel;
using OBVELIX.Interface;

namespace OBVELIX.Droid
{
	public class AndroidMediaGalleryHelper : IMediaGallery
	{
		public static MainActivity actvity;


		public AndroidMediaGalleryHelper()
		{
		}

		public void AddFileToGallery(String name)
		{
			String []files = new String[] { name };
			// No MIME types and no completion callback are passed.
			MediaScannerConnection.ScanFile(actvity, files, null, null);
		}
	}
}
