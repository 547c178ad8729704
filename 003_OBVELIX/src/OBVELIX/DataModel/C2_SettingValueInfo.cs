/*
 * PickerDto pairs an integer value with its display name, and C2_SettingValueInfo holds one named
 * setting with two lists of these and a selected index for each.
 */
namespace OBVELIX.DataModel;
using OBVELIX.DataModel;
using System.Collections.ObjectModel;


public class PickerDto(int val, string name)
{
	public int Value { get; set; } = val;
	public string DispName { get; set; } = name;
}

public class C2_SettingValueInfo
{
	public string ComboName { get; set; }
	/// <summary>
	/// ObservableCollection raises change notifications, so bound views see items added or removed.
	/// </summary>
	public ObservableCollection<PickerDto> comboList1 { get; set; }
	public int ComboIndex1 { get; set; }
	public ObservableCollection<PickerDto> comboList2 { get; set; }
	public int ComboIndex2 { get; set; }
	public bool IsTwoCombobox { get; set; }
}
