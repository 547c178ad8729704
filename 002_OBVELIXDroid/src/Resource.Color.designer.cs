namespace OBVELIX.Droid {
	public partial class Resource {
		public partial class Color {
			private Color () { }
			static Color () {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
		}
	}
}
