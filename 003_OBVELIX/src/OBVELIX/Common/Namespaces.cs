// Namespaces that files of the app name in a using line and that hold nothing they use.
namespace OBVELIX.Common.Const { }
namespace OBVELIX.DataModel.BleFactory.Constant { }
namespace OBVELIX.Model.BleFactory { }
namespace OBVELIX.Resource.StackedBitmap { }
namespace OBVELIX.Resources { }
namespace OBVELIX.View.CustomView.AttachedProperties { }
namespace OBVELIX.View.CustomView.CustomViewParts { }
namespace OBVELIX.View.CustomView.Method { }
namespace OBVELIX.ViewModel.BindableBase { }
namespace OBVELIX.ViewModel.ContentsVM { }
namespace OBVELIX.ViewModel.Controls { }
namespace OBVELIX.ViewModel.Extensions { }
namespace P2Controller.UDViewModels { }
namespace ER001_FD011_MIS_D18_250416 { }
