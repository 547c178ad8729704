using OBVELIX.Common;
using OBVELIX.Controller;
using OBVELIX.View.CustomView;
using OBVELIX.View.Dialog;
using OBVELIX.ViewModel;
using static OBVELIX.Common.Constants;

namespace OBVELIX.View
{
    /// <summary>
    /// The app's one page: FoundationPageHeader, the content body of the current PageName and
    /// FoundationPageFooter, with the dialog and the loading indicator laid over them. The static
    /// members act on the page built last; from another thread they are run on the main thread.
    /// </summary>
    public class FoundationPage : ContentPage
    {
        /// <summary>
        /// Time between the timeout that follows a communication failure and the pause of polling.
        /// </summary>
        private const int DISCONNECT_WAIT_MSEC = 30 * 1000;

        public static PageName nowPage = PageName.Non;

        private static FoundationPage current;
        private static CustomViewDialog showingDialog;

        private readonly ContentView bodyArea = new ContentView();
        private readonly Grid dialogArea = new Grid { IsVisible = false, BackgroundColor = Color.FromRgba(0, 0, 0, 0.5), Padding = new Thickness(20, 60) };
        private readonly CustomViewLoading loading = new CustomViewLoading { IsVisible = false };
        private readonly FoundationPageHeader header = new FoundationPageHeader();
        private readonly RowDefinition headerRow = new RowDefinition(new GridLength(56));

        public FoundationPage(PageName page)
        {
            current = this;
            NavigationPage.SetHasNavigationBar(this, false);
            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");

            var frame = new Grid
            {
                RowDefinitions = { headerRow, new RowDefinition(GridLength.Star), new RowDefinition(new GridLength(64)) },
            };
            frame.Add(header, 0, 0);
            frame.Add(bodyArea, 0, 1);
            frame.Add(new FoundationPageFooter(), 0, 2);
            Content = new Grid { Children = { frame, dialogArea, loading } };

            // The status page is the one of the connected model, as the status tab chooses it; with
            // no pairing yet, the first pairing comes first.
            if (page == PageName.Status && !AppController.GetInstance().SavedData.Pairing.Complete)
            {
                page = PageName.C2_SelectConnectModels;
            }
            reloadView(page == PageName.Status ? FoundationPageViewModel.StatusPageName() : page);
        }

