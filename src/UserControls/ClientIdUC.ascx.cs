/*
 * User control that gives an admin a group drop-down and a client id box, both limited to the
 * signed-in user's XPlaza group from the Session. The host page calls BindGroupId to fill the list
 * and reads ClientId and GroupId after a postback. It then checks the pair with ValidateClientId,
 * which can also change the selected group, and ClearFields resets both controls.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using FT.GenericBL;
using FT.MutualFundBL;

/// <summary>
/// Group id and client id of an admin's search, within his XPlaza group.
/// </summary>
public class UserControls_ClientIdUC : UserControl
{
    protected DropDownList ddlGroupId;
    protected TextBox txtClientId;

    public DropDownList GroupIdControl { get { return ddlGroupId; } }
    public string ClientId { get { return txtClientId.Text; } }
    public string GroupId { get { return ddlGroupId.SelectedValue; } }

    public void BindGroupId()
    {
        GenericResponse gResponse = MFManager.ExecuteDataset(SessionManager.GetLoggedinUser.UserInfo.MFConString,
            "SELECT DISTINCT sGroupId FROM mf_client WHERE sXPlazaGroupId = @xplazagroupid ORDER BY sGroupId",
            "xplazagroupid", SessionManager.GetLoggedinUser.XPlazaGroupId);
        if (gResponse.ResponseStatus)
        {
            ddlGroupId.DataSource = gResponse.ResponseDataset.Tables[0];
            ddlGroupId.DataTextField = ddlGroupId.DataValueField = "sGroupId";
            ddlGroupId.DataBind();
        }
        // The empty-valued Select item is inserted even when the query fails. Index 0 therefore
        // always exists for ClearFields, and an empty GroupId means no group was chosen.
        ddlGroupId.Items.Insert(0, new ListItem("Select", ""));
    }

    /// <summary>
    /// True when the client is in the group; with no group chosen, the client's own group is selected.
    /// </summary>
    public bool ValidateClientId(string strClientId, string strGroupId)
    {
        // An empty group id switches off the group filter, so the client is looked up across the
        // whole XPlaza group.
        GenericResponse gResponse = MFManager.ExecuteDataset(SessionManager.GetLoggedinUser.UserInfo.MFConString,
            "SELECT sGroupId FROM mf_client WHERE sClientId = @clientid AND sXPlazaGroupId = @xplazagroupid AND (@groupid = '' OR sGroupId = @groupid)",
            "clientid", strClientId, "xplazagroupid", SessionManager.GetLoggedinUser.XPlazaGroupId, "groupid", strGroupId);
        if (!gResponse.ResponseStatus || gResponse.ResponseDataset.Tables[0].Rows.Count == 0)
        {
            return false;
        }
        // The first matching row decides. Example: C003 with no group chosen selects GRP2.
        ddlGroupId.SelectedValue = Convert.ToString(gResponse.ResponseDataset.Tables[0].Rows[0][0]);
        return true;
    }

    public void ClearFields()
    {
        txtClientId.Text = string.Empty;
        // Selects the empty Select item that BindGroupId placed at index 0.
        ddlGroupId.SelectedIndex = 0;
    }
}
