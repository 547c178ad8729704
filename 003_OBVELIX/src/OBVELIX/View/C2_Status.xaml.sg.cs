/*
 * Builds both the portrait and landscape status screens in code, each scaled from a fixed base
 * size and bound to a new C2_StatusViewModel; their absolute layouts and the voltage and current
 * groups start hidden.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using OBVELIX.View.CustomParts;
using OBVELIX.View.ValueConverter;
using OBVELIX.ViewModel;

namespace OBVELIX.View
{
	public partial class C2_Status
	{
		/// <summary>
		/// Each reading shows either its bound value or a "－" placeholder, switched by one flag and
		/// its inverse; every field named below is assigned right after it is registered.
		/// </summary>
		[MemberNotNull(nameof(VerticalLayout))]
		[MemberNotNull(nameof(VerticalAbsoluteLayout))]
		[MemberNotNull(nameof(GridVoltLabel))]
		[MemberNotNull(nameof(GridCurrentLabel))]
		[MemberNotNull(nameof(powerArrowCPImage))]
		[MemberNotNull(nameof(HorizontalLayout))]
		[MemberNotNull(nameof(HorizontalAbsoluteLayout))]
		[MemberNotNull(nameof(GridVoltLabel2))]
		[MemberNotNull(nameof(GridCurrentLabel2))]
		[MemberNotNull(nameof(powerArrowCPImage2))]
		private void InitializeComponent()
		{
			var inverter = new NegateBooleanConverter();
			var resources = new ResourceDictionary();
			Resources = resources;
			resources.Add("inverter", inverter);
			BindingContext = new C2_StatusViewModel();

			INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
			NameScope.SetNameScope(this, nameScope);

			void Register(string name, Element element)
			{
				nameScope.RegisterName(name, element);
				if (element.StyleId == null)
					element.StyleId = name;
			}

			void Place(BindableObject view, Rect bounds)
			{
				AbsoluteLayout.SetLayoutFlags(view, AbsoluteLayoutFlags.PositionProportional);
				AbsoluteLayout.SetLayoutBounds(view, bounds);
			}

			CPLabel CreateLabel(string styleId)
			{
				var label = new CPLabel
				{
					TextColor = Colors.Black,
					FontAttributes = Microsoft.Maui.Controls.FontAttributes.Bold,
				};
				label.SetValue(CPLabel.StyleIDProperty, styleId);
				return label;
			}

			StackLayout CreateReadingRow(string valuePath, string valueFormat, string placeholder, string enablePath, string unit)
			{
				var row = new StackLayout { Orientation = StackOrientation.Horizontal };

				var valueLabel = CreateLabel("IDF_MAINLABELTXT");
				valueLabel.HorizontalTextAlignment = TextAlignment.End;
				valueLabel.VerticalTextAlignment = TextAlignment.End;
				valueLabel.SetBinding(Label.TextProperty, new Binding(valuePath, stringFormat: valueFormat));
				valueLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(enablePath));
				row.Children.Add(valueLabel);

				var placeholderLabel = CreateLabel("IDF_MAINLABELTXT");
				placeholderLabel.HorizontalTextAlignment = TextAlignment.End;
				placeholderLabel.VerticalTextAlignment = TextAlignment.End;
				placeholderLabel.Text = placeholder;
				placeholderLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(enablePath, converter: inverter));
				row.Children.Add(placeholderLabel);

				var unitLabel = CreateLabel("IDF_MAINLABELTXT");
				unitLabel.HorizontalTextAlignment = TextAlignment.Start;
				unitLabel.VerticalTextAlignment = TextAlignment.End;
				unitLabel.Text = unit;
				row.Children.Add(unitLabel);

				return row;
			}

			StackLayout CreateVoltageGroup(Rect bounds)
			{
				var group = new StackLayout { IsVisible = false };
				Place(group, bounds);
				group.Children.Add(CreateReadingRow("Data.UWLineVoltage", "V U-W  {0}", "V U-W  －", "UWLineVoltageEnable", "V"));
				group.Children.Add(CreateReadingRow("Data.UOLineVoltage", "V U-O  {0}", "V U-O  －", "UOLineVoltageEnable", "V"));
				group.Children.Add(CreateReadingRow("Data.OWLineVoltage", "V O-W {0}", "V O-W －", "OWLineVoltageEnable", "V"));
				return group;
			}

			StackLayout CreateCurrentGroup(Rect bounds)
			{
				var group = new StackLayout { IsVisible = false };
				Place(group, bounds);
				group.Children.Add(CreateReadingRow("Data.UPhaseGridCur", "I U {0:F1}", "I U －", "UPhaseGridCurEnable", "A"));
				group.Children.Add(CreateReadingRow("Data.WPhaseGridCur", "I W {0:F1}", "I W －", "WPhaseGridCurEnable", "A"));
				return group;
			}

			CustomPartsImage CreateBackground(string resourceKey, Rect bounds)
			{
				var image = new CustomPartsImage();
				image.SetDynamicResource(Image.SourceProperty, resourceKey);
				image.Aspect = Aspect.AspectFill;
				AbsoluteLayout.SetLayoutFlags(image, AbsoluteLayoutFlags.SizeProportional);
				AbsoluteLayout.SetLayoutBounds(image, bounds);
				image.IsAnimetion = false;
				return image;
			}

			CustomPartsImage CreateBoundImage(string path, Rect bounds, bool aspectFill)
			{
				var image = new CustomPartsImage();
				image.SetBinding(CustomPartsImage.ImageSourceProperty, new Binding(path));
				if (aspectFill)
					image.Aspect = Aspect.AspectFill;
				Place(image, bounds);
				image.IsAnimetion = false;
				return image;
			}

			CPLabel CreateRecoveryTimeLabel(Rect bounds)
			{
				var label = CreateLabel("IDF_MAINLABELTXT");
				Place(label, bounds);
				label.SetBinding(Label.TextProperty, new Binding("PowerRecoveryRemainTime"));
				label.SetBinding(VisualElement.IsVisibleProperty, new Binding("PowerRecoveryRemainTimeEnable"));
				return label;
			}

			CPLabel CreateV2hStateLabel(string styleId)
			{
				var label = new CPLabel();
				label.SetBinding(CPLabel.TextIDProperty, new Binding("V2hState"));
				label.SetValue(CPLabel.ColorIDProperty, "IDC_PRT_COM_BLACK");
				label.SetValue(CPLabel.StyleIDProperty, styleId);
				label.HorizontalOptions = LayoutOptions.Center;
				label.VerticalOptions = LayoutOptions.Center;
				return label;
			}

			var root = new Grid();

			// Portrait layout
			var verticalLayout = new Grid();
			Register("VerticalLayout", verticalLayout);
			VerticalLayout = verticalLayout;

			var verticalScale = new ScaleLayout
			{
				BaseWidth = 1250,
				BaseHeight = 1599,
				FitType = ScaleLayout.FitTypeDefine.WidthFit,
			};

			var verticalAbsoluteLayout = new AbsoluteLayout { IsVisible = false };
			AbsoluteLayout.SetLayoutBounds(verticalAbsoluteLayout, new Rect(0, 0, 1500, 2550));
			Register("VerticalAbsoluteLayout", verticalAbsoluteLayout);
			VerticalAbsoluteLayout = verticalAbsoluteLayout;

			verticalAbsoluteLayout.Children.Add(CreateBackground("StatusBackImage", new Rect(-125, -475, 1, 1)));

			var verticalContent = new AbsoluteLayout();
			AbsoluteLayout.SetLayoutBounds(verticalContent, new Rect(0, 0, 1250, 1599));

			var gridVoltLabel = CreateVoltageGroup(new Rect(0.792, 0.37, -1, -1));
			Register("GridVoltLabel", gridVoltLabel);
			GridVoltLabel = gridVoltLabel;
			verticalContent.Children.Add(gridVoltLabel);

			var gridCurrentLabel = CreateCurrentGroup(new Rect(0.792, 0.48, -1, -1));
			Register("GridCurrentLabel", gridCurrentLabel);
			GridCurrentLabel = gridCurrentLabel;
			verticalContent.Children.Add(gridCurrentLabel);

			verticalContent.Children.Add(CreateBoundImage("GridState", new Rect(0.988, 0.26, 328, 109), false));
			verticalContent.Children.Add(CreateRecoveryTimeLabel(new Rect(0.968, 0.32, -1, -1)));
			verticalContent.Children.Add(CreateBoundImage("McuAdapterConState", new Rect(0.285, 0.31, 123, 123), true));

			var powerArrow = new CPSKImageView();
			powerArrow.SetBinding(CPSKImageView.ImageSourceProperty, new Binding("PowerArrowPath"));
			powerArrow.AnimeOrientation = CPSKImageView.ImageAnimeOrientation.Vertical;
			Place(powerArrow, new Rect(0.5, 0.57, 287, 450));
			Register("powerArrowCPImage", powerArrow);
			powerArrowCPImage = powerArrow;
			verticalContent.Children.Add(powerArrow);

			var powerGroup = new StackLayout { Orientation = StackOrientation.Vertical };
			Place(powerGroup, new Rect(0.842, 0.66, -1, -1));
			powerGroup.SetBinding(VisualElement.IsVisibleProperty, new Binding("PowerEnable"));

			var powerLabel = CreateLabel("IDF_MAINLABELLARGETXT");
			powerLabel.HorizontalTextAlignment = TextAlignment.Center;
			powerLabel.VerticalTextAlignment = TextAlignment.Center;
			powerLabel.SetBinding(Label.TextProperty, new Binding("PowerABS", stringFormat: "{0:F1}"));
			powerLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Data.PowerEn"));
			powerGroup.Children.Add(powerLabel);

			var powerPlaceholder = CreateLabel("IDF_MAINLABELLARGETXT");
			powerPlaceholder.HorizontalTextAlignment = TextAlignment.Center;
			powerPlaceholder.VerticalTextAlignment = TextAlignment.Center;
			powerPlaceholder.Text = "－";
			powerPlaceholder.SetBinding(VisualElement.IsVisibleProperty, new Binding("Data.PowerEn", converter: inverter));
			powerGroup.Children.Add(powerPlaceholder);

			var powerUnit = CreateLabel("IDF_MAINLABELUNITTXT");
			powerUnit.HorizontalTextAlignment = TextAlignment.End;
			powerUnit.VerticalTextAlignment = TextAlignment.Start;
			powerUnit.Text = "kW";
			powerGroup.Children.Add(powerUnit);

			verticalContent.Children.Add(powerGroup);

			verticalContent.Children.Add(CreateBoundImage("ConLockState", new Rect(0.272, 0.698, 263, 203), false));
			verticalContent.Children.Add(CreateBoundImage("VehicleSOC", new Rect(0.5, 0.93, 405, 89), false));

			verticalAbsoluteLayout.Children.Add(verticalContent);
			verticalScale.Children.Add(verticalAbsoluteLayout);
			verticalLayout.Children.Add(verticalScale);

			var v2hStateGrid = new Grid
			{
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.Center,
			};
			v2hStateGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(10, GridUnitType.Star)));
			v2hStateGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(80, GridUnitType.Star)));
			v2hStateGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(10, GridUnitType.Star)));
			v2hStateGrid.RowDefinitions.Add(new RowDefinition(new GridLength(30)));
			v2hStateGrid.RowDefinitions.Add(new RowDefinition(new GridLength(60)));
			v2hStateGrid.RowDefinitions.Add(new RowDefinition(GridLength.Star));

			var v2hStateImage = new CustomPartsImage();
			Grid.SetColumn(v2hStateImage, 1);
			Grid.SetRow(v2hStateImage, 1);
			v2hStateImage.Source = ImageSource.FromFile("status_v2hstate_area.png");
			v2hStateImage.IsAnimetion = false;
			v2hStateGrid.Children.Add(v2hStateImage);

			var v2hStateLabel = CreateV2hStateLabel("IDF_C2STATV2HHTXT");
			Grid.SetColumn(v2hStateLabel, 1);
			Grid.SetRow(v2hStateLabel, 1);
			v2hStateGrid.Children.Add(v2hStateLabel);

			verticalLayout.Children.Add(v2hStateGrid);
			root.Children.Add(verticalLayout);

			// Landscape layout
			var horizontalLayout = new Grid();
			Register("HorizontalLayout", horizontalLayout);
			HorizontalLayout = horizontalLayout;

			var horizontalScale = new ScaleLayout
			{
				BaseWidth = 2150,
				BaseHeight = 833,
				FitType = ScaleLayout.FitTypeDefine.HeightFit,
			};

			var horizontalAbsoluteLayout = new AbsoluteLayout { IsVisible = false };
			AbsoluteLayout.SetLayoutBounds(horizontalAbsoluteLayout, new Rect(0, 0, 3050, 835));
			Register("HorizontalAbsoluteLayout", horizontalAbsoluteLayout);
			HorizontalAbsoluteLayout = horizontalAbsoluteLayout;

			horizontalAbsoluteLayout.Children.Add(CreateBackground("StatusBackImageLandscape", new Rect(-450, -1, 1, 1)));

			var horizontalContent = new AbsoluteLayout();
			AbsoluteLayout.SetLayoutBounds(horizontalContent, new Rect(0, 0, 2150, 833));

			var v2hStateGrid2 = new Grid();
			Place(v2hStateGrid2, new Rect(0.5, 0.055, 845, 110));
			var v2hStateImage2 = new CustomPartsImage();
			v2hStateImage2.Source = ImageSource.FromFile("status_v2hstate_area.png");
			v2hStateImage2.IsAnimetion = false;
			v2hStateGrid2.Children.Add(v2hStateImage2);
			v2hStateGrid2.Children.Add(CreateV2hStateLabel("IDF_C2STATV2HVTXT"));
			horizontalContent.Children.Add(v2hStateGrid2);

			var gridVoltLabel2 = CreateVoltageGroup(new Rect(0.074, 0.65, -1, -1));
			Register("GridVoltLabel2", gridVoltLabel2);
			GridVoltLabel2 = gridVoltLabel2;
			horizontalContent.Children.Add(gridVoltLabel2);

			var gridCurrentLabel2 = CreateCurrentGroup(new Rect(0.074, 0.86, -1, -1));
			Register("GridCurrentLabel2", gridCurrentLabel2);
			GridCurrentLabel2 = gridCurrentLabel2;
			horizontalContent.Children.Add(gridCurrentLabel2);

			horizontalContent.Children.Add(CreateBoundImage("GridState2", new Rect(0.042, 0.36, 328, 109), false));

			var recoveryTimeLabel2 = CreateRecoveryTimeLabel(new Rect(0.122, 0.465, 130, 70));
			recoveryTimeLabel2.HorizontalTextAlignment = TextAlignment.End;
			recoveryTimeLabel2.VerticalTextAlignment = TextAlignment.End;
			horizontalContent.Children.Add(recoveryTimeLabel2);

			horizontalContent.Children.Add(CreateBoundImage("McuAdapterConState2", new Rect(0.455, 0.37, 123, 123), true));

			var powerArrow2 = new CPSKImageView();
			powerArrow2.SetBinding(CPSKImageView.ImageSourceProperty, new Binding("PowerArrowPath2"));
			powerArrow2.AnimeOrientation = CPSKImageView.ImageAnimeOrientation.Horizontal;
			Place(powerArrow2, new Rect(0.527, 0.7, 450, 190));
			Register("powerArrowCPImage2", powerArrow2);
			powerArrowCPImage2 = powerArrow2;
			horizontalContent.Children.Add(powerArrow2);

			var powerGroup2 = new StackLayout { Orientation = StackOrientation.Horizontal };
			Place(powerGroup2, new Rect(0.527, 0.98, -1, -1));
			powerGroup2.SetBinding(VisualElement.IsVisibleProperty, new Binding("PowerEnable"));

			var powerLabel2 = CreateLabel("IDF_MAINLABELLARGETXT");
			powerLabel2.HorizontalTextAlignment = TextAlignment.End;
			powerLabel2.VerticalTextAlignment = TextAlignment.End;
			powerLabel2.SetBinding(Label.TextProperty, new Binding("PowerABS", stringFormat: "{0:F1}"));
			powerLabel2.SetBinding(VisualElement.IsVisibleProperty, new Binding("Data.PowerEn"));
			powerGroup2.Children.Add(powerLabel2);

			var powerPlaceholder2 = CreateLabel("IDF_MAINLABELLARGETXT");
			powerPlaceholder2.HorizontalTextAlignment = TextAlignment.End;
			powerPlaceholder2.VerticalTextAlignment = TextAlignment.End;
			powerPlaceholder2.Text = "－";
			powerPlaceholder2.SetBinding(VisualElement.IsVisibleProperty, new Binding("Data.PowerEn", converter: inverter));
			powerGroup2.Children.Add(powerPlaceholder2);

			var powerUnit2 = CreateLabel("IDF_MAINLABELUNITTXT");
			powerUnit2.HorizontalTextAlignment = TextAlignment.Start;
			powerUnit2.VerticalTextAlignment = TextAlignment.End;
			powerUnit2.Margin = new Thickness(0, 0, 0, 15);
			powerUnit2.Text = "kW";
			powerGroup2.Children.Add(powerUnit2);

			horizontalContent.Children.Add(powerGroup2);

			horizontalContent.Children.Add(CreateBoundImage("ConLockState2", new Rect(0.695, 0.402, 330, 123), false));
			horizontalContent.Children.Add(CreateBoundImage("VehicleSOC", new Rect(0.862, 0.942, 405, 89), false));

			horizontalAbsoluteLayout.Children.Add(horizontalContent);
			horizontalScale.Children.Add(horizontalAbsoluteLayout);
			horizontalLayout.Children.Add(horizontalScale);
			root.Children.Add(horizontalLayout);

			SetValue(ContentView.ContentProperty, root);
		}
	}
}
