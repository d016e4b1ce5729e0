/*
 * Searches dividend transactions over a date range, filtered by transaction type, scheme name and
 * AMC, and shows them in a pageable grid that can also be downloaded as an Excel-readable HTML
 * file. Admin users can name another client through the client id search control. Other users, and
 * admins who leave the client id blank, search their own logged-in id. Submit, page change and
 * export all run GetDividendHistory, which reads the current filter controls, queries MFManager
 * and rebinds the grid. Row binding then hides the id columns for non-admins, blanks zero values
 * and spells out transaction codes.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using FT;
using FT.GenericBL;
using FT.MutualFundBL;
using FTWebControl;

public class MF_frmClientWise : FT.BasePage
{
    protected HtmlInputHidden hdnCurrDt;
    protected HiddenField hdFilter;
    protected FTWebLinkButton lnkAdvancedSearch;
    protected UserControls_ClientIdUC ClientIdSearchUC;
    protected HtmlGenericControl divClientId;
    protected FTWebLiteral FTWebLiteral2;
    protected DateTimePickerUC txtFromDate;
    protected FTWebLiteral FTWebLiteral3;
    protected DateTimePickerUC txtToDate;
    protected FTWebLiteral FTWebLiteral4;
    protected DropDownList ddlSelectType;
    protected FTWebLiteral FTWebLiteral1;
    protected TextBox txtSchemeName;
    protected HtmlGenericControl div3;
    protected HtmlGenericControl divFilter1;
    protected FTWebLiteral lblAMC;
    protected DropDownList ddlAMCName;
    protected HtmlGenericControl divFilter2;
    protected FTWebButton btnSubmit;
    protected FTWebButton btnClear;
    protected Label lblMessage;
    protected ImageButton imgExcel;
    protected ImageButton imgPrint;
    protected GridView grdDividendHistory;
    protected HtmlForm frmClientWise;

    /// <summary>
    /// Computed once per page instance as dd-MM-yyyy and copied into the hidden field on every
    /// request.
    /// </summary>
    protected string strCurrentDate = System.DateTime.Now.ToString("dd-MM-yyyy");
    protected string strTitle = string.Empty;
    /// <summary>
    /// Cells are addressed by these positions, so they must follow the grid's column order; for
    /// example, the cell at index 8 is blanked when it reads 0.00.
    /// </summary>
    private static int VAL_GROUPID_INDEX = 0;
    private static int VAL_USERID_INDEX = 1;
    private static int VAL_UNITS_INDEX = 7;
    private static int VAL_AMT_INDEX = 8;
    private static int VAL_TRANSTYPE_INDEX = 4;

    #region "Page Load Events"
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, because strTitle is a per-request field and
        // would otherwise stay empty.
        if (GenericConfigManager.IsAdminUser)
        {
            strTitle = "Mutual Fund - Client Wise";
            divClientId.Visible = true;
        }
        else
        {
            strTitle = "Mutual Fund - My Dividends";
        }

        hdnCurrDt.Value = strCurrentDate;
        try
        {            
            // Registered outside the IsPostBack check, so setDivHeight is called after postbacks
            // as well.
            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "ResizeScreen", "setDivHeight()", true);
            if (!IsPostBack)
            {
                if (GenericConfigManager.IsAdminUser)
                {
                    ClientIdSearchUC.BindGroupId();
                    ClientIdSearchUC.GroupIdControl.Focus();
                }
                else
                {
                    txtFromDate.Focus();
                }
                // The default range covers the last seven days up to today: if today is the 15th,
                // From shows the 8th and To shows the 15th.
                TimeSpan SevenDay = TimeSpan.FromDays(7);
                DateTime previousday = DateTime.Today.Subtract(SevenDay);
                txtFromDate.Text = previousday.ToString("dd-MM-yyyy");
                txtToDate.Text = System.DateTime.Now.ToString("dd-MM-yyyy");
                // The first load shows only the basic filter panel; btnSubmit_Click shows or hides
                // the extra panels later.
                divFilter1.Style.Add("display", "block");
                divFilter2.Style.Add("display", "none");
                div3.Style.Add("display", "none");
                BindAMCDropDown();
                imgPrint.ImageUrl = IMAGESFolder + "print.gif";
                imgExcel.ImageUrl = IMAGESFolder + "excel.gif";
                // The export and print icons stay hidden until a search returns at least one row.
                imgExcel.Visible = false;
                imgPrint.Visible = false;
            }
        }
        catch (Exception Ex)
        {
            // Failures are only logged, so the page still renders with whatever controls were set
            // before the exception.
            ErrorLog.WriteLog("frmClientWise.aspx", "Page_Load", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, Ex);
        }
    }

    private void BindAMCDropDown()
    {
        GenericResponse gResponse = MFManager.GetMastersList(SessionManager.GetLoggedinUser.UserInfo.MFConString, SessionManager.GetLoggedinUser.XPlazaGroupId, 1);
        // On success, table 0 supplies AMC names as text and codes as values. An All item with
        // value 0 is inserted at the top even when the table is empty. On failure the list stays
        // empty and only the first message is logged.
        if (gResponse.ResponseStatus)
        {
            if (gResponse.ResponseDataset.Tables[0].Rows.Count > 0)
            {
                ddlAMCName.DataSource = gResponse.ResponseDataset.Tables[0];
                ddlAMCName.DataTextField = "sAMCName";
                ddlAMCName.DataValueField = "sAMCCode";
                ddlAMCName.DataBind();
            }
            ListItem li = new ListItem();
            li.Value = "0";
            li.Text = "All";            
            ddlAMCName.Items.Insert(0, li);
        }
        else
        {
            ErrorLog.WriteLog("frmClientWise.aspx", "BindAMCDropDown", gResponse.Messages[0]);
        }
    }
    #endregion
    #region "Events"
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        // The search runs before the panels change. A hdFilter value of 1 hides the extra panels,
        // 0 shows them by clearing display, and any other value leaves them as they were.
        GetDividendHistory(0);
        if (hdFilter.Value == "1")
        {
            div3.Style.Add("display", "none");
            divFilter2.Style.Add("display", "none");
        }
        else if (hdFilter.Value == "0")
        {
            div3.Style.Add("display", "");
            divFilter2.Style.Add("display", "");
        }
    }
    #endregion
    #region "Methods"
    private void GetDividendHistory(int intpageindex)
    {
        // Clearing the message and hiding the grid first means a rejected or failed search leaves
        // no stale results. imgExcel_Click checks lblMessage afterwards to decide whether to send
        // a file.
        lblMessage.Text = "";
        grdDividendHistory.Visible = false;
        string strClientId = string.Empty;
        string strUserGroupId = string.Empty;
        bool isUserId = false;
        // isUserId becomes true only when an admin leaves the client id blank. Non-admins always
        // search their own id and group.
        if (GenericConfigManager.IsAdminUser)
        {
            if (ClientIdSearchUC.ClientId.Trim().Length == 0)
            {
                isUserId = true;
                strClientId = SessionManager.GetLoggedinUser.UserId;
                strUserGroupId = SessionManager.GetLoggedinUser.GroupId;
            }
            else
            {
                strClientId = ClientIdSearchUC.ClientId.Trim();
                strUserGroupId = ClientIdSearchUC.GroupId.Trim();

                // An unrecognised client and group pair shows message WA287 and returns before any
                // query, so the grid stays hidden.
                if (ClientIdSearchUC.ValidateClientId(strClientId, strUserGroupId) == false)
                {
                    lblMessage.Text = MsgManager.GetMsgCodeValue("WA287");
                    return;
                }
                strUserGroupId = ClientIdSearchUC.GroupId.Trim();
            }
        }
        else
        {
            strClientId = SessionManager.GetLoggedinUser.UserId;
            strUserGroupId = SessionManager.GetLoggedinUser.GroupId;
        }

        string strConString = SessionManager.GetLoggedinUser.UserInfo.MFConString;
        // Both dates pass through ConvertToNormalDate before the query, and apostrophes in the
        // scheme name pass through ReplaceApostrophe.
        string strFromDate = MFCommonMethods.ConvertToNormalDate(txtFromDate.Text);
        string strToDate = MFCommonMethods.ConvertToNormalDate(txtToDate.Text);
        string strSchemeName = MFCommonMethods.ReplaceApostrophe(txtSchemeName.Text.Trim());

        GenericResponse gResponse = MFManager.GetDividendHistory(strClientId,strUserGroupId,ddlSelectType.SelectedValue, ddlAMCName.SelectedValue, strFromDate, strToDate, strSchemeName, isUserId, strConString);
        if (gResponse.ResponseStatus)
        {
            grdDividendHistory.Visible = true;
            // The page index is set before DataBind so the grid shows the requested page of the
            // full result, which is fetched again on every call.
            grdDividendHistory.PageIndex = intpageindex;
            grdDividendHistory.DataSource = gResponse.ResponseDataset.Tables[0];
            grdDividendHistory.DataBind();
            if (gResponse.ResponseDataset.Tables[0].Rows.Count > 0)
            {
                imgExcel.Visible = true;
                imgPrint.Visible = true;               
            }

        }
        else
        {
            // On failure only the first returned message is shown.
            lblMessage.Text = gResponse.Messages[0];
        }
    }
    #endregion
    #region "Button Events"
    protected void btnClear_Click(object sender, EventArgs e)
    {
        // Index 0 is the All item inserted by BindAMCDropDown.
        ddlAMCName.SelectedIndex = 0;
        txtSchemeName.Text = string.Empty;
        ClientIdSearchUC.ClearFields();
        txtFromDate.TodayDate = "Y";
        txtToDate.TodayDate = "Y";
        ddlSelectType.SelectedValue = "0";
        grdDividendHistory.Visible = false;
        imgExcel.Visible = false;
        imgPrint.Visible = false;
        ddlAMCName.Focus();
        div3.Style.Add("display", "none");
        divFilter2.Style.Add("display", "none");
    }
    #endregion

    protected void imgExcel_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // The user id and group id columns are left out of the file for non-admins, as they
            // are hidden on screen.
            if (!GenericConfigManager.IsAdminUser)
            {
                grdDividendHistory.Columns[VAL_USERID_INDEX].Visible = false;
                grdDividendHistory.Columns[VAL_GROUPID_INDEX].Visible = false;
            }
          
            // Turning paging off makes the rebind put every matching row into the rendered file,
            // not just the current page.
            grdDividendHistory.AllowPaging = false;
            GetDividendHistory(0);
            // A failed search shows its message on the page instead of sending an empty file.
            if (lblMessage.Text.Length > 0)
            {
                grdDividendHistory.AllowPaging = true;
                return;
            }

            string filename = "DividendHistory_" + System.DateTime.Now.ToString("ddMMMyyyy") + ".xls";
            // The style block defines a text class whose mso-number-format Excel reads as the text
            // format.
            string style = @"<style> .text { mso-number-format:\@; } </style>";
            // Buffered page output is discarded so the download holds only the style block and the
            // rendered grid table.
            Response.ClearContent();
            Response.AddHeader("content-disposition", "attachment; filename=" + filename);
            Response.ContentType = "application/excel";
            StringWriter sWriter = new StringWriter();
            HtmlTextWriter hWriter = new HtmlTextWriter(sWriter);

            this.grdDividendHistory.RenderControl(hWriter);

            Response.Write(style);
            this.Response.Write(sWriter.ToString());
			// Paging is turned back on before Response.End, which stops the rest of the page from
			// being written into the file.
			grdDividendHistory.AllowPaging = true;
            this.Response.End();
        }
        catch (Exception Ex)
        {
            ErrorLog.WriteLog("frmClientWise.aspx", "imgExcel_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, Ex);
        }
    }
    /// <summary>
    /// The empty override turns off the check that server controls render inside a form. Without
    /// it, RenderControl on the grid in imgExcel_Click would throw.
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control)
    {

    }
   
    #region "Page Events"
    protected void grdDividendHistory_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        try
        {
            // Changing pages reruns the whole query with the current filter values and the new
            // index.
            GetDividendHistory(e.NewPageIndex);
        }
        catch (Exception Ex)
        {
            ErrorLog.WriteLog("frmClientWise.aspx", "grdDividendHistory_PageIndexChanging", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, Ex);
        }
    }
    #endregion
   
    #region "GridView Events"

    protected void grdDividendHistory_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        try
        {
            // Pager and empty-data rows are skipped because they hold one spanning cell, so index
            // 1 would not exist. The other rows hide the id cells through CSS for non-admins.
            if (e.Row.RowType != DataControlRowType.Pager && e.Row.RowType != DataControlRowType.EmptyDataRow && !GenericConfigManager.IsAdminUser)
            {
                e.Row.Cells[VAL_USERID_INDEX].Style.Add("display", "none");
                e.Row.Cells[VAL_GROUPID_INDEX].Style.Add("display", "none");
            }

            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                DataRowView drv = (DataRowView)e.Row.DataItem;
                // The rendered text is compared, so only the exact formats 0.00 and 0.0000 are
                // blanked; these depend on how the columns format their values.
                if (e.Row.Cells[VAL_AMT_INDEX].Text == "0.00")
                {
                    e.Row.Cells[VAL_AMT_INDEX].Text = "";
                }
                if (e.Row.Cells[VAL_UNITS_INDEX].Text == "0.0000")
                {
                    e.Row.Cells[VAL_UNITS_INDEX].Text = "";
                }

                // The code comes from the data item, not the cell. DP and DR get readable labels,
                // and any other code keeps the cell's bound text.
                string strTransactionType = Convert.ToString(drv["sTransactionType"]);
                if (strTransactionType == "DP")
	            {
	                e.Row.Cells[VAL_TRANSTYPE_INDEX].Text="Div. Payout";  
	            }
                else if (strTransactionType == "DR")
	            {
	                 e.Row.Cells[VAL_TRANSTYPE_INDEX].Text="Dividend Reinvestment";
	            }              
            }

            if (e.Row.RowType == DataControlRowType.Header)
            {
                // Each header's current text is used as the key for its culture-specific name.
                for (int k = 0; k < e.Row.Cells.Count; k++)
                {
                    string sValue = ResourceManager.GetCultureSpecificNames(e.Row.Cells[k].Text);
                    e.Row.Cells[k].Text = sValue;
                }
            }
        }
        catch (Exception Ex)
        {
            // An exception is caught per row, so binding goes on with the next row after logging.
            ErrorLog.WriteLog("frmClientWise.aspx", "grdDividendHistory_RowDataBound", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, Ex);
        }
    }

    #endregion
}
