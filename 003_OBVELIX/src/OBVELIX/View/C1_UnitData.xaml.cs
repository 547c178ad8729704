/*
 * Code-behind with no logic of its own; its constructor only builds the XAML-declared view
 * content.
 */
using OBVELIX.ViewModel;
using Microsoft.Maui.Graphics;
using System.Runtime.CompilerServices;

namespace OBVELIX.View;

public partial class C1_UnitData : CustomView.CustomViewContentBody
{
	public C1_UnitData()
	{
        InitializeComponent();

    }


}
