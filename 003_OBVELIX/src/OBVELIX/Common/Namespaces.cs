// A namespace that XAML files of the app declare (xmlns:img) and that holds nothing they use.
namespace OBVELIX.Resource.StackedBitmap { }