        /// <summary>
        /// The content body shown for a page. A page whose body is not in the app yet shows an
        /// empty body; its constructor goes in a case here.
        /// </summary>
        private static CustomViewContentBody CreateContentBody(PageName page)
        {
            switch (page)
            {
                case PageName.Status:
                    return new Status();
                case PageName.C2_Status:
                    return new C2_Status();
                case PageName.C2OEM_Status:
                    return new C2OEM_Status();
                case PageName.UnitSetting:
                    return new UnitSettingEx();
                case PageName.C2_UnitSetting:
                    return new C2_UnitSetting();
                case PageName.C2_History:
                    return new C2_History();
                case PageName.AppSetting:
                    return new AppSetting();
                case PageName.C2_AppSetting:
                    return new C2_AppSetting();
                case PageName.C2_AppSoftwareInfo:
                    return new C2_AppSoftwareInfo();
                case PageName.C2_SelectConnectModels:
                    return new C2_SelectConnectModels();
                case PageName.C2_SelectConnectProduct:
                    return new C2_SelectConnectProduct();
                default:
                    return new CustomViewContentBody();
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // The height the content bodies get between header and footer.
            App.ContentMainHeight = height - 56 - 64;
            FoundationPageFooter.SetOrientation(width, height, 64);
        }

        private static void RunOnMain(Action action)
        {
            var dispatcher = Microsoft.Maui.Dispatching.Dispatcher.GetForCurrentThread();
            if (dispatcher == null || !dispatcher.IsDispatchRequired)
            {
                action();
            }
            else
            {
                dispatcher.Dispatch(action);
            }
        }

        public static void reloadView(PageName page)
        {
            reloadView(page, null);
        }

        /// <summary>
        /// Shows the content body of the page and tells the header, the footer and the updater.
        /// (No page of the app takes a parameter; param is passed by the D-model settings.)
        /// </summary>
        public static void reloadView(PageName page, object param)
        {
            RunOnMain(() => current?.ShowBody(page));
        }

        private void ShowBody(PageName page)
        {
            Log.dlog("[FoundationPage] reloadView " + nowPage + " -> " + page);
            (bodyArea.Content as CustomViewContentBody)?.OnContentBodyDisplayEnded();
            nowPage = page;
            AppController.GetInstance().Updater.curPage = page;
            FoundationPageHeader.ChangeHeader(page);
            // The OEM status page draws its own header (state, demo end) and the pairing pages their
            // own screen titles, so the frame's header (no title for them) gives way.
            header.IsVisible = page != PageName.C2OEM_Status && page != PageName.C2_SelectConnectModels && page != PageName.C2_SelectConnectProduct;
            headerRow.Height = header.IsVisible ? 56 : 0;
            FoundationPageFooter.selectButton();
            var body = CreateContentBody(page);
            bodyArea.Content = body;
            body.OnContentBodyDisplayed();
            AppController.GetInstance().Updater.ModelUpdateRequest(AppUpdater.ModelUpdateRequestTypes.TabChange);
        }

        public static void DispLoading(bool disp, LoadingReq req)
        {
            Log.dlog("[FoundationPage] DispLoading " + disp + " " + req);
            RunOnMain(() =>
            {
                if (current != null)
                {
                    current.loading.IsVisible = disp;
                }
            });
        }

        /// <summary>
        /// Shows the dialog in place of the one showing, and asks the updater for fresh data. The
        /// showing dialog changes at once; the overlay follows on the main thread.
        /// </summary>
        public static void showDialog(CustomViewDialog dialog)
        {
            if (current == null)
            {
                return;
            }
            showingDialog = dialog;
            RunOnMain(current.ShowDialogArea);
            AppController.GetInstance().Updater.ModelUpdateRequest(AppUpdater.ModelUpdateRequestTypes.ShowDialog);
        }

        public static void closeDialog()
        {
            if (current == null)
            {
                return;
            }
            showingDialog = null;
            RunOnMain(current.ShowDialogArea);
        }

        private void ShowDialogArea()
        {
            var dialog = showingDialog;
            dialogArea.Children.Clear();
            if (dialog != null)
            {
                dialogArea.Children.Add(dialog);
            }
            dialogArea.IsVisible = dialog != null;
        }

        public static bool checkDlg()
        {
            return showingDialog != null;
        }

        public static CustomViewDialog getShowingDialog()
        {
            return showingDialog;
        }

        /// <summary>
        /// Leaves the app's pages for the first pairing (the choice of the model to connect).
        /// </summary>
        public static void showInitialParingAndCloseDialog()
        {
            showPairingPageAndCloseDialog(PageName.C2_SelectConnectModels);
        }

        public static void showPairingPageAndCloseDialog(PageName page)
        {
            closeDialog();
            DispLoading(false, LoadingReq.NONE);
            reloadView(page);
        }

        /// <summary>
        /// The unit answered that this phone is not paired: ask the user to pair again.
        /// </summary>
        public static void PairingUnsolvedNotify()
        {
            if (current != null && showingDialog == null)
            {
                showDialog(DialogCreater.CreateNotifyDialog(DialogCreater.NotifyDialogTypes.PairingUnsolvedNotify));
            }
        }

        /// <summary>
        /// Three timeouts in a row: tell the user there is no communication and mark the adapter
        /// disconnected, so the reconnect runs (and, once reconnected, closes this dialog).
        /// </summary>
        public static void ContinuingTimeoutNotify()
        {
            AppController.GetInstance().AdapterConnectEnabled = AdapterConnectStates.DisConnect;
            if (current != null && showingDialog == null)
            {
                showDialog(DialogCreater.CreateTimeoutHyperlinkDialog("IDS_C2_DLGERROR_GET_TIMEOUT_TITLE", "IDS_C2_DLGERROR_GET_TIMEOUT1",
                    "IDS_C2_DLGERROR_GET_TIMEOUT_LINK", "IDS_C2_DLGERROR_GET_TIMEOUT2", "IDS_COM_CLOSE",
                    () => Log.dlog("[FoundationPage] ContinuingTimeoutNotify link")));
            }
        }

        /// <summary>
        /// Still timing out while disconnected: after DISCONNECT_WAIT_MSEC, if the adapter is still
        /// disconnected, page polling is paused (a reconnect lifts the pause).
        /// </summary>
        public static void DisConnectTimerStart()
        {
            Log.dlog("[FoundationPage] DisConnectTimerStart");
            Task.Run(async () =>
            {
                await Task.Delay(DISCONNECT_WAIT_MSEC);
                if (AppController.GetInstance().AdapterConnectEnabled == AdapterConnectStates.DisConnect)
                {
                    Log.dlog("[FoundationPage] DisConnect: ModelUpdatePaused");
                    AppController.GetInstance().ModelUpdatePaused = true;
                }
            });
        }
    }
}
