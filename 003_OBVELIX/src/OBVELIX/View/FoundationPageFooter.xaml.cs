/*
 * Drives a footer tab bar that has a vertical and a horizontal grid, each holding four tab buttons
 * for status, unit setting, history and app setting. The constructor copies the newest instance's
 * controls into static fields, so the static methods act on whichever footer was built last, and
 * they must not run before any footer exists. selectButton first calls allResetButton, which loads
 * the icon set for the connected model and dims every tab, then brightens the tab that matches
 * FoundationPage.nowPage in both layouts. SetOrientation shows exactly one of the two grids, based
 * on the page's aspect.
 */
using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using OBVELIX.View.CustomView;
using OBVELIX.ViewModel;

namespace OBVELIX.View;

public partial class FoundationPageFooter : ContentView
{
	/// <summary>
	/// These statics are overwritten by each new instance, and all dereferences below use the
	/// null-forgiving operator, so a call made before construction throws a NullReferenceException.
	/// </summary>
	private static FoundationPageFooter? tabFooter;
	private static Grid? tabVerticalLayout;
	private static Grid? tabHorizontalLayout;
	private static CVButton? tabStatusButton;
	private static CVButton? tabUnitsettingButton;
	private static CVButton? tabHistoryButton;
	private static CVButton? tabAppsettingButton;
	private static CVButton? tabHoriStatusButton;
	private static CVButton? tabHoriUnitsettingButton;
	private static CVButton? tabHoriHistoryButton;
	private static CVButton? tabHoriAppsettingButton;

	/// <summary>
	/// NoModel is never returned by GetConnectedModel and has no entry in the icon tables; it only
	/// serves as the starting value of PreviousModel.
	/// </summary>
	private enum Model
	{
		NoModel,
		DModel,
		C2Model,
		OemModel
	}

	private enum FooterType
	{
		Status,
		UnitSetting,
		History,
		AppSetting
	}

	/// <summary>
	/// Because GetConnectedModel never yields NoModel, the first allResetButton call always sees a
	/// model change and loads icons.
	/// </summary>
	private static Model PreviousModel = Model.NoModel;

	/// <summary>
	/// Portrait icon names for each tab. The C2 table differs from this one only in the UnitSetting
	/// icon, and the OEM table replaces all four icons.
	/// </summary>
	private static Dictionary<FooterType,string> DmodelFooterimage = new Dictionary<FooterType, string>
	{
		{ FooterType.Status, "tab_icon_status.png" },
		{ FooterType.UnitSetting, "tab_icon_unitsetting.png" },
		{ FooterType.History, "tab_icon_history.png" },
		{ FooterType.AppSetting, "tab_icon_appsetting.png" }
	};

	/// <summary>
	/// The horizontal-layout counterpart of each table uses the same names with a "_w" suffix, and
	/// the keys line up one to one.
	/// </summary>
	private static Dictionary<FooterType,string> HoriDmodelFooterimage = new Dictionary<FooterType, string>
	{
		{ FooterType.Status, "tab_icon_status_w.png" },
		{ FooterType.UnitSetting, "tab_icon_unitsetting_w.png" },
		{ FooterType.History, "tab_icon_history_w.png" },
		{ FooterType.AppSetting, "tab_icon_appsetting_w.png" }
	};

	private static Dictionary<FooterType,string> C2modelFooterimage = new Dictionary<FooterType, string>
	{
		{ FooterType.Status, "tab_icon_status.png" },
		{ FooterType.UnitSetting, "tab_icon_c2_unitsetting.png" }, //C2用
		{ FooterType.History, "tab_icon_history.png" },
		{ FooterType.AppSetting, "tab_icon_appsetting.png" }
	};

	private static Dictionary<FooterType,string> HoriC2modelFooterimage = new Dictionary<FooterType, string>
	{
		{ FooterType.Status, "tab_icon_status_w.png" },
		{ FooterType.UnitSetting, "tab_icon_c2_unitsetting_w.png" }, //C2用
		{ FooterType.History, "tab_icon_history_w.png" },
		{ FooterType.AppSetting, "tab_icon_appsetting_w.png" }
	};

	private static Dictionary<FooterType, string> OemmodelFooterimage = new Dictionary<FooterType, string>
	{
		{ FooterType.Status, "tab_icon_oem_status.png" },
		{ FooterType.UnitSetting, "tab_icon_oem_unitsetting.png" },
		{ FooterType.History, "tab_icon_oem_history.png" },
		{ FooterType.AppSetting, "tab_icon_oem_appsetting.png" }
	};

