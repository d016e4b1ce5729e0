using System;
using System.Web.UI;
using System.Web.UI.WebControls;

/// <summary>
/// A date text box in dd-MM-yyyy.
/// </summary>
public class DateTimePickerUC : UserControl
{
    protected TextBox txtDate;

    public string Text
    {
        get { return txtDate.Text; }
        set { txtDate.Text = value; }
    }

    /// <summary>"Y" puts today's date in.</summary>
    public string TodayDate
    {
        set { if (value == "Y") txtDate.Text = DateTime.Now.ToString("dd-MM-yyyy"); }
    }

    public override void Focus()
    {
        txtDate.Focus();
    }
}
