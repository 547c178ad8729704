/*
 * Chooses the template for each list row from a key string and defines the row item that carries
 * it. OnSelectTemplate first maps the key to one of the template properties set in XAML. If that
 * gives null (the key is unknown, the property is unset, or the item is not a UnitSettingItem), it
 * walks up from the container through its Parent chain and takes a DataTemplate stored under the
 * same key in a VisualElement's resources. UnitSettingItem stores every property in one dictionary
 * keyed by the property's name, so an unset property reads as its default and each set raises
 * PropertyChanged for that name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Microsoft.Maui.Controls;

namespace OBVELIX.ViewModel
{
    /// <summary>
    /// Picks a list row's template by the key its item names (UnitSettingItem.Template, e.g.
    /// "CvTimer" or "CvC2UnitSetTimer"): first from the template properties set in XAML, then from
    /// the resources of the list's page (the C1 pages set no properties).
    /// </summary>
    public class CustomDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate CvEchonetTemplate { get; set; }
        public DataTemplate CvSOCTemplate { get; set; }
        public DataTemplate CvTimerTemplate { get; set; }
        public DataTemplate CvUnitSettingToggleTemplate { get; set; }
        public DataTemplate CvLabelTemplate { get; set; }
        public DataTemplate CvC2UnitSetTimerTemplate { get; set; }
        public DataTemplate CvC2UnitSetSocStopTemplate { get; set; }
        public DataTemplate CvC2UnitSetSurplusStopTemplate { get; set; }
        public DataTemplate CvC2UnitSetAutoChargeTemplate { get; set; }
        public DataTemplate CvC2UnitSetButtonDisTemplate { get; set; }
        public DataTemplate CvC2UnitSetUnitClockTemplate { get; set; }
        public DataTemplate CvC2UnitSetSelfContainedCommissionTemplate { get; set; }
        public DataTemplate CvC2UnitSetInitTemplate { get; set; }
        public DataTemplate CvC2UnitSetConnectVehicleTemplate { get; set; }
        public DataTemplate CvC2ToggleTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The key is null when the item is not a UnitSettingItem or its Template was never
            // set; null matches no string arm, so the discard arm gives null and the loop below
            // does not run.
            string key = (item as UnitSettingItem)?.Template;
            DataTemplate template = key switch
            {
                "CvEchonet" => CvEchonetTemplate,
                "CvSOC" => CvSOCTemplate,
                "CvTimer" => CvTimerTemplate,
                "CvUnitSettingToggle" => CvUnitSettingToggleTemplate,
                "CvLabel" => CvLabelTemplate,
                "CvC2UnitSetTimer" => CvC2UnitSetTimerTemplate,
                "CvC2UnitSetSocStop" => CvC2UnitSetSocStopTemplate,
                "CvC2UnitSetSurplusStop" => CvC2UnitSetSurplusStopTemplate,
                "CvC2UnitSetAutoCharge" => CvC2UnitSetAutoChargeTemplate,
                "CvC2UnitSetButtonDis" => CvC2UnitSetButtonDisTemplate,
                "CvC2UnitSetUnitClock" => CvC2UnitSetUnitClockTemplate,
                "CvC2UnitSetSelfContainedCommission" => CvC2UnitSetSelfContainedCommissionTemplate,
                "CvC2UnitSetInit" => CvC2UnitSetInitTemplate,
                "CvC2UnitSetConnectVehicle" => CvC2UnitSetConnectVehicleTemplate,
                "CvC2Toggle" => CvC2ToggleTemplate,
                _ => null,
            };
            // The search stops at the first element that gives a template, or at the root, whose
            // Parent is null. For example, a "CvTimer" row with CvTimerTemplate unset is looked up
            // in the container's own resources first, then its parent's, and so on up to the page.
            for (Element e = container as Element; template == null && key != null && e != null; e = e.Parent)
            {
                if (e is VisualElement v && v.Resources.TryGetValue(key, out object found))
                {
                    // A resource under the key that is not a DataTemplate gives null here, so the
                    // search goes on to the next parent.
                    template = found as DataTemplate;
                }
            }
            // The result can be null when no property and no resource match the key.
            return template;
        }
    }

    /// <summary>
    /// One row of a settings or data list: Template names the row's template; the rest are the
    /// values its row view binds. A tap runs Command with CommandParameter.
    /// </summary>
    public class UnitSettingItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The backing store for every property below, keyed by the property name that
        /// CallerMemberName supplies.
        /// </summary>
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        private T Get<T>(T def = default, [CallerMemberName] string name = "")
        {
            // For example, reading Title before it is set finds no "Title" entry and returns null;
            // the cast succeeds because Set only stores values from the property's own setter.
            return values.TryGetValue(name, out object v) ? (T)v : def;
        }
        private void Set(object value, [CallerMemberName] string name = "")
        {
            values[name] = value;
            // Raised on every set, even when the new value equals the old one.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public string Template { get => Get<string>(); set => Set(value); }
        public string Title { get => Get<string>(); set => Set(value); }
        public string Detail { get => Get<string>(); set => Set(value); }
        public string Value { get => Get<string>(); set => Set(value); }
        public bool Enable { get => Get<bool>(); set => Set(value); }
        public bool OnOff { get => Get<bool>(); set => Set(value); }
        /// <summary>
        /// Reads true until it is set, whereas Enable and OnOff read false.
        /// </summary>
        public bool CellEnable { get => Get(true); set => Set(value); }
        public string CommandParameter { get => Get<string>(); set => Set(value); }
        public int Max { get => Get<int>(); set => Set(value); }
        public int Min { get => Get<int>(); set => Set(value); }
        public string StartTime { get => Get<string>(); set => Set(value); }
        public string EndTime { get => Get<string>(); set => Set(value); }
        public string SubTitleGeneral { get => Get<string>(); set => Set(value); }
        public string SubTitleSpecial { get => Get<string>(); set => Set(value); }
        public string GeneralVal { get => Get<string>(); set => Set(value); }
        public string SpecialVal { get => Get<string>(); set => Set(value); }
        public ICommand Command { get => Get<ICommand>(); set => Set(value); }
    }
}
