/*
 * Holds one selectable entry for the surplus dialog, pairing display text with its integer value
 * in public mutable fields.
 */
using System.Diagnostics.CodeAnalysis;
using OBVELIX.Common;
using static OBVELIX.Common.Constants;
using OBVELIX.View.CustomView;
using OBVELIX.ViewModel.Command;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls.Xaml;

namespace OBVELIX.View.Dialog;

/// <summary>
/// 閾値なしなど除外した選択可能なデータを追加するのに必要なデータ
/// </summary>
internal class C2_SurplusDialogParam
{
    public string displayString;
    public int value;

    public C2_SurplusDialogParam(string str, int val)
    {
        displayString = str;
        value = val;
    }

    /// <summary>
    /// This constructor is private, so outside code must supply both the text and the value.
    /// </summary>
    private C2_SurplusDialogParam()
    {
        displayString = "";
        value = 0;
    }
}
