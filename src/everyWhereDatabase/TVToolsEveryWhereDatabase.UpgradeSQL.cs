/*
 * Brings the SQL Server schema up to a required version number kept in the databaseVersion table.
 * The method reads the stored version, or inserts a row with 0 when the table is empty. If the
 * stored value is below the required one, it runs a fixed sequence of createTableSQL and
 * createFieldSQL calls for each table, then four guarded CREATE INDEX statements for
 * RefreshTokens, and last writes the required version back. If the stored version already meets
 * the requirement, no schema step runs. Every command uses the caller's connection, and any
 * exception is logged and returned through errorT instead of propagating.
 */
using System;
using System.Data.SqlClient;

namespace everyWhereDatabase
{
    public partial class TVToolsEveryWhereDatabase
    {
		
        /// <summary>
        /// myConnection must already be open; this method never opens or closes it and only
        /// forwards it to the helpers. errorT is set here only in the catch, but it is also handed
        /// to every createFieldSQL call.
        /// </summary>
        public void updateDatabaseDefinitionSQL(ref SqlConnection myConnection, ref string errorT)
        {
            try
            {
                // SELECT * means column positions follow the table definition; ordinal 1, the
                // second column, is read as the stored version below.
                string st1 = "SELECT * FROM databaseVersion;";
                SqlCommand rquery = new SqlCommand(st1);
                rquery.Connection = myConnection;
                // Raise this whenever a table, field or index is added below. A database already
                // storing this value skips the whole block, so new calls would never run on it
                // otherwise.
                int requiredDatabaseVersion = 20;  
                int old_version = 0;
                int must_update = 0;
                SqlDataReader rReader = rquery.ExecuteReader();
                // Only the first row is read. A stored 19 gives old_version 19, and 19 < 20 sets
                // must_update; a stored 20 leaves must_update at 0 and nothing else happens.
                if (rReader.Read())
                {
                    string dversion = rReader["version"].ToString();
                    // A NULL in that column keeps old_version at 0, which is below the required
                    // value and so triggers the full upgrade.
                    if (!rReader.IsDBNull(1))
                    {
                        // If the column is not an int, GetInt32 throws InvalidCastException; the
                        // catch records the message and no upgrade runs.
                        old_version = rReader.GetInt32(1);
                        
                    }
                    // The reader is closed in both branches before any further command, because
                    // SqlClient allows only one open reader per connection unless MARS is enabled.
                    rReader.Close(); rReader.Dispose();
                    rquery.Dispose();
                    if (old_version<requiredDatabaseVersion)
                    {
                        must_update = 1;
                    }

                }
                else
                {
                    rReader.Close(); rReader.Dispose();
                    rquery.Dispose();

                    // When the table is empty, one row is seeded with old_version, still 0 here,
                    // so the closing UPDATE has a row to change.
                    st1 = "INSERT INTO databaseVersion([version]) VALUES (@version);";
                    rquery = new SqlCommand(st1);
                    // The value goes in as a typed INT parameter rather than being concatenated
                    // into the SQL text.
                    rquery.Parameters.Add("@version", System.Data.SqlDbType.Int).Value = old_version;
                    rquery.Connection = myConnection;
                    rquery.ExecuteNonQuery();
                    rquery.Dispose();
                    // A freshly seeded table always leads to the upgrade.
                    must_update = 1;
                }

                // must_update is 1 either when the table was empty or when the stored version was
                // lower than requiredDatabaseVersion.
                if (must_update == 1)
                {
                    // Logs the method name before any schema work, so the debug log shows when an
                    // upgrade pass started.
                    AjouteDebugSQL("updateDatabaseDefinitionSQL");
                    // Each table is created before its fields, so every createFieldSQL call names
                    // a table that should already exist. Calls run strictly in order, and the
                    // first exception skips all remaining steps.
                    createTableSQL(ref myConnection, "Customers", "compteur");
                    // errorT is passed by ref to each call, so whatever a helper writes there
                    // reaches this method's caller even when no exception is raised.
                    createFieldSQL(ref myConnection, "Customers", "Title", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "Customers", "FirstName", "NVARCHAR(255)", ref errorT);
                    createFieldSQL(ref myConnection, "Customers", "LastName", "NVARCHAR(255)", ref errorT);
                    createFieldSQL(ref myConnection, "Customers", "Address1", "NVARCHAR(255)", ref errorT);
                    createFieldSQL(ref myConnection, "Customers", "Address2", "NVARCHAR(255)", ref errorT);
                    createFieldSQL(ref myConnection, "Customers", "Town", "NVARCHAR(255)", ref errorT);
                    createFieldSQL(ref myConnection, "Customers", "ZIP", "NVARCHAR(255)", ref errorT);
                    createFieldSQL(ref myConnection, "Customers", "State", "NVARCHAR(255)", ref errorT);
                    createFieldSQL(ref myConnection, "Customers", "Country", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "Customers", "Language", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "Customers", "Location", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "Customers", "Tariff", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "Customers", "Status", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "Customers", "PIN", "NVARCHAR(255)", ref errorT);
                    createFieldSQL(ref myConnection, "Customers", "RightStart", "DATETIME", ref errorT);
                    createFieldSQL(ref myConnection, "Customers", "RightEnd", "DATETIME", ref errorT);
                    createFieldSQL(ref myConnection, "Customers", "LocationName", "NVARCHAR(255)", ref errorT);
                    createFieldSQL(ref myConnection, "Customers", "TariffName", "NVARCHAR(255)", ref errorT);
                    createFieldSQL(ref myConnection, "Customers", "customerGroup", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "Customers", "customerGroupName", "NVARCHAR(255)", ref errorT);
                    createFieldSQL(ref myConnection, "Customers", "company", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "Customers", "companyName", "NVARCHAR(255)", ref errorT);
                    createFieldSQL(ref myConnection, "Customers", "kodiLanguage", "INT", ref errorT);

                    // mediasI
                    createTableSQL(ref myConnection, "MediasI", "compteur");
                    // MediasI, subMediasI and MediasInfo use the same pattern: a table, then typed
                    // columns, with the free-text param1 to param4 columns as NVARCHAR(4000).
                    createFieldSQL(ref myConnection, "MediasI", "idTVT", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "MediasI", "Title", "NVARCHAR(255)", ref errorT);
                    createFieldSQL(ref myConnection, "MediasI", "filename", "NVARCHAR(255)", ref errorT);
                    createFieldSQL(ref myConnection, "MediasI", "startD", "DATETIME", ref errorT);
                    createFieldSQL(ref myConnection, "MediasI", "endD", "DATETIME", ref errorT);
                    createFieldSQL(ref myConnection, "MediasI", "maxCount", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "MediasI", "param1", "NVARCHAR(4000)", ref errorT);
                    createFieldSQL(ref myConnection, "MediasI", "param2", "NVARCHAR(4000)", ref errorT);
                    createFieldSQL(ref myConnection, "MediasI", "param3", "NVARCHAR(4000)", ref errorT);
                    createFieldSQL(ref myConnection, "MediasI", "param4", "NVARCHAR(4000)", ref errorT);

                    //subMediasI
                    createTableSQL(ref myConnection, "subMediasI", "compteur");
                    createFieldSQL(ref myConnection, "subMediasI", "idMediasI", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "subMediasI", "idComputer", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "subMediasI", "startD", "DATETIME", ref errorT);
                    createFieldSQL(ref myConnection, "subMediasI", "endD", "DATETIME", ref errorT);
                    createFieldSQL(ref myConnection, "subMediasI", "maxCount", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "subMediasI", "curCount", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "subMediasI", "param1", "NVARCHAR(4000)", ref errorT);
                    createFieldSQL(ref myConnection, "subMediasI", "param2", "NVARCHAR(4000)", ref errorT);
                    createFieldSQL(ref myConnection, "subMediasI", "param3", "NVARCHAR(4000)", ref errorT);
                    createFieldSQL(ref myConnection, "subMediasI", "param4", "NVARCHAR(4000)", ref errorT);
                    //statsMDB
                    createTableSQL(ref myConnection, "statsMDB", "compteur");
                    createFieldSQL(ref myConnection, "statsMDB", "mdbId", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "statsMDB", "mdbName", "NVARCHAR(512)", ref errorT);
                    createFieldSQL(ref myConnection, "statsMDB", "mdbRecordId", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "statsMDB", "Title", "NVARCHAR(4000)", ref errorT);
                    createFieldSQL(ref myConnection, "statsMDB", "lastModified", "DATETIME", ref errorT);

                    //statsMDBSub
                    createTableSQL(ref myConnection, "statsMDBSub", "compteur");
                    createFieldSQL(ref myConnection, "statsMDBSub", "statsMDBId", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "statsMDBSub", "idComputer", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "statsMDBSub", "startD", "DATETIME", ref errorT);
                    createFieldSQL(ref myConnection, "statsMDBSub", "version", "INT", ref errorT);

                    createTableSQL(ref myConnection, "Besat", "compteur");
                    createFieldSQL(ref myConnection, "Besat", "idMEI", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "Besat", "idSEI", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "Besat", "nbreP", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "Besat", "nbreR", "INT", ref errorT);

                    createTableSQL(ref myConnection, "BesatLogs", "compteur");
                    createFieldSQL(ref myConnection, "BesatLogs", "idMEI", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "BesatLogs", "idSEI", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "BesatLogs", "dateDiff", "DATETIME", ref errorT);
                    createFieldSQL(ref myConnection, "BesatLogs", "mode", "INT", ref errorT);

                    // MapBoxMT below repeats these eight columns and adds authorized,
                    // refreshEvery, maxCallsPerDay and four INT parameters.
                    createTableSQL(ref myConnection, "MapBox", "compteur");
                    createFieldSQL(ref myConnection, "MapBox", "type", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "MapBox", "param1", "NVARCHAR(4000)", ref errorT);
                    createFieldSQL(ref myConnection, "MapBox", "param2", "NVARCHAR(4000)", ref errorT);
                    createFieldSQL(ref myConnection, "MapBox", "param3", "NVARCHAR(4000)", ref errorT);
                    createFieldSQL(ref myConnection, "MapBox", "param4", "NVARCHAR(4000)", ref errorT);
                    createFieldSQL(ref myConnection, "MapBox", "asked", "DATETIME", ref errorT);
                    createFieldSQL(ref myConnection, "MapBox", "last", "DATETIME", ref errorT);

                    createTableSQL(ref myConnection, "MapBoxMT", "compteur");
                    createFieldSQL(ref myConnection, "MapBoxMT", "type", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "MapBoxMT", "param1", "NVARCHAR(4000)", ref errorT);
                    createFieldSQL(ref myConnection, "MapBoxMT", "param2", "NVARCHAR(4000)", ref errorT);
                    createFieldSQL(ref myConnection, "MapBoxMT", "param3", "NVARCHAR(4000)", ref errorT);
                    createFieldSQL(ref myConnection, "MapBoxMT", "param4", "NVARCHAR(4000)", ref errorT);
                    createFieldSQL(ref myConnection, "MapBoxMT", "asked", "DATETIME", ref errorT);
                    createFieldSQL(ref myConnection, "MapBoxMT", "last", "DATETIME", ref errorT);
                    createFieldSQL(ref myConnection, "MapBoxMT", "authorized", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "MapBoxMT", "refreshEvery", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "MapBoxMT", "maxCallsPerDay", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "MapBoxMT", "iparam1", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "MapBoxMT", "iparam2", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "MapBoxMT", "iparam3", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "MapBoxMT", "iparam4", "INT", ref errorT);

                    createTableSQL(ref myConnection, "MediasInfo", "compteur");
                    createFieldSQL(ref myConnection, "MediasInfo", "idTVT", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "MediasInfo", "Title", "NVARCHAR(255)", ref errorT);
                    createFieldSQL(ref myConnection, "MediasInfo", "filename", "NVARCHAR(255)", ref errorT);
                    createFieldSQL(ref myConnection, "MediasInfo", "startD", "DATETIME", ref errorT);
                    createFieldSQL(ref myConnection, "MediasInfo", "endD", "DATETIME", ref errorT);
                    createFieldSQL(ref myConnection, "MediasInfo", "maxCount", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "MediasInfo", "param1", "NVARCHAR(4000)", ref errorT);
                    createFieldSQL(ref myConnection, "MediasInfo", "param2", "NVARCHAR(4000)", ref errorT);
                    createFieldSQL(ref myConnection, "MediasInfo", "param3", "NVARCHAR(4000)", ref errorT);
                    createFieldSQL(ref myConnection, "MediasInfo", "param4", "NVARCHAR(4000)", ref errorT);

                    // statsDiffs is the last table set up with "compteur" as the second
                    // createTableSQL argument.
                    createTableSQL(ref myConnection, "statsDiffs", "compteur");
                    createFieldSQL(ref myConnection, "statsDiffs", "diffId", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "statsDiffs", "mdbId", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "statsDiffs", "mdbType", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "statsDiffs", "lastModified", "DATETIME", ref errorT);

                    // RefreshTokens table for JWT refresh token storage
                    createTableSQL(ref myConnection, "RefreshTokens", "id");
                    // RefreshTokens is the only table here created with "id" in place of
                    // "compteur".
                    createFieldSQL(ref myConnection, "RefreshTokens", "token", "NVARCHAR(255)", ref errorT);
                    createFieldSQL(ref myConnection, "RefreshTokens", "user_id", "INT", ref errorT);
                    createFieldSQL(ref myConnection, "RefreshTokens", "username", "NVARCHAR(255)", ref errorT);
                    createFieldSQL(ref myConnection, "RefreshTokens", "issued_at", "DATETIME", ref errorT);
                    createFieldSQL(ref myConnection, "RefreshTokens", "expires_at", "DATETIME", ref errorT);
                    createFieldSQL(ref myConnection, "RefreshTokens", "is_revoked", "BIT", ref errorT);
                    createFieldSQL(ref myConnection, "RefreshTokens", "device_info", "NVARCHAR(1000)", ref errorT);
                    createFieldSQL(ref myConnection, "RefreshTokens", "ip_address", "NVARCHAR(50)", ref errorT);
                    createFieldSQL(ref myConnection, "RefreshTokens", "jwt_id", "NVARCHAR(255)", ref errorT);

                    // Create indexes for RefreshTokens
                    st1 = "IF NOT EXISTS (SELECT * FROM sys.indexes WHERE name = 'IX_RefreshTokens_Token') CREATE UNIQUE INDEX IX_RefreshTokens_Token ON RefreshTokens(token);";
                    // The IF NOT EXISTS guard looks up sys.indexes by name only, so a rerun of the
                    // upgrade skips an index that already exists under that name instead of
                    // failing. The UNIQUE index makes SQL Server reject a second row with the same
                    // token, and creating it fails if duplicates are already stored.
                    rquery = new SqlCommand(st1, myConnection);
                    rquery.ExecuteNonQuery();
                    rquery.Dispose();

                    st1 = "IF NOT EXISTS (SELECT * FROM sys.indexes WHERE name = 'IX_RefreshTokens_UserId') CREATE INDEX IX_RefreshTokens_UserId ON RefreshTokens(user_id);";
                    // This index and the two after it are non-unique, so several rows may share a
                    // user_id, an expires_at time or a jwt_id.
                    rquery = new SqlCommand(st1, myConnection);
                    rquery.ExecuteNonQuery();
                    rquery.Dispose();

                    st1 = "IF NOT EXISTS (SELECT * FROM sys.indexes WHERE name = 'IX_RefreshTokens_ExpiresAt') CREATE INDEX IX_RefreshTokens_ExpiresAt ON RefreshTokens(expires_at);";
                    rquery = new SqlCommand(st1, myConnection);
                    rquery.ExecuteNonQuery();
                    rquery.Dispose();

                    st1 = "IF NOT EXISTS (SELECT * FROM sys.indexes WHERE name = 'IX_RefreshTokens_JwtId') CREATE INDEX IX_RefreshTokens_JwtId ON RefreshTokens(jwt_id);";
                    rquery = new SqlCommand(st1, myConnection);
                    rquery.ExecuteNonQuery();
                    rquery.Dispose();

                    // There is no WHERE clause, so every row in databaseVersion gets the new
                    // value. It runs last, so if any earlier step throws, the stored version stays
                    // below the requirement and the next call repeats the whole sequence.
                    st1 = "UPDATE databaseVersion SET databaseVersion.[version]=@version;";
                    rquery = new SqlCommand(st1);
                    rquery.Connection = myConnection;
                    // Writes requiredDatabaseVersion rather than old_version + 1, so a database at
                    // any lower version, such as 0 or 19, jumps straight to 20 in one pass.
                    rquery.Parameters.Add("@version", System.Data.SqlDbType.Int).Value = requiredDatabaseVersion;
                    rquery.ExecuteNonQuery();
                    rquery.Dispose();
                }
            }
            catch (Exception e)
            {
                // Any exception in the try ends up here. The remaining steps are skipped, the
                // message is logged and copied into errorT, and the method returns normally.
                AjouteDebugSQL("updateDatabaseDefinitionSQL1 error=" + e.Message);
                // This overwrites any earlier value in errorT, including one a helper may have
                // set.
                errorT = e.Message;
            }

        }


    }


}
