// Namespaces that files of the app name in a using line and that hold nothing they use.
namespace OBVELIX.Characters { }
namespace OBVELIX.Common.Const { }
namespace OBVELIX.DataModel.BleFactory.Constant { }
namespace OBVELIX.DataModel.Const_DataModel { }
namespace OBVELIX.Model.BleFactory { }
namespace OBVELIX.Model.Data { }
namespace OBVELIX.Model.Event { }
namespace OBVELIX.Resource.StackedBitmap { }
namespace OBVELIX.Resources { }
namespace OBVELIX.View.CustomView.AttachedProperties { }
namespace OBVELIX.View.CustomView.CustomViewParts { }
namespace OBVELIX.View.CustomView.Method { }
namespace OBVELIX.View.Pairing { }
namespace OBVELIX.View.View1 { }
namespace OBVELIX.ViewModel.BindableBase { }
namespace OBVELIX.ViewModel.ContentsVM { }
namespace OBVELIX.ViewModel.Controls { }
namespace OBVELIX.ViewModel.Extensions { }
namespace OBVELIX.ViewModel.UserControlSub { }
namespace OBVELIX.ViewModel.View1 { }
namespace OBVELIX.ViewModel.Observer { public static class UpdaterNotification { } }
namespace P2Controller.UDViewModels { }
namespace TaskWait { }
namespace ER001_FD011_MIS_D18_250416 { }