	private static Dictionary<FooterType, string> HoriOemmodelFooterimage = new Dictionary<FooterType, string>
	{
		{ FooterType.Status, "tab_icon_oem_status_w.png" },
		{ FooterType.UnitSetting, "tab_icon_oem_unitsetting_w.png" },
		{ FooterType.History, "tab_icon_oem_history_w.png" },
		{ FooterType.AppSetting, "tab_icon_oem_appsetting_w.png" }
	};

	/// <summary>
	/// Looked up by connected model in allResetButton, which guards with ContainsKey.
	/// HoriFooterTable has no guard of its own, so it must keep exactly the same model keys.
	/// </summary>
	private static Dictionary<Model,Dictionary<FooterType,string>> FooterTable = new Dictionary<Model, Dictionary<FooterType, string>>
	{
		{ Model.DModel, DmodelFooterimage },
		{ Model.C2Model, C2modelFooterimage },
		{ Model.OemModel, OemmodelFooterimage }
	};

	private static Dictionary<Model,Dictionary<FooterType,string>> HoriFooterTable = new Dictionary<Model, Dictionary<FooterType, string>>
	{
		{ Model.DModel, HoriDmodelFooterimage },
		{ Model.C2Model, HoriC2modelFooterimage },
		{ Model.OemModel, HoriOemmodelFooterimage }
	};

	private string? pageIndex;
	public string PageIndex
	{
		set
		{
			pageIndex = value;
		}
	}

	public FoundationPageFooter ()
	{
		// InitializeComponent must come first, since it creates the named controls that are copied
		// into the statics here.
		this.InitializeComponent();
		tabFooter = this;
		tabVerticalLayout = this.VerticalLayout;
		tabHorizontalLayout = this.HorizontalLayout;
		tabStatusButton = this.statusButton;
		tabUnitsettingButton = this.unitsettingButton;
		tabHistoryButton = this.historyButton;
		tabAppsettingButton = this.appsettingButton;
		tabHoriStatusButton = this.hori_statusButton;
		tabHoriUnitsettingButton = this.hori_unitsettingButton;
		tabHoriHistoryButton = this.hori_historyButton;
		tabHoriAppsettingButton = this.hori_appsettingButton;

		// initLayout reads the static button fields, so it has to run after they are assigned
		// above.
		this.initLayout();
	}

	/// <summary>
	/// Gives both grids and all eight buttons the same fixed background color.
	/// </summary>
	private void initLayout()
	{
		VerticalLayout.BackgroundColor = Color.FromArgb("3B3B3B");
		HorizontalLayout.BackgroundColor = Color.FromArgb("3B3B3B");
		tabStatusButton!.BackgroundColor = Color.FromArgb("3B3B3B");
		tabUnitsettingButton!.BackgroundColor = Color.FromArgb("3B3B3B");
		tabHistoryButton!.BackgroundColor = Color.FromArgb("3B3B3B");
		tabAppsettingButton!.BackgroundColor = Color.FromArgb("3B3B3B");
		tabHoriStatusButton!.BackgroundColor = Color.FromArgb("3B3B3B");
		tabHoriUnitsettingButton!.BackgroundColor = Color.FromArgb("3B3B3B");
		tabHoriHistoryButton!.BackgroundColor = Color.FromArgb("3B3B3B");
		tabHoriAppsettingButton!.BackgroundColor = Color.FromArgb("3B3B3B");
	}

