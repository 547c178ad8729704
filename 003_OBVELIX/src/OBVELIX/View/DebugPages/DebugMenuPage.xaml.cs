/*
 * Debug menu page: its constructor hides the standard navigation bar and applies the app's
 * safe-area handling before loading the XAML layout. Each button handler pushes a new instance of
 * one debug sub-page onto this page's navigation stack. With the default header hidden, the page's
 * own back button removes the page from the stack.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace OBVELIX.View.DebugPages;

public partial class DebugMenuPage : ContentPage
{   //--- Constructor
    public DebugMenuPage()
    {   NavigationPage.SetHasNavigationBar(this, false); // the key to stop default header and back behave
        OBVELIX.Common.EnvInfo.SetSafeArea(this); // default header after navigation and iOS safearea
        InitializeComponent();
    }

    //--- Event handling
    private void OnConnectSettingClicked(object sender, EventArgs args)
    {   Navigation.PushAsync(new DebugConnectSettingPage());
    }
    /// <summary>
    /// Every tap builds a fresh page instance, so a sub-page keeps no state between visits; the
    /// PushAsync task is not awaited.
    /// </summary>
    private void OnStatusClicked(object sender, EventArgs args)
    {   Navigation.PushAsync(new DebugStatusPage());
    }
    private void OnUnitSettingClicked(object sender, EventArgs args)
    {   Navigation.PushAsync(new DebugUnitSettingPage());
    }
    private void OnAppSettingClicked(object sender, EventArgs args)
    {   Navigation.PushAsync(new DebugAppSettingPage());
    }
    private void OnInstallationSettingClicked(object sender, EventArgs args)
    {   Navigation.PushAsync(new DebugInstallationSettingPage());
    }
    private void OnPowerHistoryClicked(object sender, EventArgs args)
    {   Navigation.PushAsync(new DebugPowerHistoryPage());
    }
    private void OnOperationHistoryClicked(object sender, EventArgs args)
    {   Navigation.PushAsync(new DebugOperationHistoryPage());
    }
    private void OnDialogTestClicked(object sender, EventArgs args)
    {   Navigation.PushAsync(new DebugDialogTestPage());
    }
    private void OnButtonTestClicked(object sender, EventArgs args)
    {   Navigation.PushAsync(new DebugButtonTestPage());
    }
    /// <summary>
    /// RemovePage takes this page out of the navigation stack directly, with no pop animation.
    /// </summary>
    void OnBackClicked(object sender, EventArgs e)
    {   Navigation.RemovePage(this);
    }
}
