#pragma warning disable 1591

[assembly: global::Android.Runtime.ResourceDesignerAttribute("OBVELIX.Droid.Resource", IsApplication=true)]

namespace OBVELIX.Droid
{
	// Aapt managed resource designer class
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.1.99.94")]
	public partial class Resource
	{
		public partial class Layout
		{
			// aapt resource value: 0x7f0b0000
			public const int SilentGame = 2131427328;

			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Layout()
			{
			}
		}

		public partial class Style
		{
			static Style()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Style()
			{
			}
		}
	}
}
#pragma warning restore 1591
