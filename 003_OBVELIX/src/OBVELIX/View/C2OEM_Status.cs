namespace OBVELIX.View;

using System.CodeDom.Compiler;
using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using OBVELIX.ViewModel;
using OBVELIX.View.CustomView;
using OBVELIX.View.ValueConverter;
using OBVELIX.View.CustomParts;

public partial class C2OEM_Status : OBVELIX.View.CustomView.CustomViewContentBody
{
    public C2OEM_Status()
    {
        InitializeComponent();
    }

    [GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
    private void InitializeComponent()
    {
        var id2colorconv = new IDColorConverter();
        var shadowBrush = new SolidColorBrush(Colors.Black);
        var buttonBgBrush = new SolidColorBrush(new Color(0.9411765f, 0.9411765f, 0.9411765f, 1f));
        var headerColor = new Color(0.2f, 0.2f, 0.2f, 1f);
        var pageBackgroundColor = new Color(0.13725491f, 0.14117648f, 0.16078432f, 1f);
        var powerOutageBG = new Color(0.47058824f, 0.47058824f, 0.47058824f, 0.46666667f);
        var dischargeColor = new Color(0.19607843f, 0.8392157f, 1f, 1f);
        var chargingColor1 = new Color(1f, 0.78431374f, 0.19607843f, 1f);
        var chargingColor2 = new Color(0.47058824f, 1f, 0.33333334f, 1f);
        var indicatorBgColor = new Color(0.11372549f, 0.11764706f, 0.13333334f, 1f);

        Resources = new ResourceDictionary
        {
            { "id2color", id2colorconv },
            { "ShadowBrush", shadowBrush },
            { "ButtonBgBrush", buttonBgBrush },
            { "HeaderColor", headerColor },
            { "PageBackgroundColor", pageBackgroundColor },
            { "PowerOutageBG", powerOutageBG },
            { "DischargeColor", dischargeColor },
            { "ChargingColor1", chargingColor1 },
            { "ChargingColor2", chargingColor2 },
            { "IndicatorBgColor", indicatorBgColor },
        };
        BindingContext = new C2OEM_StatusViewModel();

        // Root layout
        var rootGrid = new Grid { BackgroundColor = pageBackgroundColor };
        rootGrid.RowDefinitions.Add(new RowDefinition(new GridLength(44d)));
        rootGrid.RowDefinitions.Add(new RowDefinition(GridLength.Star));
        rootGrid.RowDefinitions.Add(new RowDefinition(new GridLength(0d)));

        // Header
        var headerGrid = new Grid
        {
            BackgroundColor = headerColor,
            Shadow = new Shadow { Brush = shadowBrush, Offset = new Point(0d, 0d), Radius = 20f },
        };
        Grid.SetRow(headerGrid, 0);
        var headerStack = new HorizontalStackLayout
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
        };
        var v2hEllipse = new Ellipse
        {
            WidthRequest = 12d,
            HeightRequest = 12d,
            Margin = new Thickness(0d, 0d, 12d, 0d),
        };
        v2hEllipse.SetValue(Shape.FillProperty, chargingColor2);
        v2hEllipse.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisibleV2hEllipse"));
        headerStack.Children.Add(v2hEllipse);
        var v2hStateLabel = new CPLabel { HorizontalOptions = LayoutOptions.Center };
        v2hStateLabel.SetValue(CPLabel.StyleIDProperty, "IDF_C2OEM_V2HSTATE");
        v2hStateLabel.SetValue(CPLabel.ColorIDProperty, "IDC_PRT_OEM_TEXT_W");
        v2hStateLabel.SetBinding(Label.TextProperty, new Binding("V2hState"));
        v2hStateLabel.CharacterSpacing = 1d;
        headerStack.Children.Add(v2hStateLabel);
        headerGrid.Children.Add(headerStack);
        rootGrid.Children.Add(headerGrid);

        // Demo mode end button
        var demoGrid = new Grid();
        Grid.SetRow(demoGrid, 0);
        demoGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("DemoIconVisible"));
        demoGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(8.7d, GridUnitType.Star)));
        demoGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(1.3d, GridUnitType.Star)));
        var demoEndButton = new CVButton { Margin = new Thickness(0d, 10d) };
        Grid.SetColumn(demoEndButton, 1);
        demoEndButton.SetBinding(CVButton.CommandProperty, new Binding("DemoEndCommand"));
        demoEndButton.CommandParameter = "";
        demoEndButton.CustomContent = new Image { Source = ImageSource.FromFile("main_header_demo.png") };
        demoGrid.Children.Add(demoEndButton);
        rootGrid.Children.Add(demoGrid);

        // Portrait layout
        var portraitGrid = new Grid();
        Grid.SetRow(portraitGrid, 1);
        portraitGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPortrait", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(CustomViewContentBody))));
        portraitGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
        portraitGrid.RowDefinitions.Add(new RowDefinition(GridLength.Star));
        portraitGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
        portraitGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));

        var portraitHomeGrid = new Grid();
        Grid.SetRow(portraitHomeGrid, 0);
        portraitHomeGrid.Children.Add(new Image
        {
            Margin = new Thickness(0d, 40d, 0d, 12d),
            WidthRequest = 166d,
            HorizontalOptions = LayoutOptions.Center,
            Source = ImageSource.FromFile("c2oem_home.png"),
        });
        var portraitOutageBorder = new Border
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Start,
            WidthRequest = 104d,
            HeightRequest = 32d,
            Margin = new Thickness(0d, 16d, 0d, 0d),
            StrokeThickness = 0d,
            BackgroundColor = powerOutageBG,
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(5d) },
        };
        portraitOutageBorder.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPowerOutage"));
        var portraitOutageStack = new HorizontalStackLayout
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
        };
        portraitOutageStack.Children.Add(new Image
        {
            Margin = new Thickness(0d, 0d, 12d, 0d),
            HeightRequest = 16d,
            VerticalOptions = LayoutOptions.Center,
            Source = ImageSource.FromFile("c2oem_status_supplypower_blackout.png"),
        });
        var portraitOutageLabel = new CPLabel
        {
            Text = "停電中",
            VerticalTextAlignment = TextAlignment.Center,
        };
        portraitOutageLabel.SetValue(CPLabel.ColorIDProperty, "IDC_PRT_OEM_TEXT_W");
        portraitOutageLabel.SetValue(CPLabel.StyleIDProperty, "IDF_C2OEM_DEFAULTTXT");
        portraitOutageLabel.CharacterSpacing = 1d;
        portraitOutageStack.Children.Add(portraitOutageLabel);
        portraitOutageBorder.Content = portraitOutageStack;
        portraitHomeGrid.Children.Add(portraitOutageBorder);
        portraitGrid.Children.Add(portraitHomeGrid);

        var portraitDelivery = new CPSKDelivery { WidthRequest = 10d };
        Grid.SetRow(portraitDelivery, 1);
        portraitDelivery.SetBinding(CPSKDelivery.EnableAnimationProperty, new Binding("IsActive", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(CustomViewContentBody))));
        portraitDelivery.SetBinding(CPSKDelivery.BarColorProperty, new Binding("IndicatorColorID", converter: id2colorconv));
        portraitDelivery.SetValue(CPSKDelivery.BarBgColorProperty, indicatorBgColor);
        portraitDelivery.SetBinding(CPSKDelivery.DirectionProperty, new Binding("PowerFlowDirection"));
        portraitGrid.Children.Add(portraitDelivery);

        var portraitMenuButton = new CVContentButton
        {
            WidthRequest = 144d,
            HeightRequest = 40d,
            Margin = new Thickness(0d, 24d),
        };
        Grid.SetRow(portraitMenuButton, 2);
        portraitMenuButton.SetValue(CVContentButton.FillProperty, buttonBgBrush);
        portraitMenuButton.SetValue(CVContentButton.CornerRadiusProperty, 5d);
        portraitMenuButton.SetBinding(CVContentButton.CommandProperty, new Binding("ShowOpeMenuCommand"));
        portraitMenuButton.Shadow = new Shadow { Brush = shadowBrush, Offset = new Point(0d, 0d), Radius = 20f };
        var portraitMenuLabel = new CPLabel
        {
            Text = "操作メニュー",
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center,
            CharacterSpacing = 1d,
        };
        portraitMenuLabel.SetValue(CPLabel.StyleIDProperty, "IDF_C2OEM_DEFAULTTXT");
        portraitMenuLabel.SetValue(CPLabel.ColorIDProperty, "IDC_PRT_OEM_TEXT_B");
        portraitMenuButton.Content = portraitMenuLabel;
        portraitGrid.Children.Add(portraitMenuButton);

        var portraitGaugeGrid = new Grid
        {
            Margin = new Thickness(0d, 0d, 0d, 40d),
            WidthRequest = 222d,
            HeightRequest = 222d,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
        };
        Grid.SetRow(portraitGaugeGrid, 3);
        portraitGaugeGrid.RowDefinitions.Add(new RowDefinition(new GridLength(0.1d, GridUnitType.Star)));
        portraitGaugeGrid.RowDefinitions.Add(new RowDefinition(new GridLength(0.8d, GridUnitType.Star)));
        portraitGaugeGrid.RowDefinitions.Add(new RowDefinition(new GridLength(0.07d, GridUnitType.Star)));
        portraitGaugeGrid.RowDefinitions.Add(new RowDefinition(new GridLength(0.75d, GridUnitType.Star)));
        portraitGaugeGrid.RowDefinitions.Add(new RowDefinition(new GridLength(0.28d, GridUnitType.Star)));

        var portraitValueGrid = new Grid();
        Grid.SetRow(portraitValueGrid, 1);
        portraitValueGrid.RowDefinitions.Add(new RowDefinition(new GridLength(2d, GridUnitType.Star)));
        portraitValueGrid.RowDefinitions.Add(new RowDefinition(new GridLength(1d, GridUnitType.Star)));
        portraitValueGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(1.9d, GridUnitType.Star)));
        portraitValueGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(1.3d, GridUnitType.Star)));
        portraitValueGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(3.6d, GridUnitType.Star)));
        portraitValueGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(3.2d, GridUnitType.Star)));
        var portraitValueGridStyle = new OnPlatform<Style>();
        portraitValueGridStyle.Platforms.Add(new On
        {
            Platform = new List<string> { "Android" },
            Value = new Style(typeof(Grid))
            {
                Setters = { new Setter { Property = Microsoft.Maui.Controls.View.VerticalOptionsProperty, Value = LayoutOptions.End } },
            },
        });
        portraitValueGridStyle.Platforms.Add(new On
        {
            Platform = new List<string> { "iOS" },
            Value = new Style(typeof(Grid))
            {
                Setters = { new Setter { Property = Microsoft.Maui.Controls.View.VerticalOptionsProperty, Value = LayoutOptions.Fill } },
            },
        });
        portraitValueGrid.Style = portraitValueGridStyle;

        var portraitSocLabel = new CPLabel
        {
            CharacterSpacing = 1d,
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.End,
            Margin = new Thickness(0d, 0d, 0d, -8d),
        };
        Grid.SetRow(portraitSocLabel, 0);
        Grid.SetColumn(portraitSocLabel, 2);
        Grid.SetColumnSpan(portraitSocLabel, 1);
        portraitSocLabel.SetValue(CPLabel.StyleIDProperty, "IDF_C2OEM_SOC_V");
        portraitSocLabel.SetBinding(Label.TextProperty, new Binding("SocString"));
        portraitSocLabel.SetBinding(CPLabel.ColorIDProperty, new Binding("StringColorID"));
        portraitSocLabel.Triggers.Add(new DataTrigger(typeof(CPLabel))
        {
            Binding = new Binding("SocString"),
            Value = "-",
            Setters =
            {
                new Setter { Property = CPLabel.StyleIDProperty, Value = "IDF_C2OEM_SOC_HYPHEN_V" },
                new Setter { Property = Microsoft.Maui.Controls.View.MarginProperty, Value = new Thickness(0d, 0d, 0d, 0d) },
            },
        });
        portraitSocLabel.Triggers.Add(new DataTrigger(typeof(CPLabel))
        {
            Binding = new Binding("SocString"),
            Value = "100",
            Setters =
            {
                new Setter { Property = Grid.ColumnProperty, Value = 1 },
                new Setter { Property = Grid.ColumnSpanProperty, Value = 2 },
            },
        });
        portraitValueGrid.Children.Add(portraitSocLabel);

        var portraitPowerLabel = new CPLabel
        {
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.End,
        };
        Grid.SetRow(portraitPowerLabel, 1);
        Grid.SetColumn(portraitPowerLabel, 2);
        portraitPowerLabel.SetValue(CPLabel.StyleIDProperty, "IDF_C2OEM_WATT_V");
        portraitPowerLabel.SetBinding(Label.TextProperty, new Binding("PowerString"));
        portraitPowerLabel.SetBinding(CPLabel.ColorIDProperty, new Binding("StringColorID"));
        portraitValueGrid.Children.Add(portraitPowerLabel);

        var portraitSocUnitLabel = new CPLabel
        {
            CharacterSpacing = 1d,
            HorizontalTextAlignment = TextAlignment.Start,
            VerticalTextAlignment = TextAlignment.End,
            Text = "%",
        };
        Grid.SetRow(portraitSocUnitLabel, 0);
        Grid.SetColumn(portraitSocUnitLabel, 3);
        portraitSocUnitLabel.SetValue(CPLabel.StyleIDProperty, "IDF_C2OEM_SOC_UNIT_V");
        portraitSocUnitLabel.SetValue(CPLabel.ColorIDProperty, "IDC_PRT_OEM_TEXT_W");
        portraitValueGrid.Children.Add(portraitSocUnitLabel);

        var portraitPowerUnitLabel = new CPLabel
        {
            CharacterSpacing = 1d,
            HorizontalTextAlignment = TextAlignment.Start,
            VerticalTextAlignment = TextAlignment.End,
            Text = "kW",
        };
        Grid.SetRow(portraitPowerUnitLabel, 1);
        Grid.SetColumn(portraitPowerUnitLabel, 3);
        portraitPowerUnitLabel.SetValue(CPLabel.StyleIDProperty, "IDF_C2OEM_WATT_UNIT_V");
        portraitPowerUnitLabel.SetValue(CPLabel.ColorIDProperty, "IDC_PRT_OEM_TEXT_W");
        portraitValueGrid.Children.Add(portraitPowerUnitLabel);
        portraitGaugeGrid.Children.Add(portraitValueGrid);

        var portraitCarImage = new Image
        {
            HorizontalOptions = LayoutOptions.Center,
            Source = ImageSource.FromFile("c2oem_car.png"),
        };
        Grid.SetRow(portraitCarImage, 3);
        portraitGaugeGrid.Children.Add(portraitCarImage);

        var portraitCircle = new CPSKCircleProgress();
        Grid.SetRowSpan(portraitCircle, 5);
        portraitCircle.SetBinding(CPSKCircleProgress.ProgressValueProperty, new Binding("Soc"));
        portraitCircle.SetBinding(CPSKCircleProgress.BarColorProperty, new Binding("IndicatorColorID", converter: id2colorconv));
        portraitCircle.SetValue(CPSKCircleProgress.BarBgColorProperty, indicatorBgColor);
        portraitCircle.SetValue(CPSKCircleProgress.BarBgTicknessProperty, 10f);
        portraitCircle.SetValue(CPSKCircleProgress.BarFgTicknessProperty, 8f);
        portraitCircle.SetValue(CPSKCircleProgress.BlurSigmaProperty, 1.5f);
        portraitCircle.Triggers.Add(new DataTrigger(typeof(CPSKCircleProgress))
        {
            Binding = new Binding("PowerFlowDirection"),
            Value = "None",
            Setters = { new Setter { Property = CPSKCircleProgress.BlurSigmaProperty, Value = 1f } },
        });
        portraitGaugeGrid.Children.Add(portraitCircle);
        portraitGrid.Children.Add(portraitGaugeGrid);
        rootGrid.Children.Add(portraitGrid);

        // Landscape layout
        var landscapeGrid = new Grid();
        Grid.SetRow(landscapeGrid, 1);
        landscapeGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLandscape", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(CustomViewContentBody))));
        landscapeGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
        landscapeGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(1d, GridUnitType.Star)));
        landscapeGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));

        var landscapeHomeGrid = new Grid
        {
            Margin = new Thickness(72d, 0d, 0d, 0d),
            WidthRequest = 177d,
            HorizontalOptions = LayoutOptions.Start,
        };
        Grid.SetColumn(landscapeHomeGrid, 0);
        landscapeHomeGrid.Children.Add(new Image
        {
            Margin = new Thickness(0d, 80d, 0d, 80d),
            Source = ImageSource.FromFile("c2oem_home.png"),
        });
        var landscapeOutageBorder = new Border
        {
            WidthRequest = 104d,
            HeightRequest = 32d,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Start,
            Margin = new Thickness(0d, 56d, 0d, 0d),
            StrokeThickness = 0d,
            BackgroundColor = powerOutageBG,
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(5d) },
        };
        landscapeOutageBorder.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPowerOutage"));
        var landscapeOutageStack = new HorizontalStackLayout
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
        };
        landscapeOutageStack.Children.Add(new Image
        {
            Margin = new Thickness(0d, 0d, 12d, 0d),
            HeightRequest = 16d,
            Aspect = Aspect.AspectFit,
            Source = ImageSource.FromFile("c2oem_status_supplypower_blackout.png"),
        });
        var landscapeOutageLabel = new CPLabel
        {
            Text = "停電中",
            VerticalTextAlignment = TextAlignment.Center,
        };
        landscapeOutageLabel.SetValue(CPLabel.ColorIDProperty, "IDC_PRT_OEM_TEXT_W");
        landscapeOutageLabel.SetValue(CPLabel.StyleIDProperty, "IDF_C2OEM_DEFAULTTXT");
        landscapeOutageLabel.CharacterSpacing = 1d;
        landscapeOutageStack.Children.Add(landscapeOutageLabel);
        landscapeOutageBorder.Content = landscapeOutageStack;
        landscapeHomeGrid.Children.Add(landscapeOutageBorder);
        landscapeGrid.Children.Add(landscapeHomeGrid);

        var landscapeCenterGrid = new Grid();
        Grid.SetColumn(landscapeCenterGrid, 1);
        landscapeCenterGrid.RowDefinitions.Add(new RowDefinition(GridLength.Star));
        landscapeCenterGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
        landscapeCenterGrid.RowDefinitions.Add(new RowDefinition(GridLength.Star));

        var landscapeDelivery = new CPSKDelivery
        {
            Margin = new Thickness(32d, 0d),
            HeightRequest = 10d,
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Fill,
        };
        Grid.SetRow(landscapeDelivery, 1);
        landscapeDelivery.SetBinding(CPSKDelivery.EnableAnimationProperty, new Binding("IsActive", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(CustomViewContentBody))));
        landscapeDelivery.SetBinding(CPSKDelivery.BarColorProperty, new Binding("IndicatorColorID", converter: id2colorconv));
        landscapeDelivery.SetValue(CPSKDelivery.BarBgColorProperty, indicatorBgColor);
        landscapeDelivery.Triggers.Add(new DataTrigger(typeof(CPSKDelivery))
        {
            Binding = new Binding("PowerFlowDirection"),
            Value = "Up",
            Setters = { new Setter { Property = CPSKDelivery.DirectionProperty, Value = AnimeDirection.Left } },
        });
        landscapeDelivery.Triggers.Add(new DataTrigger(typeof(CPSKDelivery))
        {
            Binding = new Binding("PowerFlowDirection"),
            Value = "Down",
            Setters = { new Setter { Property = CPSKDelivery.DirectionProperty, Value = AnimeDirection.Right } },
        });
        landscapeCenterGrid.Children.Add(landscapeDelivery);

        var landscapeMenuButton = new CVContentButton
        {
            WidthRequest = 144d,
            HeightRequest = 40d,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
        };
        Grid.SetRow(landscapeMenuButton, 2);
        landscapeMenuButton.SetValue(CVContentButton.FillProperty, buttonBgBrush);
        landscapeMenuButton.SetValue(CVContentButton.CornerRadiusProperty, 5d);
        landscapeMenuButton.SetBinding(CVContentButton.CommandProperty, new Binding("ShowOpeMenuCommand"));
        landscapeMenuButton.Shadow = new Shadow { Brush = shadowBrush, Offset = new Point(0d, 0d), Radius = 20f };
        var landscapeMenuLabel = new CPLabel
        {
            Text = "操作メニュー",
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center,
            CharacterSpacing = 1d,
        };
        landscapeMenuLabel.SetValue(CPLabel.StyleIDProperty, "IDF_C2OEM_DEFAULTTXT");
        landscapeMenuLabel.SetValue(CPLabel.ColorIDProperty, "IDC_PRT_OEM_TEXT_B");
        landscapeMenuButton.Content = landscapeMenuLabel;
        landscapeCenterGrid.Children.Add(landscapeMenuButton);
        landscapeGrid.Children.Add(landscapeCenterGrid);

        var landscapeGaugeGrid = new Grid
        {
            Margin = new Thickness(0d, 0d, 72d, 0d),
            WidthRequest = 177d,
            HeightRequest = 177d,
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Center,
        };
        Grid.SetColumn(landscapeGaugeGrid, 2);
        landscapeGaugeGrid.RowDefinitions.Add(new RowDefinition(new GridLength(0.07d, GridUnitType.Star)));
        landscapeGaugeGrid.RowDefinitions.Add(new RowDefinition(new GridLength(0.8d, GridUnitType.Star)));
        landscapeGaugeGrid.RowDefinitions.Add(new RowDefinition(new GridLength(0.13d, GridUnitType.Star)));
        landscapeGaugeGrid.RowDefinitions.Add(new RowDefinition(new GridLength(0.75d, GridUnitType.Star)));
        landscapeGaugeGrid.RowDefinitions.Add(new RowDefinition(new GridLength(0.25d, GridUnitType.Star)));

        var landscapeValueGrid = new Grid();
        Grid.SetRow(landscapeValueGrid, 1);
        landscapeValueGrid.RowDefinitions.Add(new RowDefinition(new GridLength(2d, GridUnitType.Star)));
        landscapeValueGrid.RowDefinitions.Add(new RowDefinition(new GridLength(1d, GridUnitType.Star)));
        landscapeValueGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(1.7d, GridUnitType.Star)));
        landscapeValueGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(1.5d, GridUnitType.Star)));
        landscapeValueGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(3.6d, GridUnitType.Star)));
        landscapeValueGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(3.2d, GridUnitType.Star)));
        var landscapeValueGridStyle = new OnPlatform<Style>();
        landscapeValueGridStyle.Platforms.Add(new On
        {
            Platform = new List<string> { "Android" },
            Value = new Style(typeof(Grid))
            {
                Setters = { new Setter { Property = Microsoft.Maui.Controls.View.VerticalOptionsProperty, Value = LayoutOptions.End } },
            },
        });
        landscapeValueGridStyle.Platforms.Add(new On
        {
            Platform = new List<string> { "iOS" },
            Value = new Style(typeof(Grid))
            {
                Setters = { new Setter { Property = Microsoft.Maui.Controls.View.VerticalOptionsProperty, Value = LayoutOptions.Fill } },
            },
        });
        landscapeValueGrid.Style = landscapeValueGridStyle;

        var landscapeSocLabel = new CPLabel
        {
            CharacterSpacing = 1d,
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.End,
            Margin = new Thickness(0d, 0d, 0d, -8d),
        };
        Grid.SetRow(landscapeSocLabel, 0);
        Grid.SetColumn(landscapeSocLabel, 2);
        Grid.SetColumnSpan(landscapeSocLabel, 1);
        landscapeSocLabel.SetValue(CPLabel.StyleIDProperty, "IDF_C2OEM_SOC_H");
        landscapeSocLabel.SetBinding(Label.TextProperty, new Binding("SocString"));
        landscapeSocLabel.SetBinding(CPLabel.ColorIDProperty, new Binding("StringColorID"));
        landscapeSocLabel.Triggers.Add(new DataTrigger(typeof(CPLabel))
        {
            Binding = new Binding("SocString"),
            Value = "-",
            Setters =
            {
                new Setter { Property = CPLabel.StyleIDProperty, Value = "IDF_C2OEM_SOC_HYPHEN_H" },
                new Setter { Property = Microsoft.Maui.Controls.View.MarginProperty, Value = new Thickness(0d, 0d, 0d, 0d) },
            },
        });
        landscapeSocLabel.Triggers.Add(new DataTrigger(typeof(CPLabel))
        {
            Binding = new Binding("SocString"),
            Value = "100",
            Setters =
            {
                new Setter { Property = Grid.ColumnProperty, Value = 1 },
                new Setter { Property = Grid.ColumnSpanProperty, Value = 2 },
            },
        });
        landscapeValueGrid.Children.Add(landscapeSocLabel);

        var landscapePowerLabel = new CPLabel
        {
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.End,
        };
        Grid.SetRow(landscapePowerLabel, 1);
        Grid.SetColumn(landscapePowerLabel, 2);
        landscapePowerLabel.SetValue(CPLabel.StyleIDProperty, "IDF_C2OEM_WATT_H");
        landscapePowerLabel.SetBinding(Label.TextProperty, new Binding("PowerString"));
        landscapePowerLabel.SetBinding(CPLabel.ColorIDProperty, new Binding("StringColorID"));
        landscapeValueGrid.Children.Add(landscapePowerLabel);

        var landscapeSocUnitLabel = new CPLabel
        {
            CharacterSpacing = 1d,
            HorizontalTextAlignment = TextAlignment.Start,
            VerticalTextAlignment = TextAlignment.End,
            Text = "%",
        };
        Grid.SetRow(landscapeSocUnitLabel, 0);
        Grid.SetColumn(landscapeSocUnitLabel, 3);
        landscapeSocUnitLabel.SetValue(CPLabel.StyleIDProperty, "IDF_C2OEM_SOC_UNIT_H");
        landscapeSocUnitLabel.SetValue(CPLabel.ColorIDProperty, "IDC_PRT_OEM_TEXT_W");
        landscapeValueGrid.Children.Add(landscapeSocUnitLabel);

        var landscapePowerUnitLabel = new CPLabel
        {
            CharacterSpacing = 1d,
            HorizontalTextAlignment = TextAlignment.Start,
            VerticalTextAlignment = TextAlignment.End,
            Text = "kW",
        };
        Grid.SetRow(landscapePowerUnitLabel, 1);
        Grid.SetColumn(landscapePowerUnitLabel, 3);
        landscapePowerUnitLabel.SetValue(CPLabel.StyleIDProperty, "IDF_C2OEM_WATT_UNIT_H");
        landscapePowerUnitLabel.SetValue(CPLabel.ColorIDProperty, "IDC_PRT_OEM_TEXT_W");
        landscapeValueGrid.Children.Add(landscapePowerUnitLabel);
        landscapeGaugeGrid.Children.Add(landscapeValueGrid);

        var landscapeCarImage = new Image
        {
            HorizontalOptions = LayoutOptions.Center,
            Source = ImageSource.FromFile("c2oem_car.png"),
        };
        Grid.SetRow(landscapeCarImage, 3);
        landscapeGaugeGrid.Children.Add(landscapeCarImage);

        var landscapeCircle = new CPSKCircleProgress();
        Grid.SetRowSpan(landscapeCircle, 5);
        landscapeCircle.SetBinding(CPSKCircleProgress.ProgressValueProperty, new Binding("Soc"));
        landscapeCircle.SetBinding(CPSKCircleProgress.BarColorProperty, new Binding("IndicatorColorID", converter: id2colorconv));
        landscapeCircle.SetValue(CPSKCircleProgress.BarBgColorProperty, indicatorBgColor);
        landscapeCircle.SetValue(CPSKCircleProgress.BarBgTicknessProperty, 10f);
        landscapeCircle.SetValue(CPSKCircleProgress.BarFgTicknessProperty, 8f);
        landscapeCircle.SetValue(CPSKCircleProgress.BlurSigmaProperty, 1.5f);
        landscapeCircle.Triggers.Add(new DataTrigger(typeof(CPSKCircleProgress))
        {
            Binding = new Binding("PowerFlowDirection"),
            Value = "None",
            Setters = { new Setter { Property = CPSKCircleProgress.BlurSigmaProperty, Value = 1f } },
        });
        landscapeGaugeGrid.Children.Add(landscapeCircle);
        landscapeGrid.Children.Add(landscapeGaugeGrid);
        rootGrid.Children.Add(landscapeGrid);

        // Footer shadow
        var footerGrid = new Grid
        {
            HeightRequest = 30d,
            Margin = new Thickness(0d, 0d, 0d, -30d),
        };
        Grid.SetRow(footerGrid, 2);
        footerGrid.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackgroundColor", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(Grid))));
        footerGrid.Shadow = new Shadow { Brush = shadowBrush, Offset = new Point(0d, 0d), Radius = 20f };
        rootGrid.Children.Add(footerGrid);

        Content = rootGrid;
    }
}
