/*
 * Collects a build ID and a pass code, checks them, and passes a C2_BuilderSettingData with the
 * resulting authority level to SettingCommand. The Yes action calls CheckValidation, which tests
 * the ID's length, then its characters, then the pass code through GetAuthority, and stops at the
 * first failure. On a failure the loading overlay stays up for ten seconds before the warning
 * appears on the main thread.
 */
using static OBVELIX.Common.Constants;
using OBVELIX.DataModel;
using OBVELIX.View.CustomParts;
using OBVELIX.View.CustomView;
using OBVELIX.ViewModel.Command;

namespace OBVELIX.View.Dialog;

public partial class C2_PassCodeDialog : CustomViewDialog
{
    /// <summary>
    /// Build IDs shorter than this are rejected: a 9-character ID fails, and a 10-character one
    /// passes the length check.
    /// </summary>
    private const uint BUILDID_MIN_LENGTH = 10;
    /// <summary>
    /// Milliseconds the loading overlay is held after any failed check, so each wrong entry costs
    /// ten seconds.
    /// </summary>
    private const int TIMEOUT_PASSCODE_UNMATCH = 10000;

    internal ActionParam<C2_BuilderSettingData>? SettingCommand { get; set; } = null;

    public string BuildId { set => TextBuildId.Text = value; get => TextBuildId.Text; }
    public string PassCode { set => TextPassCode.Text = value; get => TextPassCode.Text; }

    private string WarTextString
    {
        set
        {
            // The warning view only scrolls for a non-empty ID, so clearing the warning does not
            // move the view.
            WarText.TextID = value;
            if (!string.IsNullOrEmpty(value))
            {
                DialogScroll.ScrollToAsync(WarText, ScrollToPosition.MakeVisible, true);
            }
        } 
    }

    public C2_PassCodeDialog()
	{
		InitializeComponent();

        YesCommand = new ActionNoReturnNoParams(() =>
        {
            // With no SettingCommand assigned, Yes does nothing and CancelCommand is not run.
            if (SettingCommand != null)
            {
                if (CheckValidation())
                {
                    C2_BuilderSettingData C2_BuilderSetting = new ()
                    {
                        BuildId = this.BuildId,
                        Authority = GetAuthority(),
                    };

                    if (SettingCommand.CanExecute(C2_BuilderSetting))
                    {
                        SettingCommand.Execute(C2_BuilderSetting);
                    }

                    // Runs even when CanExecute refused the data, so every valid entry ends the
                    // same way.
                    CancelCommand.Execute(null);
                }
            }
        });
    }

    private bool CheckValidation()
    {
        string WarningText = "";

        if (BuildId.Length < BUILDID_MIN_LENGTH)
        {
            WarningText = "IDS_C2_DLGERROR_BUIDLERID_MIN_LEN";
        }
        else if (IsAlphanumeric(BuildId) == false)
        {
            WarningText = "IDS_C2_DLGERROR_BUIDLERID_STRING_NG";
        }
        else if (GetAuthority() == C2_BuilderSettingData.AuthorityType.AUTHORITY_TYPE_NONE)
        {
            WarningText = "IDS_C2_DLGERROR_PASSCODE_UNMATCH";
        }
        else
        {
            WarText.TextID = "";

            return true;
        }

        // The old warning is not cleared here and stays visible until the delayed callback
        // replaces it.
        FoundationPage.DispLoading(true, LoadingReq.NONE);

        Task.Run(() =>
        {
            // The blocking Wait runs on a pool thread and not on the UI thread, and the UI updates
            // are sent back through MainThread.
            Task.Delay(TIMEOUT_PASSCODE_UNMATCH).Wait();
            MainThread.BeginInvokeOnMainThread(() =>
            {
                FoundationPage.DispLoading(false, LoadingReq.NONE);
                WarTextString = WarningText;
            });
        });
        
        return false;
    }

    private bool IsAlphanumeric(string text)
    {
        // Only ASCII letters and digits match, so accented letters and symbols fail.
        return System.Text.RegularExpressions.Regex.IsMatch(text, "^[0-9a-zA-Z]+$");
    }

    private C2_BuilderSettingData.AuthorityType GetAuthority()
    {
        C2_BuilderSettingData.AuthorityType ret = C2_BuilderSettingData.AuthorityType.AUTHORITY_TYPE_NONE;
        // The app holds only the SHA-256 of each pass code, not the codes themselves.
        string hash = Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(PassCode)));

        // Convert.ToHexString yields uppercase hex and Equals compares ordinally, so the stored
        // digests must be uppercase to match.
        if (hash.Equals("E5CE886C0B0869006DC9A2DA28FCD4F1F291F4A90835B75EDB74587B66E5ACC9"))
        {
            ret = C2_BuilderSettingData.AuthorityType.AUTHORITY_TYPE_BUILDER;
        }
        else if (hash.Equals("ED946F65D2C785D90E827C5FFD879CE3B49C68D4C88013074176A7E73BC58BCF"))
        {
            ret = C2_BuilderSettingData.AuthorityType.AUTHORITY_TYPE_SERVICE;
        }
        else if (hash.Equals("44DB4E7DD7D675378FCE1F9272C0FE44D428B75EB16101D53B88155A39D4AAF8"))
        {
            ret = C2_BuilderSettingData.AuthorityType.AUTHORITY_TYPE_FACTORY;
        }

        // A pass code that matches none of the three digests yields AUTHORITY_TYPE_NONE, which
        // CheckValidation reports as a mismatch.
        return ret;
    }
}