	/// <summary>
	/// For example, with nowPage equal to C2_BuilderSettingValue, all eight buttons are first set
	/// to 0.4, then the app-setting tab is set to 1.0 in both layouts. Any page not listed falls to
	/// default and leaves every tab dimmed.
	/// </summary>
	public static void selectButton()
	{
		allResetButton();

		switch (FoundationPage.nowPage)
		{
			case Common.Constants.PageName.Status:
			case Common.Constants.PageName.C2_Status:
			case Common.Constants.PageName.C2OEM_Status:
				tabStatusButton!.Opacity = 1.0;
				tabHoriStatusButton!.Opacity = 1.0;
				break;
			case Common.Constants.PageName.UnitSetting:
			case Common.Constants.PageName.UnitInitialSetting:
			case Common.Constants.PageName.EVPSClockSetting:
			case Common.Constants.PageName.C2_UnitSetting:
				tabUnitsettingButton!.Opacity = 1.0;
				tabHoriUnitsettingButton!.Opacity = 1.0;
				break;
			case Common.Constants.PageName.History:
			case Common.Constants.PageName.C2_History:
				tabHistoryButton!.Opacity = 1.0;
				tabHoriHistoryButton!.Opacity = 1.0;
				break;
			case Common.Constants.PageName.AppSetting:
			case Common.Constants.PageName.AppPairingSetting:
			case Common.Constants.PageName.BuilderSetting:
			case Common.Constants.PageName.BuilderCalibration:
			case Common.Constants.PageName.BuilderOperationHistory:
			case Common.Constants.PageName.BuilderDiagnosisHistory:
			case Common.Constants.PageName.BuilderUnitInfo:
			case Common.Constants.PageName.BuilderDiagnosisMonitor:
			case Common.Constants.PageName.BuilderCurrentSetting:
			case Common.Constants.PageName.C2_AppSetting:
			case Common.Constants.PageName.C2_AppSoftwareInfo:
			case Common.Constants.PageName.C2_BuilderSetting:
			case Common.Constants.PageName.C2_BuilderSettingValue:
			case Common.Constants.PageName.C2_BuilderErrorHistory:
			case Common.Constants.PageName.C2_BuilderUnitInfo:
			case Common.Constants.PageName.C2_BuilderRWSettingValue:
			case Common.Constants.PageName.C2_BuilderSettingInstallation:
			case Common.Constants.PageName.C2_BuilderSettingService:
			case Common.Constants.PageName.C2_BuilderSettingFactory:
				tabAppsettingButton!.Opacity = 1.0;
				tabHoriAppsettingButton!.Opacity = 1.0;
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Icons are reloaded only when the status button has no ImageID yet or the connected model
	/// differs from PreviousModel. The null check covers a newly built footer whose buttons are
	/// blank while the static PreviousModel already matches. Only the status button is tested, and
	/// it stands in for all eight.
	/// </summary>
	private static void allResetButton()
	{
		var connectedModel = GetConnectedModel();

		if (tabStatusButton!.ImageID == null || connectedModel != PreviousModel)
		{
			if (FooterTable.ContainsKey(connectedModel))
			{
				tabStatusButton.ImageID = FooterTable[connectedModel][FooterType.Status];
				tabUnitsettingButton!.ImageID = FooterTable[connectedModel][FooterType.UnitSetting];
				tabHistoryButton!.ImageID = FooterTable[connectedModel][FooterType.History];
				tabAppsettingButton!.ImageID = FooterTable[connectedModel][FooterType.AppSetting];
				
				tabHoriStatusButton!.ImageID = HoriFooterTable[connectedModel][FooterType.Status];
				tabHoriUnitsettingButton!.ImageID = HoriFooterTable[connectedModel][FooterType.UnitSetting];
				tabHoriHistoryButton!.ImageID = HoriFooterTable[connectedModel][FooterType.History];
				tabHoriAppsettingButton!.ImageID = HoriFooterTable[connectedModel][FooterType.AppSetting];
				// PreviousModel is updated only after a successful load, so an unknown model would
				// be retried on the next call.
				PreviousModel = connectedModel;
			}
		}
		
		// Dimming runs on every call, whether or not the icons were reloaded, so selectButton can
		// then raise just one tab.
		tabStatusButton!.Opacity = 0.4;
		tabUnitsettingButton!.Opacity = 0.4;
		tabHistoryButton!.Opacity = 0.4;
		tabAppsettingButton!.Opacity = 0.4;
		tabHoriStatusButton!.Opacity = 0.4;
		tabHoriUnitsettingButton!.Opacity = 0.4;
		tabHoriHistoryButton!.Opacity = 0.4;
		tabHoriAppsettingButton!.Opacity = 0.4;
	}

	/// <summary>
	/// A strictly wider page shows the horizontal grid: 800 by 400 gives horizontal, while 400 by
	/// 800, or equal sides, gives vertical. The heightRequest argument is not read.
	/// </summary>
	public static void SetOrientation(double width,double height,double heightRequest)
	{
		if(width > height)
		{
			tabHorizontalLayout!.IsVisible = true;
			tabVerticalLayout!.IsVisible = false;
		}else{
			tabHorizontalLayout!.IsVisible = false;
			tabVerticalLayout!.IsVisible = true;
		}
	}

	/// <summary>
	/// The OEM flag from the saved app settings is checked only when a C2 model is connected.
	/// Whenever IsConnectModelC2 returns false, the result is DModel, whatever that flag holds.
	/// </summary>
	private static Model GetConnectedModel()
	{
		if (FoundationPageViewModel.IsConnectModelC2())
		{
			if (Controller.AppController.GetInstance().SavedData.AppSetting.OEMflag)
			{
				return Model.OemModel;
			}
			else
			{
				return Model.C2Model;
			}
		}
		else
		{
			return Model.DModel;
		}
	}
}
