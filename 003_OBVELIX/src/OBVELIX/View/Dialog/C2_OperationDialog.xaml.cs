/*
 * Shows a dialog whose loading indicator stays up until its C2_StatusViewModel first raises
 * PropertyChanged, or until 2000 ms pass, whichever comes first. Both paths end in
 * Vm_PropertyChanged, which hides the indicator, clears the pending flag and unsubscribes. Size
 * changes switch between a horizontal and a vertical layout.
 */
using System.Threading.Tasks;
using OBVELIX.Controller;
using OBVELIX.Common;
using OBVELIX.View.CustomView;
using OBVELIX.ViewModel;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics.Converters;
using System.ComponentModel;
using Microsoft.Maui.Controls;
using OBVELIX.View.CustomParts;

namespace OBVELIX.View.Dialog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class C2_OperationDialog : CustomViewDialog
    {
        /// <summary>
        /// True only while a loading indicator is shown and no property change has arrived yet; the
        /// timeout task reads it.
        /// </summary>
        bool timeoutPropertyChangedFlag = false;
        public C2_OperationDialog()
        {
            this.InitializeComponent();
            this.createLayout();
            // If no change arrives within 2000 ms, the handler runs with null arguments, so the
            // indicator is still hidden.
            Task.Run(() =>
            {
                Task.Delay(2000).Wait();
                if (this.timeoutPropertyChangedFlag == true)
                {
                    Log.dlog("[C2_OperationDialog] createLayout task Vm_PropertyChanged timeout");
                    this.Vm_PropertyChanged(null, null);
                }
            });
        }

        private void createLayout()
        {
            C2_StatusViewModel vm = BindingContext as C2_StatusViewModel;
            // Without this view model, no indicator is shown and the flag stays false, so the
            // timeout does nothing.
            if (vm != null)
            {
                FoundationPage.DispLoading(true, Constants.LoadingReq.TYPE3);
                this.timeoutPropertyChangedFlag = true;
                vm.PropertyChanged += Vm_PropertyChanged;
            }
        }

        /// <summary>
        /// Ignores sender and args, so null arguments work; unsubscribing makes it run once.
        /// </summary>
        private void Vm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            FoundationPage.DispLoading(false, Constants.LoadingReq.TYPE4);
            this.timeoutPropertyChangedFlag = false;
            C2_StatusViewModel vm = BindingContext as C2_StatusViewModel;
            if (vm != null)
            {
                vm.PropertyChanged -= Vm_PropertyChanged;
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (HorizontalLayout != null && VerticalLayout != null)
            {
                // For example, 800 by 600 picks horizontal; equal sides pick vertical.
                if (width > height)
                {
                    Log.dlog("[C2_OperationDialog] Horizontal");
                    HorizontalLayout.IsVisible = true;
                    VerticalLayout.IsVisible = false;
                }
                else
                {
                    Log.dlog("[C2_OperationDialog] Vertical");
                    HorizontalLayout.IsVisible = false;
                    VerticalLayout.IsVisible = true;
                }
            }
        }

    }
}
