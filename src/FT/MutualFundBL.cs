/*
 * Data access for the mutual fund pages, against PostgreSQL through Npgsql. Each query method
 * passes parameterized SQL to ExecuteDataset. ExecuteDataset opens a connection per call, fills a
 * DataSet, and reports either success or the exception message in a GenericResponse instead of
 * throwing. Date parameters are strings that SQL casts to date. ConvertToNormalDate turns the
 * form's dd-MM-yyyy into ISO yyyy-MM-dd, which that cast reads unambiguously. ReplaceApostrophe
 * doubles apostrophes, matching how the scheme-name filter compares names.
 */
using System;
using System.Data;
using System.Globalization;
using FT.GenericBL;
using Npgsql;

namespace FT.MutualFundBL
{
    public static class MFManager
    {
        // Master type 1, the AMC master of the XPlaza group, is the only master this module keeps.
        public static GenericResponse GetMastersList(string strConString, string strXPlazaGroupId, int intMasterType)
        {
            // Returns one table of AMC code and name for the XPlaza group, sorted by name.
            return ExecuteDataset(strConString, "SELECT sAMCCode, sAMCName FROM mf_amc WHERE sXPlazaGroupId = @xplazagroupid ORDER BY sAMCName",
                "xplazagroupid", strXPlazaGroupId);
        }

        // isUserId gives every client of the group. The scheme name comes with its apostrophes doubled, so the
        // names are compared with theirs doubled too.
        public static GenericResponse GetDividendHistory(string strClientId, string strGroupId, string strType, string strAMCCode, string strFromDate, string strToDate, string strSchemeName, bool isUserId, string strConString)
        {
            // A type or AMC code of '0' turns that filter off. BETWEEN includes both end dates.
            // ILIKE ignores case, and an empty scheme name matches every named row. Example:
            // children's arrives as children''s and matches Alpha Children's Fund once the stored
            // name is doubled as well.
            return ExecuteDataset(strConString, @"SELECT c.sGroupId, d.sClientId, a.sAMCName, d.sSchemeName, d.sTransactionType,
                to_char(d.dDividendDate, 'DD-MM-YYYY') AS dDividendDate, d.nNAV, d.nUnits, d.nAmount
                FROM mf_dividend d JOIN mf_client c ON c.sClientId = d.sClientId JOIN mf_amc a ON a.sAMCCode = d.sAMCCode
                WHERE c.sGroupId = @groupid AND (@isuserid OR d.sClientId = @clientid)
                AND d.dDividendDate BETWEEN CAST(@fromdate AS date) AND CAST(@todate AS date)
                AND (@type = '0' OR d.sTransactionType = @type) AND (@amccode = '0' OR d.sAMCCode = @amccode)
                AND replace(d.sSchemeName, '''', '''''') ILIKE '%' || @schemename || '%'
                ORDER BY d.dDividendDate DESC, d.sClientId, d.sSchemeName",
                "groupid", strGroupId, "isuserid", isUserId, "clientid", strClientId, "fromdate", strFromDate, "todate", strToDate,
                "type", strType, "amccode", strAMCCode, "schemename", strSchemeName);
        }

        // Runs the query with its parameters given as name, value, name, value...
        public static GenericResponse ExecuteDataset(string strConString, string strSql, params object[] arrParams)
        {
            GenericResponse gResponse = new GenericResponse();
            try
            {
                using (NpgsqlConnection objCon = new NpgsqlConnection(strConString))
                using (NpgsqlCommand objCmd = new NpgsqlCommand(strSql, objCon))
                {
                    // Reads the array two entries at a time: even indexes hold names, odd indexes
                    // hold values.
                    for (int i = 0; i < arrParams.Length; i += 2)
                    {
                        objCmd.Parameters.AddWithValue((string)arrParams[i], arrParams[i + 1]);
                    }
                    gResponse.ResponseDataset = new DataSet();
                    // Fill opens and closes the connection itself. Each SELECT here produces one
                    // table, found at Tables[0].
                    new NpgsqlDataAdapter(objCmd).Fill(gResponse.ResponseDataset);
                    // This is set only after Fill returns, so a failed query leaves the status
                    // false.
                    gResponse.ResponseStatus = true;
                }
            }
            catch (Exception Ex)
            {
                // The error goes both to the log file and to Messages, so the caller can show it.
                ErrorLog.WriteLog("MFManager", "ExecuteDataset", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, Ex);
                gResponse.Messages.Add(Ex.Message);
            }
            return gResponse;
        }
    }

    public static class MFCommonMethods
    {
        // dd-MM-yyyy to yyyy-MM-dd
        public static string ConvertToNormalDate(string strDate)
        {
            // ParseExact throws on any other layout. Example: 05-03-2024 becomes 2024-03-05, while
            // 5-3-2024 throws.
            return DateTime.ParseExact(strDate, "dd-MM-yyyy", CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
        }

        public static string ReplaceApostrophe(string strValue)
        {
            // Example: O'Neil becomes O''Neil. A null value throws.
            return strValue.Replace("'", "''");
        }
    }
}
