/*
 * Provides the OleDb data access for schedule groups, their schedule element items and companies,
 * as one part of the TVToolsLocalDatabase partial class. Each public method except
 * ScheduleGroupsDelete1 first switches on TVT.typeDB. Values 1 and 2 hand the call to a ...CE or
 * ...SQL counterpart, and any other value runs the inline OleDb code, which opens a connection,
 * runs its commands and closes the connection in a finally block. Schedule groups form a tree: a
 * child's level column holds its parent's compteur, and a company's root has level 0. A group's
 * items are stored in ScheduleElementItems under the negated group compteur. Exceptions are
 * caught, their message is kept in the shared error field, and the method returns its default
 * result, so callers must check error or the return value to see a failure.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;

namespace QuaviZo.sources
{
    public partial class TVToolsLocalDatabase
    {
        /// <summary>
        /// Returns the schedule groups of one company, sorted by name. On the OleDb path, a company
        /// with no groups gets a root group named "Groups" created and returned, so a successful
        /// call never yields an empty list.
        /// </summary>
        public List<ScheduleGroups> getScheduleGroupsList(int company_ID)
        {
            // Values 1 and 2 of TVT.typeDB route to the CE and SQL variants; every other value
            // falls through to the OleDb code in the default branch, and the other methods here
            // follow the same scheme.
            switch (TVT.typeDB)
            {
                case 1:
                    return getScheduleGroupsListCE(company_ID);

                case 2:
                    return getScheduleGroupsListSQL(company_ID);

                default:
                    var sgs = new List<ScheduleGroups>();

                    OleDbConnection myConnection = null;
                    // Masking with Int32.MaxValue clears the sign bit, so the start tick stays
                    // non-negative even after Environment.TickCount has wrapped; a raw value of
                    // -5, for example, becomes 2147483643. The same masking is applied to the end
                    // tick before the subtraction.
                    int myDebugTickCount = Environment.TickCount & Int32.MaxValue;

                    try
                    {
                        // myConnectionString is used by the methods that write;
                        // readAllSEItemOfScheduleGroup, testeSiMediaItemUtilise and
                        // getCompaniesLevelsList open myConnectionStringRead instead.
                        myConnection = new OleDbConnection(myConnectionString);
                        if (myConnection != null)
                        {
                            myConnection.Open();
                            string sql;
                            // The company filter is the integer's ToString text concatenated into
                            // the query, and the rows come back ordered by name.
                            sql = "SELECT * FROM ScheduleGroups WHERE (((ScheduleGroups.company_ID)=" + company_ID.ToString() +
                                  ")) ORDER BY ScheduleGroups.name;";
                            var myCommand = new OleDbCommand(sql);
                            myCommand.Connection = myConnection;
                            OleDbDataReader reader;
                            reader = myCommand.ExecuteReader();

                            // Because of SELECT *, the ordinals depend on the table's column
                            // order: 0 to 9 fill compteur, level, name, company_ID, dirType,
                            // _duration, title, description, paramSEI and condSEI, in that order.
                            // Each column is checked with IsDBNull first, so a NULL leaves that
                            // member at whatever the ScheduleGroups constructor set.
                            while (reader.Read())
                            {
                                var sg = new ScheduleGroups();
                                if (!reader.IsDBNull(0)) sg.compteur = reader.GetInt32(0);
                                if (!reader.IsDBNull(1)) sg.level = reader.GetInt32(1);
                                if (!reader.IsDBNull(2)) sg.name = reader.GetString(2);
                                if (!reader.IsDBNull(3)) sg.company_ID = reader.GetInt32(3);
                                if (!reader.IsDBNull(4)) sg.dirType = reader.GetInt32(4);
                                if (!reader.IsDBNull(5)) sg._duration = reader.GetInt32(5);
                                if (!reader.IsDBNull(6)) sg.title = reader.GetString(6);
                                if (!reader.IsDBNull(7)) sg.description = reader.GetString(7);
                                if (!reader.IsDBNull(8)) sg.paramSEI = reader.GetString(8);
                                if (!reader.IsDBNull(9)) sg.condSEI = reader.GetString(9);

                                sgs.Add(sg);
                            }
                            // The reader is closed before the insert below reuses the same
                            // connection.
                            reader.Close();
                            reader.Dispose();

                            // An empty result means the company has no group tree yet. A root row
                            // is then inserted with level 0 as a top node, dirType 1 and Duration
                            // 0, and the name "Groups" bound as the only parameter.
                            if (sgs.Count == 0)
                            {
                                // create a new 'Groups' index 
                                sql = "INSERT INTO ScheduleGroups([name],[level],[company_ID],[dirType],[Duration]) VALUES (";
                                sql += "?,";
                                // The numeric values are written as quoted literals (company 12
                                // gives '12'); only the name goes through the ? placeholder.
                                sql += "'" + 0 + "',";
                                sql += "'" + company_ID.ToString() + "',";
                                sql += "'" + 1 + "',";
                                sql += "'" + 0 + "');";

                                myCommand = new OleDbCommand(sql);
                                myCommand.Parameters.Add("@name", OleDbType.Char, 50).Value = "Groups";
                                myCommand.Connection = myConnection;

                                myCommand.ExecuteNonQuery();

                                // @@Identity is read on the same open connection right after the
                                // insert, which ties the number to this insert. It has to run
                                // before finally closes the connection.
                                sql = "Select @@Identity";
                                myCommand.CommandText = sql;

                                var sg = new ScheduleGroups();
                                // The cast assumes the scalar comes back as an Int32. Any other
                                // type throws, the catch records the message, and the method
                                // returns the list still empty, because sg is added only after
                                // this line.
                                sg.compteur = (int) myCommand.ExecuteScalar();
                                // The in-memory copy repeats the values just inserted; title,
                                // description, paramSEI and condSEI are left unset.
                                sg.level = 0;
                                sg.name = "Groups";
                                sg.company_ID = company_ID;
                                sg.dirType = 1;
                                sg._duration = 0;

                                // The returned list then holds only this root, which is what a
                                // caller sees on the first read for a new company.
                                sgs.Add(sg);

                                myCommand.Dispose();
                            }
                        }
                    }
                    catch (Exception oops)
                    {
                        // Failures are not rethrown. The message goes to the shared error field
                        // and the debug log, and whatever was already added to sgs is returned.
                        error = oops.Message;
                        TVT.AjouteDebug(error);
                    }
                    finally
                    {
                        // The connection is closed only if it reached the Open state, and it is
                        // disposed in every case, so a failure at Open or in any command still
                        // releases it.
                        if (myConnection != null)
                        {
                            if (myConnection.State == System.Data.ConnectionState.Open)
                                myConnection.Close();
                            myConnection.Dispose();
                        }
                    }
                    if (TVT.traceDuration)
                    {
                        // The elapsed time is the masked end tick minus the masked start; a start
                        // of 1000 and an end of 1250 logs 250ms.
                        var myduration = (Environment.TickCount & Int32.MaxValue) - myDebugTickCount;
                        TVT.AjouteDebug("getScheduleGroupsList: duration of SQL: " + myduration + "ms");
                    }
                    return sgs;
            }
        }

        /// <summary>
        /// Renames one schedule group, chosen by its compteur. On the OleDb path the new name is
        /// bound as a 50-character Char parameter, and the id is concatenated into the WHERE
        /// clause.
        /// </summary>
        public void ScheduleGroupsRename(int id, string name)
        {
            switch (TVT.typeDB)
            {
                case 1:
                    ScheduleGroupsRenameCE(id, name);
                    return;

                case 2:
                    ScheduleGroupsRenameSQL(id, name);
                    return;

                default:
                    OleDbConnection myConnection = null;
                    int myDebugTickCount = Environment.TickCount & Int32.MaxValue;

                    try
                    {
                        myConnection = new OleDbConnection(myConnectionString);
                        if (myConnection != null)
                        {
                            myConnection.Open();
                            // update in ScheduleGroups the record
                            var sql = "UPDATE ScheduleGroups SET ScheduleGroups.[name]=?";
                            sql += " WHERE ((ScheduleGroups.compteur)=" + id.ToString() + ");";
                            // The logged statement still contains the ? placeholder, not the new
                            // name.
                            TVT.AjouteDebug("ScheduleGroupsRename:" + sql);
                            var myCommand = new OleDbCommand(sql);
                            myCommand.Parameters.Add("@name", OleDbType.Char, 50).Value = name;
                            myCommand.Connection = myConnection;

                            // The affected row count is not checked, so an id that matches no row
                            // completes without any error being set.
                            myCommand.ExecuteNonQuery();
                            myCommand.Dispose();
                        }
                    }
                    catch (Exception oops)
                    {
                        // Unlike in getScheduleGroupsList, a failure here is only stored in error
                        // and is not written to the debug log.
                        error = oops.Message;
                    }
                    finally
                    {
                        if (myConnection != null)
                        {
                            if (myConnection.State == System.Data.ConnectionState.Open)
                                myConnection.Close();
                            myConnection.Dispose();
                        }
                    }
                    if (TVT.traceDuration)
                    {
                        var myduration = (Environment.TickCount & Int32.MaxValue) - myDebugTickCount;
                        TVT.AjouteDebug("ScheduleGroupsRename: duration of SQL: " + myduration + "ms");
                    }
                    return;
            }
        }

        /// <summary>
        /// Writes an edited group back by its compteur: name, title, description, paramSEI, condSEI
        /// and duration. idUser is passed only to the SQL variant; the CE variant and the OleDb
        /// path do not use it.
        /// </summary>
        public void updateModifsScheduleGroups(ScheduleGroups mi, int idUser)
        {
            switch (TVT.typeDB)
            {
                case 1:
                    updateModifsScheduleGroupsCE(mi);
                    return;

                case 2:
                    updateModifsScheduleGroupsSQL(mi, idUser);
                    return;

                default:
                    OleDbConnection myConnection = null;
                    int myDebugTickCount = Environment.TickCount & Int32.MaxValue;

                    try
                    {
                        myConnection = new OleDbConnection(myConnectionString);
                        if (myConnection != null)
                        {
                            // valideLongueur is applied with limits 50, 255 and 255, and its
                            // results are assigned back into mi, so the caller's object ends up
                            // holding the values that are written.
                            mi.name = valideLongueur(mi.name, 50);
                            mi.title = valideLongueur(mi.title, 255);
                            mi.description = valideLongueur(mi.description, 255);
                            myConnection.Open();
                            // duration is concatenated in as a quoted literal (90 gives
                            // [Duration]='90') and compteur selects the row. The five text columns
                            // use ? placeholders.
                            var sql =
                                "UPDATE ScheduleGroups SET name=?,title=?,description=?,paramSEI=?,condSEI=?,[Duration]='" +
                                mi.duration + "' WHERE ((ScheduleGroups.[compteur])=" + mi.compteur + ");";
                            var myCommand = new OleDbCommand(sql);
                            myCommand.Connection = myConnection;

                            // OleDb binds ? placeholders by position, not by the @ names, so these
                            // Add calls must stay in the order name, title, description, paramSEI,
                            // condSEI to match the SET list. A null or empty value is bound as an
                            // empty string.
                            if (mi.name == null || mi.name == "")
                                myCommand.Parameters.Add("@name", OleDbType.Char, 50).Value = "";
                            else
                                myCommand.Parameters.Add("@name", OleDbType.Char, 50).Value = mi.name;
                            if (mi.title == null || mi.title == "")
                                myCommand.Parameters.Add("@title", OleDbType.Char, 255).Value = "";
                            else
                                myCommand.Parameters.Add("@title", OleDbType.Char, 255).Value = mi.title;
                            if (mi.description == null || mi.description == "")
                                myCommand.Parameters.Add("@description", OleDbType.Char, 255).Value = "";
                            else
                                myCommand.Parameters.Add("@description", OleDbType.Char, 255).Value = mi.description;
                            if (mi.paramSEI == null || mi.paramSEI == "")
                                myCommand.Parameters.Add("@paramSEI", OleDbType.Char, 255).Value = "";
                            else
                            {
                                // The parameter size is derived from the text as (Length + 1) * 2,
                                // so a 10-character paramSEI gets size 22. The fixed 255 applies
                                // only when the value is empty.
                                var lenParam = mi.paramSEI.Length;
                                lenParam = lenParam + 1;
                                myCommand.Parameters.Add("@paramSEI", OleDbType.Char, lenParam * 2).Value = mi.paramSEI;
                            }
                            if (mi.condSEI == null || mi.condSEI == "")
                                myCommand.Parameters.Add("@condSEI", OleDbType.Char, 255).Value = "";
                            else
                            {
                                // condSEI is sized the same way; a 40-character value gives 82.
                                var lenCond = mi.condSEI.Length;
                                lenCond = lenCond + 1;
                                myCommand.Parameters.Add("@condSEI", OleDbType.Char, lenCond * 2).Value = mi.condSEI;
                            }

                            TVT.AjouteDebug("updateModifsScheduleGroups:" + sql);
                            myCommand.ExecuteNonQuery();
                            myCommand.Dispose();
                        }
                    }
                    catch (Exception oops)
                    {
                        error = oops.Message;
                        TVT.AjouteDebug("updateModifsScheduleGroups error:" + error);
                    }
                    finally
                    {
                        if (myConnection != null)
                        {
                            if (myConnection.State == System.Data.ConnectionState.Open)
                                myConnection.Close();
                            myConnection.Dispose();
                        }
                    }
                    if (TVT.traceDuration)
                    {
                        var myduration = (Environment.TickCount & Int32.MaxValue) - myDebugTickCount;
                        TVT.AjouteDebug("updateModifsScheduleGroups: duration of SQL: " + myduration + "ms");
                    }
                    return;
            }
        }

        /// <summary>
        /// Deletes one schedule group and its items over a connection the caller has already
        /// opened, and leaves that connection open. With dirType 1 it first finds every row whose
        /// level equals id (the direct children) and calls itself for each one. It passes dirType 1
        /// again, so each child's own children are searched too. For a chain 5, 7, 9, deleting 5
        /// recurses into 7 and then 9: the items and row of 9 go first, then those of 7, then those
        /// of 5.
        /// </summary>
        public void ScheduleGroupsDelete1(ref OleDbConnection myConnection, int id, int dirType)
        {
            string sql;
            if (dirType == 1)
            {
                var idsToDelete = new List<int>();
                sql = "SELECT * FROM ScheduleGroups WHERE ((ScheduleGroups.level)=" + id + ");";
                var myCommand = new OleDbCommand(sql);
                myCommand.Connection = myConnection;

                OleDbDataReader reader;
                reader = myCommand.ExecuteReader();
                while (reader.Read())
                {
                    // A NULL or zero compteur is skipped, so 0 is never passed to the recursion.
                    var b = 0;
                    if (!reader.IsDBNull(0)) b = reader.GetInt32(0);
                    if (b != 0)
                        idsToDelete.Add(b);
                }
                // All child ids are collected and the reader is closed before any recursive call
                // runs commands on the shared connection.
                reader.Close();
                reader.Dispose();
                for (var i = 0; i < idsToDelete.Count; i++)
                    ScheduleGroupsDelete1(ref myConnection, idsToDelete[i], dirType);
            }
            // Items owned by a group are stored with SEID equal to the negated group compteur, so
            // the items of group 42 have SEID -42. readAllSEItemOfScheduleGroup reads them back
            // with the same convention.
            var _id = -id;
            sql = "DELETE * FROM ScheduleElementItems WHERE ((SEID)=" + _id + ");";
            var myCommand0 = new OleDbCommand(sql);
            myCommand0.Connection = myConnection;
            myCommand0.ExecuteNonQuery();
            myCommand0.Dispose();

            // The group row itself is removed last, after its descendants and its items.
            sql = "DELETE * FROM ScheduleGroups WHERE (((ScheduleGroups.compteur)=" + id + "));";
            var myCommand1 = new OleDbCommand(sql);
            myCommand1.Connection = myConnection;
            myCommand1.ExecuteNonQuery();
            myCommand1.Dispose();
        }

        /// <summary>
        /// On the OleDb path this opens one connection and hands it to ScheduleGroupsDelete1, which
        /// does all the work. The commands run one at a time, so if one fails, the rows deleted
        /// before it stay deleted and the rest are not attempted.
        /// </summary>
        public void ScheduleGroupsDelete(int id, int dirType)
        {
/*            ScheduleElementItems: delete from table all SEItems that uses the SEid
            then of course delete the SEid from the table.
            and finally recursivelly on the subdir we do the same
*/
            switch (TVT.typeDB)
            {
                case 1:
                    ScheduleGroupsDeleteCE(id, dirType);
                    return;

                case 2:
                    ScheduleGroupsDeleteSQL(id, dirType);
                    return;

                default:
                    OleDbConnection myConnection = null;
                    int myDebugTickCount = Environment.TickCount & Int32.MaxValue;

                    try
                    {
                        myConnection = new OleDbConnection(myConnectionString);
                        if (myConnection != null)
                        {
                            myConnection.Open();
                            ScheduleGroupsDelete1(ref myConnection, id, dirType);
                        }
                    }
                    catch (Exception oops)
                    {
                        // The failure is only stored in error; the caller is not told which part
                        // of the tree was already removed.
                        error = oops.Message;
                    }
                    finally
                    {
                        if (myConnection != null)
                        {
                            if (myConnection.State == System.Data.ConnectionState.Open)
                                myConnection.Close();
                            myConnection.Dispose();
                        }
                    }
                    if (TVT.traceDuration)
                    {
                        var myduration = (Environment.TickCount & Int32.MaxValue) - myDebugTickCount;
                        TVT.AjouteDebug("ScheduleGroupsDelete: duration of SQL: " + myduration + "ms");
                    }
                    return;
            }
        }

        /// <summary>
        /// Inserts a new group under the group whose compteur is master, storing master in the
        /// level column along with the given dirType and a duration of 0. It returns an in-memory
        /// ScheduleGroups that carries the new compteur, or null if opening the connection or the
        /// insert fails.
        /// </summary>
        public ScheduleGroups ScheduleGroupsAddSubLevel(int company_ID, int master, int type, string name)
        {
            switch (TVT.typeDB)
            {
                case 1:
                    return ScheduleGroupsAddSubLevelCE(company_ID, master, type, name);

                case 2:
                    return ScheduleGroupsAddSubLevelSQL(company_ID, master, type, name);

                default:
                    ScheduleGroups sr = null;

                    OleDbConnection myConnection = null;
                    int myDebugTickCount = Environment.TickCount & Int32.MaxValue;

                    try
                    {
                        myConnection = new OleDbConnection(myConnectionString);
                        if (myConnection != null)
                        {
                            myConnection.Open();
                            // add in ScheduleGroups the new level
                            var sql =
                                "INSERT INTO ScheduleGroups([name],[level],[company_ID],[dirType],[duration]) VALUES (";
                            sql += "?,";
                            // master, company_ID and type are concatenated as quoted literals;
                            // only the name goes through the parameter.
                            sql += "'" + master + "',";
                            sql += "'" + company_ID + "',";
                            sql += "'" + type + "',";
                            sql += "'0');";
                            TVT.AjouteDebug("ScheduleGroupsAddSubLevel:" + master + " name:" + name);
                            // A null name becomes an empty string before binding, and that empty
                            // string is also what sr._name receives.
                            if (name == null) name = "";
                            var myCommand = new OleDbCommand(sql);
                            myCommand.Parameters.Add("@name", OleDbType.Char, 50).Value = name;
                            myCommand.Connection = myConnection;

                            myCommand.ExecuteNonQuery();
                            sql = "Select @@Identity";
                            myCommand.CommandText = sql;
                            // sr is created and filled before @@Identity is read. If the
                            // ExecuteScalar call or its int cast throws, the caller gets this
                            // object with compteur left at its constructor value rather than null.
                            sr = new ScheduleGroups();
                            sr.company_ID = company_ID;
                            sr.dirType = type;
                            sr._name = name;
                            sr.level = master;
                            sr.compteur = (int) myCommand.ExecuteScalar();
                            myCommand.Dispose();
                        }
                    }
                    catch (Exception oops)
                    {
                        error = oops.Message;
                    }
                    finally
                    {
                        if (myConnection != null)
                        {
                            if (myConnection.State == System.Data.ConnectionState.Open)
                                myConnection.Close();
                            myConnection.Dispose();
                        }
                    }
                    if (TVT.traceDuration)
                    {
                        var myduration = (Environment.TickCount & Int32.MaxValue) - myDebugTickCount;
                        TVT.AjouteDebug("ScheduleGroupsAddSubLevel: duration of SQL: " + myduration + "ms");
                    }
                    return sr;
            }
        }

        /// <summary>
        /// Performs the same insert as ScheduleGroupsAddSubLevel, taking the parent compteur from
        /// level instead of master and receiving the arguments in a different order: name, level,
        /// type, company_ID.
        /// </summary>
        public ScheduleGroups creeScheduleGroup(string name, int level, int type, int company_ID)
        {
            switch (TVT.typeDB)
            {
                case 1:
                    return creeScheduleGroupCE(name, level, type, company_ID);

                case 2:
                    return creeScheduleGroupSQL(name, level, type, company_ID);

                default:
                    ScheduleGroups sr = null;

                    OleDbConnection myConnection = null;
                    int myDebugTickCount = Environment.TickCount & Int32.MaxValue;

                    try
                    {
                        myConnection = new OleDbConnection(myConnectionString);
                        if (myConnection != null)
                        {
                            myConnection.Open();
                            // add in ScheduleGroups the new level
                            var sql =
                                "INSERT INTO ScheduleGroups([name],[level],[company_ID],[dirType],[duration]) VALUES (";
                            sql += "?,";
                            sql += "'" + level + "',";
                            sql += "'" + company_ID + "',";
                            sql += "'" + type + "',";
                            sql += "'0');";
                            TVT.AjouteDebug("ScheduleGroupsAddSubLevel:" + level + " name:" + name);
                            if (name == null) name = "";
                            var myCommand = new OleDbCommand(sql);
                            myCommand.Parameters.Add("@name", OleDbType.Char, 50).Value = name;
                            myCommand.Connection = myConnection;

                            myCommand.ExecuteNonQuery();
                            sql = "Select @@Identity";
                            myCommand.CommandText = sql;
                            sr = new ScheduleGroups();
                            sr.company_ID = company_ID;
                            sr.dirType = type;
                            sr._name = name;
                            sr.level = level;
                            sr.compteur = (int) myCommand.ExecuteScalar();
                            myCommand.Dispose();
                        }
                    }
                    catch (Exception oops)
                    {
                        error = oops.Message;
                    }
                    finally
                    {
                        if (myConnection != null)
                        {
                            if (myConnection.State == System.Data.ConnectionState.Open)
                                myConnection.Close();
                            myConnection.Dispose();
                        }
                    }
                    if (TVT.traceDuration)
                    {
                        var myduration = (Environment.TickCount & Int32.MaxValue) - myDebugTickCount;
                        TVT.AjouteDebug("creeScheduleGroup: duration of SQL: " + myduration + "ms");
                    }
                    return sr;
            }
        }

        /// <summary>
        /// Inserts a group built from sg's company_ID, level and name, always with dirType 0 and
        /// duration 0, and returns only the new compteur; sg itself is not updated. It returns 0
        /// when the insert or the identity read fails, so 0 also serves as the failure value.
        /// </summary>
        public int ScheduleGroupsCreateGroup(ScheduleGroups sg)
        {
            switch (TVT.typeDB)
            {
                case 1:
                    return ScheduleGroupsCreateGroupCE(sg);

                case 2:
                    return ScheduleGroupsCreateGroupSQL(sg);

                default:
                    var LEID = 0;

                    OleDbConnection myConnection = null;
                    int myDebugTickCount = Environment.TickCount & Int32.MaxValue;

                    try
                    {
                        // The values are read from sg inside the try, so a null sg throws here and
                        // ends, through the catch, in a result of 0.
                        var company_ID = sg.company_ID;
                        var level = sg.level;
                        var name = sg.name;

                        myConnection = new OleDbConnection(myConnectionString);
                        if (myConnection != null)
                        {
                            myConnection.Open();
                            // add in ScheduleGroups the new level
                            var sql =
                                "INSERT INTO ScheduleGroups([name],[level],[company_ID],[dirType],[duration]) VALUES (";
                            sql += "?,";
                            sql += "'" + level + "',";
                            sql += "'" + company_ID + "',";
                            // dirType is fixed at 0 here, whereas the other insert methods take it
                            // as an argument.
                            sql += "'0',";
                            sql += "'0');";
                            TVT.AjouteDebug("ScheduleGroupsAddSubLevel:" + level + " name:" + name);
                            if (name == null) name = "";
                            var myCommand = new OleDbCommand(sql);
                            myCommand.Parameters.Add("@name", OleDbType.Char, 50).Value = name;
                            myCommand.Connection = myConnection;

                            myCommand.ExecuteNonQuery();
                            sql = "Select @@Identity";
                            myCommand.CommandText = sql;
                            LEID = (int) myCommand.ExecuteScalar();
                            myCommand.Dispose();
                        }
                    }
                    catch (Exception oops)
                    {
                        error = oops.Message;
                    }
                    finally
                    {
                        if (myConnection != null)
                        {
                            if (myConnection.State == System.Data.ConnectionState.Open)
                                myConnection.Close();
                            myConnection.Dispose();
                        }
                    }
                    if (TVT.traceDuration)
                    {
                        var myduration = (Environment.TickCount & Int32.MaxValue) - myDebugTickCount;
                        TVT.AjouteDebug("ScheduleGroupsCreateGroup: duration of SQL: " + myduration + "ms");
                    }
                    return LEID;
            }
        }

        /// <summary>
        /// Reads the schedule element items of one group, ordered by the order column, through the
        /// read connection string. On the OleDb path a compteur of 0 returns null at once, while a
        /// failed read returns an empty or partly filled list, so "nothing" can arrive in two
        /// forms.
        /// </summary>
        public List<SEItem> readAllSEItemOfScheduleGroup(int compteur)
        {
            switch (TVT.typeDB)
            {
                case 1:
                    return readAllSEItemOfScheduleGroupCE(compteur);

                case 2:
                    return readAllSEItemOfScheduleGroupSQL(compteur);

                default:
                    if (compteur == 0) return null;
                    var its = new List<SEItem>();
                    OleDbConnection myConnection = null;
                    int myDebugTickCount = Environment.TickCount & Int32.MaxValue;

                    try
                    {
                        myConnection = new OleDbConnection(myConnectionStringRead);
                        if (myConnection != null)
                        {
                            myConnection.Open();
                            // The query matches SEID against the negated compteur, the same key
                            // ScheduleGroupsDelete1 deletes by; compteur 42 searches SEID -42.
                            var lid = -compteur;

                            var sql = "SELECT ScheduleElementItems.* FROM ScheduleElementItems WHERE (((ScheduleElementItems.SEID)=" +
                                      lid + ")) ORDER BY ScheduleElementItems.order;";

                            var myCommand = new OleDbCommand(sql);
                            myCommand.Connection = myConnection;
                            OleDbDataReader reader;
                            reader = myCommand.ExecuteReader();

                            while (reader.Read())
                            {
                                // readSEItem maps each row of the ScheduleElementItems.* result
                                // into one SEItem, in the order the query returns them.
                                var sg = readSEItem(reader);
                                its.Add(sg);
                            }
                            reader.Close();
                            reader.Dispose();
                        }
                    }
                    catch (Exception oops)
                    {
                        error = oops.Message;
                    }
                    finally
                    {
                        if (myConnection != null)
                        {
                            if (myConnection.State == System.Data.ConnectionState.Open)
                                myConnection.Close();
                            myConnection.Dispose();
                        }
                    }
                    if (TVT.traceDuration)
                    {
                        var myduration = (Environment.TickCount & Int32.MaxValue) - myDebugTickCount;
                        TVT.AjouteDebug("readAllSEItemOfScheduleGroup: duration of SQL: " + myduration + "ms");
                    }
                    return its;
            }
        }

        /// <summary>
        /// Reports whether any schedule element item refers to the given media item through
        /// MediaItemID. On the OleDb path, 0 returns false without querying, and a failed query
        /// also returns false, so false covers both "not used" and "could not check".
        /// </summary>
        public bool testeSiMediaItemUtilise(int compteur)
        {
            switch (TVT.typeDB)
            {
                case 1:
                    return testeSiMediaItemUtiliseCE(compteur);

                case 2:
                    return testeSiMediaItemUtiliseSQL(compteur);

                default:
                    if (compteur == 0) return false;
                    var b = false;
                    OleDbConnection myConnection = null;
                    int myDebugTickCount = Environment.TickCount & Int32.MaxValue;

                    try
                    {
                        myConnection = new OleDbConnection(myConnectionStringRead);
                        if (myConnection != null)
                        {
                            myConnection.Open();
                            var mid = compteur;
                            var sql = "SELECT ScheduleElementItems.* FROM ScheduleElementItems WHERE ((ScheduleElementItems.MediaItemID)=" +
                                      mid + ");";

                            var myCommand = new OleDbCommand(sql);
                            myCommand.Connection = myConnection;
                            OleDbDataReader reader;
                            reader = myCommand.ExecuteReader();

                            // Only the first row matters: one successful Read proves the media
                            // item is referenced, and no further rows are fetched.
                            if (reader.Read()) b = true;
                            reader.Close();
                            reader.Dispose();
                        }
                    }
                    catch (Exception oops)
                    {
                        error = oops.Message;
                    }
                    finally
                    {
                        if (myConnection != null)
                        {
                            if (myConnection.State == System.Data.ConnectionState.Open)
                                myConnection.Close();
                            myConnection.Dispose();
                        }
                    }
                    if (TVT.traceDuration)
                    {
                        var myduration = (Environment.TickCount & Int32.MaxValue) - myDebugTickCount;
                        TVT.AjouteDebug("readAllSEItemOfScheduleGroup: duration of SQL: " + myduration + "ms");
                    }
                    return b;
            }
        }

        public void saveScheduleGroup(ScheduleGroups sg)
        {
            switch (TVT.typeDB)
            {
                case 1:
                    saveScheduleGroupCE(sg);
                    return;

                case 2:
                    saveScheduleGroupSQL(sg);
                    return;

                default:
                    // On the OleDb path a null sg returns before any connection is created.
                    if (sg == null) return;
                    OleDbConnection myConnection = null;
                    int myDebugTickCount = Environment.TickCount & Int32.MaxValue;

                    try
                    {
                        myConnection = new OleDbConnection(myConnectionString);
                        if (myConnection != null)
                        {
                            myConnection.Open();
                        }
                    }
                    catch (Exception oops)
                    {
                        error = oops.Message;
                    }
                    finally
                    {
                        if (myConnection != null)
                        {
                            if (myConnection.State == System.Data.ConnectionState.Open)
                                myConnection.Close();
                            myConnection.Dispose();
                        }
                    }
                    if (TVT.traceDuration)
                    {
                        var myduration = (Environment.TickCount & Int32.MaxValue) - myDebugTickCount;
                        TVT.AjouteDebug("saveScheduleGroup: duration of SQL: " + myduration + "ms");
                    }
                    return;
            }
        }

        /// <summary>
        /// Returns the rows of Companies as CompaniesLevels objects ordered by Name; the OleDb path
        /// reads them through the read connection string.
        /// </summary>
        public List<CompaniesLevels> getCompaniesLevelsList(int company_ID)
        {
            switch (TVT.typeDB)
            {
                case 1:
                    return getCompaniesLevelsListCE(company_ID);

                case 2:
                    return getCompaniesLevelsListSQL(company_ID);

                default:
                    var cls = new List<CompaniesLevels>();
                    OleDbConnection myConnection = null;
                    int myDebugTickCount = Environment.TickCount & Int32.MaxValue;

                    try
                    {
                        myConnection = new OleDbConnection(myConnectionStringRead);
                        if (myConnection != null)
                        {
                            myConnection.Open();
                            var sql = "SELECT * FROM Companies ORDER BY Companies.Name;";
                            var myCommand = new OleDbCommand(sql);
                            myCommand.Connection = myConnection;
                            OleDbDataReader reader;
                            reader = myCommand.ExecuteReader();

                            while (reader.Read())
                            {
                                // Ordinals 0 to 4 fill compteur, name, password, level and
                                // passwordforRegister, in that order, so the column order of the
                                // Companies table must match. A NULL column leaves its member
                                // unset.
                                var sg = new CompaniesLevels();
                                if (!reader.IsDBNull(0)) sg.compteur = reader.GetInt32(0);
                                if (!reader.IsDBNull(1)) sg.name = reader.GetString(1);
                                if (!reader.IsDBNull(2)) sg.password = reader.GetString(2);
                                if (!reader.IsDBNull(3)) sg.level = reader.GetInt32(3);
                                if (!reader.IsDBNull(4)) sg.passwordforRegister = reader.GetString(4);

                                cls.Add(sg);
                            }
                            reader.Close();
                            reader.Dispose();
                        }
                    }
                    catch (Exception oops)
                    {
                        error = oops.Message;
                        TVT.AjouteDebug(error);
                    }
                    finally
                    {
                        if (myConnection != null)
                        {
                            if (myConnection.State == System.Data.ConnectionState.Open)
                                myConnection.Close();
                            myConnection.Dispose();
                        }
                    }
                    if (TVT.traceDuration)
                    {
                        var myduration = (Environment.TickCount & Int32.MaxValue) - myDebugTickCount;
                        TVT.AjouteDebug("getCompaniesLevelsList: duration of SQL: " + myduration + "ms");
                    }
                    return cls;
            }
        }

        /// <summary>
        /// On the OleDb path, sets the key column of the Companies row whose companyID is id to
        /// name, and key1 to '0'. Unlike the other methods, it logs no duration.
        /// </summary>
        public void matru(int id, string name)
        {
            switch (TVT.typeDB)
            {
                case 1:
                    matruCE(id, name);
                    return;

                case 2:
                    matruSQL(id, name);
                    return;

                default:
                    OleDbConnection myConnection = null;

                    try
                    {
                        myConnection = new OleDbConnection(myConnectionString);
                        if (myConnection != null)
                        {
                            myConnection.Open();
                            // update in Companies the record
                            var sql = "UPDATE Companies SET Companies.[key]=?,Companies.[key1]='0'";
                            sql += " WHERE ((Companies.companyID)=" + id.ToString() + ");";
                            var myCommand = new OleDbCommand(sql);
                            // A null or empty name is stored as an empty string with size 50.
                            // Otherwise the size is (Length + 1) * 2, so a 24-character name gives
                            // 50.
                            if (name == null || name == "")
                                myCommand.Parameters.Add("@key", OleDbType.Char, 50).Value = "";
                            else
                            {
                                var len = name.Length;
                                len = len + 1;
                                myCommand.Parameters.Add("@key", OleDbType.Char, len * 2).Value = name;
                            }
                            myCommand.Connection = myConnection;

                            myCommand.ExecuteNonQuery();
                            myCommand.Dispose();
                        }
                    }
                    catch (Exception oops)
                    {
                        error = oops.Message;
                    }
                    finally
                    {
                        if (myConnection != null)
                        {
                            if (myConnection.State == System.Data.ConnectionState.Open)
                                myConnection.Close();
                            myConnection.Dispose();
                        }
                    }
                    return;
            }
        }

        /// <summary>
        /// Writes cl.name and cl.password to the Companies row whose companyID equals cl.compteur.
        /// Both values are bound by position, so Name must be added before password to match the
        /// SET list.
        /// </summary>
        public void CompaniesRename(CompaniesLevels cl)
        {
            switch (TVT.typeDB)
            {
                case 1:
                    CompaniesRenameCE(cl);
                    return;

                case 2:
                    CompaniesRenameSQL(cl);
                    return;

                default:
                    OleDbConnection myConnection = null;
                    int myDebugTickCount = Environment.TickCount & Int32.MaxValue;

                    try
                    {
                        myConnection = new OleDbConnection(myConnectionString);
                        if (myConnection != null)
                        {
                            myConnection.Open();
                            // update in Companies the record
                            var sql = "UPDATE Companies SET Companies.[Name]=?,Companies.[password]=?";
                            sql += " WHERE ((Companies.companyID)=" + cl.compteur + ");";
                            TVT.AjouteDebug("CompaniesLevelsRename:" + sql);
                            var myCommand = new OleDbCommand(sql);
                            myCommand.Parameters.Add("@Name", OleDbType.Char, 50).Value = cl.name;
                            myCommand.Parameters.Add("@password", OleDbType.Char, 50).Value = cl.password;
                            myCommand.Connection = myConnection;

                            myCommand.ExecuteNonQuery();
                            myCommand.Dispose();
                        }
                    }
                    catch (Exception oops)
                    {
                        error = oops.Message;
                    }
                    finally
                    {
                        if (myConnection != null)
                        {
                            if (myConnection.State == System.Data.ConnectionState.Open)
                                myConnection.Close();
                            myConnection.Dispose();
                        }
                    }
                    if (TVT.traceDuration)
                    {
                        var myduration = (Environment.TickCount & Int32.MaxValue) - myDebugTickCount;
                        TVT.AjouteDebug("CompaniesRename: duration of SQL: " + myduration + "ms");
                    }
                    return;
            }
        }

        /// <summary>
        /// Renames a Companies row by companyID and changes only Name; CompaniesRename is the
        /// variant that also writes the password.
        /// </summary>
        public void CompaniesLevelsRename(int id, string name)
        {
            switch (TVT.typeDB)
            {
                case 1:
                    CompaniesLevelsRenameCE(id, name);
                    return;

                case 2:
                    CompaniesLevelsRenameSQL(id, name);
                    return;

                default:
                    OleDbConnection myConnection = null;
                    int myDebugTickCount = Environment.TickCount & Int32.MaxValue;

                    try
                    {
                        myConnection = new OleDbConnection(myConnectionString);
                        if (myConnection != null)
                        {
                            myConnection.Open();
                            // update in Companies the record
                            var sql = "UPDATE Companies SET Companies.[Name]=?";
                            sql += " WHERE ((Companies.companyID)=" + id.ToString() + ");";
                            TVT.AjouteDebug("CompaniesLevelsRename:" + sql);
                            var myCommand = new OleDbCommand(sql);
                            // The name is bound as given, without the null-to-empty replacement
                            // used by the insert methods.
                            myCommand.Parameters.Add("@Name", OleDbType.Char, 50).Value = name;
                            myCommand.Connection = myConnection;

                            myCommand.ExecuteNonQuery();
                            myCommand.Dispose();
                        }
                    }
                    catch (Exception oops)
                    {
                        error = oops.Message;
                    }
                    finally
                    {
                        if (myConnection != null)
                        {
                            if (myConnection.State == System.Data.ConnectionState.Open)
                                myConnection.Close();
                            myConnection.Dispose();
                        }
                    }
                    if (TVT.traceDuration)
                    {
                        var myduration = (Environment.TickCount & Int32.MaxValue) - myDebugTickCount;
                        TVT.AjouteDebug("CompaniesLevelsRename: duration of SQL: " + myduration + "ms");
                    }
                    return;
            }
        }
    }
}
