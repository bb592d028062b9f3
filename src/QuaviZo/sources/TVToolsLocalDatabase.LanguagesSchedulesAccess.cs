/*
 * Reads and writes languages, user groups and a three-level schedule tree of schedules, their
 * elements and the elements' items. The self-contained readers and the language writer switch on
 * TVT.typeDB: 1 and 2 go to the CE and SQL variants, and any other value runs the OleDb code here,
 * which opens and disposes its own connection. The schedule helpers instead take an
 * OleDbConnection by ref, never open or close it, and let exceptions reach the caller, so the
 * caller owns the connection's lifetime and any error handling. Rows map to objects by column
 * position, new rows get their key from Select @@Identity on the same connection, and a key of 0
 * marks an object not yet stored.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data.SqlServerCe;

namespace QuaviZo.sources
{
    public partial class TVToolsLocalDatabase
    {
        /// <summary>
        /// Returns every language sorted by the order column. On the OleDb path it also seeds a
        /// default language when the table is empty, so callers get at least one entry unless the
        /// query or the insert fails.
        /// </summary>
        public List<TVTLangue> getTVTLangue()
        {
            switch (TVT.typeDB)
            {
                case 1:
                    return getTVTLangueCE();
                case 2:
                    return getTVTLangueSQL();
                default:
                    break;
            }

            List<TVTLangue> ldi = new List<TVTLangue>();
            OleDbConnection myConnection = null;
            // Masking with Int32.MaxValue clears the sign bit, so the start tick is never
            // negative; the end tick is masked the same way and the difference is the elapsed
            // milliseconds, for example a start of 1000 and an end of 1250 give 250ms.
            int startT = Environment.TickCount & Int32.MaxValue;
            try
            {
                myConnection = new OleDbConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    String SQLCommand = "SELECT * FROM Languages ORDER BY Languages.order;";
                    OleDbCommand myCommand = new OleDbCommand(SQLCommand);
                    myCommand.Connection = myConnection;
                    // Fields are read by column position, not by name, so the Languages columns
                    // must be counter, name, extension, default, filename and order in that order;
                    // a NULL column is skipped and leaves the field as the new TVTLangue has it.
                    OleDbDataReader myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        TVTLangue t = new TVTLangue();
                        if (!myReader.IsDBNull(0)) t.compteur = myReader.GetInt32(0);
                        if (!myReader.IsDBNull(1)) t.name = myReader.GetString(1);
                        if (!myReader.IsDBNull(2)) t.extension = myReader.GetString(2);
                        if (!myReader.IsDBNull(3)) t.Default = myReader.GetInt32(3);
                        if (!myReader.IsDBNull(4)) t.filename = myReader.GetString(4);
                        if (!myReader.IsDBNull(5)) t.order = myReader.GetInt32(5);

                        ldi.Add(t);

                    }
                    // The reader is closed before any further command runs on this connection.
                    myReader.Close();
                    myReader.Dispose();
                    // cas d'une base de données vierge
                    if (ldi.Count == 0)
                    {
                        //on crée le francais par défaut
                        SQLCommand = "INSERT INTO Languages([name],[extension],[filename]) VALUES (";
                        SQLCommand += "?,";
                        SQLCommand += "?,";
                        SQLCommand += "?);";
                        // OleDb binds ? placeholders by position, so the parameter names are
                        // ignored and the three Add calls must stay in the same order as the
                        // placeholders: name, extension, filename.
                        myCommand = new OleDbCommand(SQLCommand);
                        myCommand.Parameters.Add("@name", System.Data.OleDb.OleDbType.Char, 50).Value = "Français";
                        myCommand.Parameters.Add("@extension", System.Data.OleDb.OleDbType.Char, 50).Value = "FR";
                        myCommand.Parameters.Add("@filename", System.Data.OleDb.OleDbType.Char, 255).Value = "France.png";
                        myCommand.Connection = myConnection;
                        myCommand.ExecuteNonQuery();
                        // Select @@Identity runs on the same open connection right after the
                        // insert, reusing the command object, so it returns the key just generated
                        // for the seeded row; the returned entry carries that key, so a later
                        // update treats it as an existing row.
                        SQLCommand = "Select @@Identity";
                        myCommand.CommandText = SQLCommand;
                        TVTLangue t = new TVTLangue();
                        t.compteur = Convert.ToInt32(myCommand.ExecuteScalar());
                        t.name = "Français";
                        t.extension = "FR";
                        t.filename = "France.png";
                        ldi.Add(t);
                        myCommand.Dispose();
                    }
                }
                
            }
            catch (Exception myerror)
            {
                // A failure while opening, reading or seeding is stored in error and logged; the
                // method still returns the list, holding only the rows read before the failure,
                // possibly none.
                error = myerror.Message;
                TVT.AjouteDebug(error);
            }
            finally
            {
                // This runs whether or not an exception was raised; Dispose is called even when
                // Open failed and the state never became Open.
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open)
                    {
                        // ferme la connexion
                        myConnection.Close();
                    }
                    // On aime autant disposer systématiquement la connexion pour clear le pool
                    myConnection.Dispose();
                }
            }
            // The elapsed time is computed and logged only when TVT.traceDuration is set.
            if (TVT.traceDuration)
            {
                // time in ms
                int duration = (Environment.TickCount & Int32.MaxValue) - startT;
                TVT.AjouteDebug("getTVTMessageList: duration of SQL: " + duration.ToString() + "ms");
            }
            return ldi;
        }

        // met a jour la table des langages, le traitement ne fontionne que par passe toute la collection est mise a jour
        // en interne la fonction update seulement si l'ID est pas a zero et si n'existe pas la fonction creee un message avec compteur=0
        public bool TVTLangueUpdateAll(HeadTVTLangue dashboard)
        {
            switch (TVT.typeDB)
            {
                case 1:
                    return TVTLangueUpdateAllCE(dashboard);
                case 2:
                    return TVTLangueUpdateAllSQL(dashboard);
                default:
                    break;
            }

            bool messageChg = false;
            OleDbConnection myConnection = null;
            int startT = Environment.TickCount & Int32.MaxValue;
            try
            {
                // Unlike the readers, this uses myConnectionString rather than the read connection
                // string.
                myConnection = new OleDbConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    //  les messages à ajouter ou modifier
                    if (dashboard.ldi != null && dashboard.ldi.Count > 0)
                    {
                        for (int i = 0; i < dashboard.ldi.Count; i++)
                        {
                            TVTLangue t = dashboard.ldi[i];
                            // A compteur of 0 marks a language that has no row yet.
                            if (t.compteur == 0)
                            {
                                // ajout
                                String SQLCommand = "INSERT INTO Languages([Default],[order],[name],[extension],[filename]) VALUES (";
                                // Default and order are written into the SQL text as quoted
                                // numbers, while name, extension and filename go through the three
                                // ? placeholders bound by position below.
                                SQLCommand += "'" + (t.Default.ToString()) + "',";
                                SQLCommand += "'" + (t.order.ToString()) + "',";
                                SQLCommand += "?,";
                                SQLCommand += "?,";
                                SQLCommand += "?);";
                                OleDbCommand myCommand = new OleDbCommand(SQLCommand);
                                myCommand.Parameters.Add("@name", System.Data.OleDb.OleDbType.Char, 255).Value = t.name;
                                myCommand.Parameters.Add("@extension", System.Data.OleDb.OleDbType.Char, 255).Value = t.extension;
                                myCommand.Parameters.Add("@filename", System.Data.OleDb.OleDbType.Char, 255).Value = t.filename;
                                myCommand.Connection = myConnection;
                                myCommand.ExecuteNonQuery();
                                SQLCommand = "Select @@Identity";
                                myCommand.CommandText = SQLCommand;
                                // The new key from @@Identity is written to t.compteur, so calling
                                // again with the same collection updates instead of inserting a
                                // second time; the (int) cast requires the scalar to come back as
                                // a boxed Int32.
                                t.compteur = (int)myCommand.ExecuteScalar();
                                myCommand.Dispose();
                                messageChg = true;
                            }
                            else
                            {
                                // UPDATE
                                String SQLCommand = "UPDATE Languages SET Languages.[name]=?";

                                // The ? for name comes first, then the literal Default and order,
                                // then the ? for extension and filename, which matches the order
                                // of the Add calls below; the WHERE key is written into the text.
                                SQLCommand += ",Languages.[Default]='" + t.Default.ToString() + "'";
                                SQLCommand += ",Languages.[order]='" + t.order.ToString() + "'";
                                SQLCommand += ",Languages.[extension]=?";
                                SQLCommand += ",Languages.[filename]=?";
                                
                                SQLCommand += " WHERE ((Languages.Compteur)=" + t.compteur.ToString() + ");";
                                OleDbCommand myCommand = new OleDbCommand(SQLCommand);
                                myCommand.Parameters.Add("@name", System.Data.OleDb.OleDbType.Char, 255).Value = t.name;
                                myCommand.Parameters.Add("@extension", System.Data.OleDb.OleDbType.Char, 255).Value = t.extension;
                                myCommand.Parameters.Add("@filename", System.Data.OleDb.OleDbType.Char, 255).Value = t.filename;
                                myCommand.Connection = myConnection;
                                myCommand.ExecuteNonQuery();
                                myCommand.Dispose();
                            }
                        }
                    }
                    // les messages a detruire
                    if (dashboard.ldiD != null && dashboard.ldiD.Count > 0)
                    {
                        // Deletions run only after every insert and update in ldi, with one DELETE
                        // statement per entry keyed by compteur.
                        for (int i = 0; i < dashboard.ldiD.Count; i++)
                        {
                            TVTLangue t = dashboard.ldiD[i];
                            String SQLCommand = "DELETE * FROM Languages WHERE (((Languages.compteur)=" + t.compteur.ToString() + "));";
                            OleDbCommand myCommand = new OleDbCommand(SQLCommand);
                            myCommand.Connection = myConnection;
                            myCommand.ExecuteNonQuery();
                            myCommand.Dispose();
                        }
                    }
                }
            }
            catch (Exception myerror)
            {
                // The error is stored but, unlike in the readers, not passed to AjouteDebug.
                error = myerror.Message;
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open)
                    {
                        // ferme la connexion
                        myConnection.Close();
                    }
                    // On aime autant disposer systématiquement la connexion pour clear le pool
                    myConnection.Dispose();
                }
            }
            if (TVT.traceDuration)
            {
                // time in ms
                int duration = (Environment.TickCount & Int32.MaxValue) - startT;
                TVT.AjouteDebug("TVTMessageUpdate: duration of SQL: " + duration.ToString() + "ms");
            }
            return messageChg;

        }


        /// <summary>
        /// Returns every user group sorted by name, dispatching on TVT.typeDB like the language
        /// reader; the OleDb path builds one TVTUserGroup per row of usersgroups.
        /// </summary>
        public List<TVTUserGroup> getTVTUserGroupList()
        {
            switch (TVT.typeDB)
            {
                case 1:
                    return getTVTUserGroupListCE();
                case 2:
                    return getTVTUserGroupListSQL();
                default:
                    break;
            }

            List<TVTUserGroup> ldc = new List<TVTUserGroup>();
            OleDbConnection myConnection = null;
            int startT = Environment.TickCount & Int32.MaxValue;
            try
            {
                myConnection = new OleDbConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    String SQLCommand = "SELECT * FROM usersgroups ORDER BY usersgroups.name;";
                    OleDbCommand myCommand = new OleDbCommand(SQLCommand);
                    myCommand.Connection = myConnection;
                    OleDbDataReader myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        TVTUserGroup t = new TVTUserGroup();
                        if (!myReader.IsDBNull(0)) t.Compteur = myReader.GetInt32(0);
                        if (!myReader.IsDBNull(1)) t.Name = myReader.GetString(1);
                        if (!myReader.IsDBNull(2)) t.description = myReader.GetString(2);
                        if (!myReader.IsDBNull(3)) t.log = myReader.GetInt32(3);
                        // Columns 4 to 42 fill Rights[1] to Rights[39]: for i = 1 the column read
                        // is 3 + 1 = 4, and for i = 39 it is 42. Rights[0] is never set here,
                        // Rights must hold index 39, and GetBoolean has no NULL check, so a NULL
                        // right throws, the catch stores the error and the list keeps only the
                        // groups read before that row.
                        int i = 0;
                        for (i = 1; i < 40; i++) t.Rights[i] = myReader.GetBoolean(3 + i);

                        ldc.Add(t);
                    }
                    myReader.Close();
                    myReader.Dispose();
                }
            }
            catch (Exception myerror)
            {
                error = myerror.Message;
                TVT.AjouteDebug(error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
            if (TVT.traceDuration)
            {
                int duration = (Environment.TickCount & Int32.MaxValue) - startT;
                TVT.AjouteDebug("getTVTUserGroupList: duration of SQL: " + duration.ToString() + "ms");
            }
            return ldc;
        }



        /// <summary>
        /// Builds a Schedule from the current row of a reader the caller has already advanced with
        /// Read. It has no NULL tests, so a NULL in any of the seven columns throws to the caller.
        /// </summary>
        public Schedule readSchedule(OleDbDataReader myReader)
        {
            Schedule s = new Schedule();

            s.CompteurS = myReader.GetInt32(0);
            s.SName = myReader.GetString(1);
            s.SDay = myReader.GetDateTime(2);
            s.SDefaultSchedule = myReader.GetInt32(3);
            s.SType = myReader.GetInt32(4);
            s.SDValid = myReader.GetDateTime(5);
            s.SLevel = myReader.GetInt32(6);
            // les valeurs de champs supplémentaires non stocké en base de donnée
            s.STypeTrouve = 0;
            s.TrouveCompteurS = 0;
            return s;
        }

        /// <summary>
        /// Inserts s into Schedules on the caller's open connection and stores the generated key in
        /// s.CompteurS. Exceptions are not caught, and the ref parameters let the caller see the
        /// new key and any SName change.
        /// </summary>
        public void creeSchedule(ref OleDbConnection myConnection, ref Schedule s)
        {
            String SQLCommand;

            // Dates are written as #yyyy-MM-dd HH:mm# literals, so seconds and fractions are
            // dropped: a time of 14:05:59 is stored as 14:05.
            string vSDay = s.SDay.ToString("yyyy-MM-dd HH:mm");
            String vSValidDay = s.SDValid.ToString("yyyy-MM-dd HH:mm");


            SQLCommand = "INSERT INTO Schedules([SName],[SDay],[SDefaultSchedule],[SType],[SDValid],[SLevel]) VALUES (";
            SQLCommand += "?,";
            SQLCommand += "#" + vSDay + "#,";
            SQLCommand += "'" + (s.SDefaultSchedule.ToString()) + "',";
            SQLCommand += "'" + (s.SType.ToString()) + "',";
            SQLCommand += "#" + vSValidDay + "#,";
            SQLCommand += "'" + s.SLevel.ToString() + "');";
            // The logged text shows ? for SName, because the name is bound as a parameter.
            TVT.AjouteDebug("creeSchedule:" + SQLCommand);
            // A null SName becomes an empty string before binding, and because s is passed by ref
            // the caller's object keeps that empty name.
            if (s.SName == null) s.SName = "";
            OleDbCommand myCommand = new OleDbCommand(SQLCommand);
            myCommand.Parameters.Add("@SName", System.Data.OleDb.OleDbType.Char, 50).Value = s.SName;
            myCommand.Connection = myConnection;

            myCommand.ExecuteNonQuery();
            SQLCommand = "Select @@Identity";
            myCommand.CommandText = SQLCommand;
            // @@Identity on the same connection right after the insert returns the key of this new
            // row.
            s.CompteurS = (int)myCommand.ExecuteScalar();
            myCommand.Dispose();
        }
        /// <summary>
        /// Rewrites every stored column of the schedule whose CompteurS matches s, with the same
        /// date formatting as creeSchedule; when no row has that key nothing changes, and
        /// exceptions go to the caller.
        /// </summary>
        public void updateSchedule(ref OleDbConnection myConnection, ref Schedule s)
        {
            String SQLCommand;

            string vSDay = s.SDay.ToString("yyyy-MM-dd HH:mm");
            String vSValidDay = s.SDValid.ToString("yyyy-MM-dd HH:mm");

            SQLCommand = "UPDATE Schedules SET Schedules.[SName]=?,";
            SQLCommand += " Schedules.[SDay]=#" + vSDay + "#,";
            SQLCommand += " Schedules.[SDefaultSchedule]='" + (s.SDefaultSchedule.ToString()) + "',";
            SQLCommand += " Schedules.[SType]='" + (s.SType.ToString()) + "',";
            SQLCommand += " Schedules.[SDValid]=#" + vSValidDay + "#,";
            SQLCommand += " Schedules.[SLevel]='" + (s.SLevel.ToString()) + "'";
            SQLCommand += " WHERE ((Schedules.CompteurS)=" + s.CompteurS.ToString() + ");";
            TVT.AjouteDebug("updateSchedule:" + SQLCommand);
            if (s.SName == null) s.SName = "";
            OleDbCommand myCommand = new OleDbCommand(SQLCommand);
            myCommand.Parameters.Add("@SName", System.Data.OleDb.OleDbType.Char, 50).Value = s.SName;
            myCommand.Connection = myConnection;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();
        }

        /// <summary>
        /// Routes s by its key: 0 means it was never stored, so it is inserted and receives a new
        /// CompteurS; any other value is updated in place without checking that the row still
        /// exists, unlike the element and item variants.
        /// </summary>
        public void updateScheduleOuCree(ref OleDbConnection myConnection, ref Schedule s)
        {
            if (s.CompteurS == 0)
            {
                // creation
                creeSchedule(ref myConnection, ref s);
            }
            else
            {
                //Modification
                updateSchedule(ref myConnection, ref s);
            }
        }

        /// <summary>
        /// Deletes a schedule and everything under it on the caller's open connection: items of its
        /// elements first, then its elements, then the schedule row, so when every step succeeds no
        /// item or element is left under a removed parent. A key of 0 returns at once.
        /// </summary>
        public void detruitSchedule(ref OleDbConnection myConnection, int compteurS)
        {
            String SQLCommand;
            OleDbCommand myCommand;

            if (compteurS == 0) return;
            TVT.AjouteDebug("doit detruire Schedule Compteur:" + compteurS.ToString());

            // on cherche les elements enfant
            SQLCommand = "SELECT ScheduleElements.* FROM ScheduleElements WHERE (((ScheduleElements.ScheduleID)=" + compteurS.ToString() + "));";
            myCommand = new OleDbCommand(SQLCommand);
            myCommand.Connection = myConnection;
            OleDbDataReader myReader = myCommand.ExecuteReader();
            // The child element keys are gathered first, and the reader is closed before any
            // DELETE runs on the same connection.
            List<int> compteurSEl = new List<int>();  // les compteurSEl enfant
            while (myReader.Read())
            {
                SElement se = readSElement(myReader);
                compteurSEl.Add(se.CompteurSE);
            }
            myReader.Close();
            myReader.Dispose();

            // on detruit les items enfants
            if (compteurSEl.Count > 0)
            {
                // One DELETE per element: a schedule with three elements issues three item
                // deletions here before the single element deletion below.
                for (int i = 0; i < compteurSEl.Count; i++)
                {
                    SQLCommand = "DELETE * FROM ScheduleElementItems WHERE ((SEID)=" + compteurSEl[i].ToString() + ");";
                    myCommand = new OleDbCommand(SQLCommand);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }

            // on detruit les elements enfants
            SQLCommand = "DELETE * FROM ScheduleElements WHERE (((ScheduleElements.ScheduleID)=" + compteurS.ToString() + "));";
            myCommand = new OleDbCommand(SQLCommand);
            myCommand.Connection = myConnection;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();

            //on detruit le schedule
            SQLCommand = "DELETE * FROM Schedules WHERE ((CompteurS)=" + compteurS.ToString() + ");";
            myCommand = new OleDbCommand(SQLCommand);
            myCommand.Connection = myConnection;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();

        }


        /// <summary>
        /// Maps the current reader row to an SElement by position: key, name, start, end, schedule
        /// key, parameters; NULL columns are skipped and keep the values of the new object.
        /// </summary>
        public SElement readSElement(OleDbDataReader myReader)
        {
            SElement se = new SElement();

            if (!myReader.IsDBNull(0)) se.CompteurSE = myReader.GetInt32(0);
            if (!myReader.IsDBNull(1)) se.SEName = myReader.GetString(1);
            if (!myReader.IsDBNull(2)) se._StartTime = myReader.GetDateTime(2);
            if (!myReader.IsDBNull(3)) se._EndTime = myReader.GetDateTime(3);
            if (!myReader.IsDBNull(4)) se.ScheduleID = myReader.GetInt32(4);
            if (!myReader.IsDBNull(5)) se.paramSE = myReader.GetString(5);


            return se;
        }

        /// <summary>
        /// Loads the elements of s, sorted by StartTime, into s.sel and then fills each element's
        /// items. The list is appended to, not cleared, so two calls on the same Schedule hold
        /// every element twice.
        /// </summary>
        public void readAllSElementOfSchedule(ref OleDbConnection myConnection, Schedule s)
        {
            String SQLCommand = "SELECT ScheduleElements.* FROM ScheduleElements WHERE (((ScheduleElements.ScheduleID)=" + s.CompteurS.ToString() + ")) ORDER BY ScheduleElements.StartTime;";

            OleDbCommand myCommand = new OleDbCommand(SQLCommand);
            myCommand.Connection = myConnection;
            OleDbDataReader myReader = myCommand.ExecuteReader();
            while (myReader.Read())
            {
                SElement se = readSElement(myReader);
                s.sel.Add(se);

            }
            // The element reader is closed before the loop, because each readAllSEItemOfSElement
            // call runs its own command on this connection.
            myReader.Close();
            myReader.Dispose();

            if (s.sel.Count > 0)
            {
                for (int i = 0; i < s.sel.Count; i++)
                {
                    readAllSEItemOfSElement(ref myConnection, s.sel[i]);
                }

            }
        }


        /// <summary>
        /// Inserts se into ScheduleElements and writes the new key into se.CompteurSE.
        /// se.ScheduleID must already hold the parent schedule's key; updateSElementOuCree sets it
        /// when it creates a new element.
        /// </summary>
        public void creeSElement(ref OleDbConnection myConnection, ref SElement se)
        {
            String SQLCommand;

            string vSDay = se._StartTime.ToString("yyyy-MM-dd HH:mm");
            String vSValidDay = se._EndTime.ToString("yyyy-MM-dd HH:mm");


            SQLCommand = "INSERT INTO ScheduleElements([SEName],[StartTime],[EndTime],[ScheduleID],[paramSE]) VALUES (";
            SQLCommand += "?,";
            SQLCommand += "#" + vSDay + "#,";
            SQLCommand += "#" + vSValidDay + "#,";
            SQLCommand += "'" + (se.ScheduleID.ToString()) + "',";
            SQLCommand += "?);";

            TVT.AjouteDebug("creeSElement:" + SQLCommand);
            if (se.SEName == null) se.SEName = "";
            if (se.paramSE == null) se.paramSE = "";
            OleDbCommand myCommand = new OleDbCommand(SQLCommand);
            myCommand.Parameters.Add("@SEName", System.Data.OleDb.OleDbType.Char, 50).Value = se.SEName;
            // An empty paramSE is bound with size 255; otherwise the size is (length + 1) * 2, so
            // "abc" gives ll = 4 and a size of 8.
            if (se.paramSE == null || se.paramSE == "") myCommand.Parameters.Add("@paramSE", System.Data.OleDb.OleDbType.Char, 255).Value = "";
            else
            {
                int ll = se.paramSE.Length;
                ll++;
                myCommand.Parameters.Add("@paramSE", System.Data.OleDb.OleDbType.Char, ll * 2).Value = se.paramSE;
            }




            myCommand.Connection = myConnection;
            myCommand.ExecuteNonQuery();
            SQLCommand = "Select @@Identity";
            myCommand.CommandText = SQLCommand;
            se.CompteurSE = (int)myCommand.ExecuteScalar();
            myCommand.Dispose();
        }
        /// <summary>
        /// Updates name, start, end and paramSE of the element with se.CompteurSE. ScheduleID is
        /// not written, so this cannot move an element to another schedule.
        /// </summary>
        public void updateSElement(ref OleDbConnection myConnection, ref SElement se)
        {
            String SQLCommand;

            string vSDay = se._StartTime.ToString("yyyy-MM-dd HH:mm");
            String vSValidDay = se._EndTime.ToString("yyyy-MM-dd HH:mm");

            SQLCommand = "UPDATE ScheduleElements SET [SEName]=?,";
            SQLCommand += " [StartTime]=#" + vSDay + "#,";
            SQLCommand += " [EndTime]=#" + vSValidDay + "#,";
            SQLCommand += " [paramSE]=?";
            SQLCommand += " WHERE (([CompteurSE])=" + se.CompteurSE.ToString() + ");";
            TVT.AjouteDebug("updateSElement:" + SQLCommand);
            if (se.SEName == null) se.SEName = "";
            OleDbCommand myCommand = new OleDbCommand(SQLCommand);
            myCommand.Parameters.Add("@SEName", System.Data.OleDb.OleDbType.Char, 50).Value = se.SEName;
            // Same parameter sizing as creeSElement; a null paramSE is bound as an empty string,
            // but here the field itself stays null, unlike SEName.
            if (se.paramSE == null || se.paramSE == "") myCommand.Parameters.Add("@paramSE", System.Data.OleDb.OleDbType.Char, 255).Value = "";
            else
            {
                int ll = se.paramSE.Length;
                ll++;
                myCommand.Parameters.Add("@paramSE", System.Data.OleDb.OleDbType.Char, ll * 2).Value = se.paramSE;
            }

            myCommand.Connection = myConnection;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();
        }
        /// <summary>
        /// Saves se under the schedule scheduleID. A key of 0 sets ScheduleID and inserts. A
        /// non-zero key is looked up: the row is updated if found, otherwise it is inserted with
        /// whatever ScheduleID se already carries and se receives a new key.
        /// </summary>
        public void updateSElementOuCree(ref OleDbConnection myConnection, ref SElement se, int scheduleID)
        {
            if (se.CompteurSE == 0)
            {
                se.ScheduleID = scheduleID;
                // creation
                creeSElement(ref myConnection, ref se);
                return;
            }

            String SQLCommand = "SELECT ScheduleElements.* FROM ScheduleElements WHERE (((ScheduleElements.CompteurSE)=" + se.CompteurSE.ToString() + "));";
            OleDbCommand myCommand = new OleDbCommand(SQLCommand);
            myCommand.Connection = myConnection;
            OleDbDataReader myReader = myCommand.ExecuteReader();
            if (myReader.Read())
            {
                // The lookup reader is closed before the update runs on the same connection.
                myReader.Close();
                myReader.Dispose();
                //Modification
                updateSElement(ref myConnection, ref se);
                return;
            }
            myReader.Close();
            myReader.Dispose();
            //Creation
            creeSElement(ref myConnection, ref se);
        }

        /// <summary>
        /// Deletes the element row first, then its items by SEID; unlike detruitSchedule there is
        /// no guard for a key of 0.
        /// </summary>
        public void detruitSElement(ref OleDbConnection myConnection, int compteurSE)
        {
            String SQLCommand;

            TVT.AjouteDebug("doit detruire SElement Compteur:" + compteurSE.ToString());
            SQLCommand = "DELETE * FROM ScheduleElements WHERE ((CompteurSE)=" + compteurSE.ToString() + ");";

            OleDbCommand myCommand = new OleDbCommand(SQLCommand);
            myCommand.Connection = myConnection;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();

            // on detruit les items enfants
            SQLCommand = "DELETE * FROM ScheduleElementItems WHERE ((SEID)=" + compteurSE.ToString() + ");";
            myCommand = new OleDbCommand(SQLCommand);
            myCommand.Connection = myConnection;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();


        }


        /// <summary>
        /// Maps the current row to an SEItem by position: key, element key, media item, type,
        /// order, condition, duration, parameters; NULL columns keep the values of the new object.
        /// </summary>
        public SEItem readSEItem(OleDbDataReader myReader)
        {
            SEItem sei = new SEItem();


            if (!myReader.IsDBNull(0)) sei.CompteurSEI = myReader.GetInt32(0);
            if (!myReader.IsDBNull(1)) sei.SEID = myReader.GetInt32(1);
            if (!myReader.IsDBNull(2)) sei.MediaItemID = myReader.GetInt32(2);
            if (!myReader.IsDBNull(3)) sei.typeSEI = myReader.GetInt32(3);
            if (!myReader.IsDBNull(4)) sei.order = myReader.GetInt32(4);
            if (!myReader.IsDBNull(5)) sei._condSEI = myReader.GetString(5);
            if (!myReader.IsDBNull(6)) sei._duration = myReader.GetInt32(6);
            if (!myReader.IsDBNull(7)) sei._paramSEI = myReader.GetString(7);

            return sei;
        }

        /// <summary>
        /// Appends the items of se, sorted by the order column, to se._seil using the caller's open
        /// connection; the list is not cleared first.
        /// </summary>
        public void readAllSEItemOfSElement(ref OleDbConnection myConnection, SElement se)
        {
            int vSEID = se.CompteurSE;
            String SQLCommand = "SELECT ScheduleElementItems.* FROM ScheduleElementItems WHERE (((ScheduleElementItems.SEID)=" + vSEID.ToString() + ")) ORDER BY ScheduleElementItems.order;";

            OleDbCommand myCommand = new OleDbCommand(SQLCommand);
            myCommand.Connection = myConnection;
            OleDbDataReader myReader = myCommand.ExecuteReader();
            while (myReader.Read())
            {
                SEItem sei = readSEItem(myReader);
                se._seil.Add(sei);
            }
            myReader.Close();
            myReader.Dispose();
        }
        /// <summary>
        /// Item loader that opens its own connection: typeDB 1 and 2 go to the CE and SQL variants,
        /// and other values use OleDb. On this path a key of 0 returns null rather than an empty
        /// list, and a failure returns the items read so far with error set.
        /// </summary>
        public List<SEItem> readAllSEItemOfSElement(int compteur)
        {
            switch (TVT.typeDB)
            {
                case 1:
                    return readAllSEItemOfSElementCE(compteur);
                case 2:
                    return readAllSEItemOfSElementSQL(compteur);
                default:
                    break;
            }

            // This zero check only covers the OleDb path; the CE variant repeats it itself.
            if (compteur==0) return null;
            List<SEItem> LES = new List<SEItem>();
            OleDbConnection myConnection = null;
            int startT = Environment.TickCount & Int32.MaxValue;
            try
            {
                myConnection = new OleDbConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    int vSEID = compteur;
                    String SQLCommand = "SELECT ScheduleElementItems.* FROM ScheduleElementItems WHERE (((ScheduleElementItems.SEID)=" + vSEID.ToString() + ")) ORDER BY ScheduleElementItems.order;";

                    OleDbCommand myCommand = new OleDbCommand(SQLCommand);
                    myCommand.Connection = myConnection;
                    OleDbDataReader myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        SEItem sei = readSEItem(myReader);
                        LES.Add(sei);
                    }
                    myReader.Close();
                    myReader.Dispose();
                }
            }
            catch (Exception myerror)
            {
                error = myerror.Message;
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open)
                    {
                        // ferme la connexion
                        myConnection.Close();
                    }
                    // On aime autant disposer systématiquement la connexion pour clear le pool
                    myConnection.Dispose();
                }
            }
            if (TVT.traceDuration)
            {
                // time in ms
                int duration = (Environment.TickCount & Int32.MaxValue) - startT;
                TVT.AjouteDebug("readAllSEItemOfSElement: duration of SQL: " + duration.ToString() + "ms");
            }
            return LES;


        }

        /// <summary>
        /// SQL Server Compact reader for the items of one element. It maps the row inline because
        /// readSEItem takes an OleDbDataReader, sorts on order1 instead of order, and also reads a
        /// ninth column into _FlagsWA.
        /// </summary>
        public List<SEItem> readAllSEItemOfSElementCE(int compteur)
        {
            if (compteur == 0) return null;
            List<SEItem> LES = new List<SEItem>();
            SqlCeConnection myConnection = null;
            int startT = Environment.TickCount & Int32.MaxValue;
            try
            {
                myConnection = new SqlCeConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    int vSEID = compteur;
                    String SQLCommand = "SELECT ScheduleElementItems.* FROM ScheduleElementItems WHERE (((ScheduleElementItems.SEID)=" + vSEID.ToString() + ")) ORDER BY ScheduleElementItems.order1;";

                    SqlCeCommand myCommand = new SqlCeCommand(SQLCommand);
                    myCommand.Connection = myConnection;
                    SqlCeDataReader myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        SEItem sei = new SEItem();
                        if (!myReader.IsDBNull(0)) sei.CompteurSEI = myReader.GetInt32(0);
                        if (!myReader.IsDBNull(1)) sei.SEID = myReader.GetInt32(1);
                        if (!myReader.IsDBNull(2)) sei.MediaItemID = myReader.GetInt32(2);
                        if (!myReader.IsDBNull(3)) sei.typeSEI = myReader.GetInt32(3);
                        if (!myReader.IsDBNull(4)) sei.order = myReader.GetInt32(4);
                        if (!myReader.IsDBNull(5)) sei._condSEI = myReader.GetString(5);
                        if (!myReader.IsDBNull(6)) sei._duration = myReader.GetInt32(6);
                        if (!myReader.IsDBNull(7)) sei._paramSEI = myReader.GetString(7);
                        if (!myReader.IsDBNull(8)) sei._FlagsWA = myReader.GetInt32(8);
                        LES.Add(sei);
                    }
                    myReader.Close();
                    myReader.Dispose();
                    myCommand.Dispose();
                }
            }
            catch (Exception myerror)
            {
                error = myerror.Message;
                // Errors are logged with the method name as well as stored in error; the items
                // read before the failure are still returned.
                TVT.AjouteDebug("readAllSEItemOfSElementCE error:" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == System.Data.ConnectionState.Open)
                    {
                        myConnection.Close();
                    }
                    myConnection.Dispose();
                }
            }
            if (TVT.traceDuration)
            {
                int duration = (Environment.TickCount & Int32.MaxValue) - startT;
                TVT.AjouteDebug("readAllSEItemOfSElement: duration of SQL: " + duration.ToString() + "ms");
            }
            return LES;
        }

        /// <summary>
        /// Inserts sei and stores the new key in sei.CompteurSEI. Numbers are written into the SQL
        /// text as quoted values, and only condSEI and paramSEI go through parameters.
        /// </summary>
        public void creeSEItem(ref OleDbConnection myConnection, ref SEItem sei)
        {
            String SQLCommand;



            SQLCommand = "INSERT INTO ScheduleElementItems([SEID],[MediaItemID],[typeSEI],[order],[condSEI],[duration],[paramSEI]) VALUES (";
            SQLCommand += "'" + (sei.SEID.ToString()) + "',";
            SQLCommand += "'" + (sei.MediaItemID.ToString()) + "',";
            SQLCommand += "'" + (sei.typeSEI.ToString()) + "',";
            SQLCommand += "'" + (sei.order.ToString()) + "',";
            SQLCommand += "?,";
            SQLCommand += "'" + (sei._duration.ToString()) + "',";
            SQLCommand += "?);";
            TVT.AjouteDebug("creeSEItem:" + SQLCommand);
            OleDbCommand myCommand = new OleDbCommand(SQLCommand);
            // The two ? are bound by position, condSEI first and paramSEI second, matching the
            // INSERT. An empty or null value is bound as "" with size 255, and any other value
            // gets size (length + 1) * 2, so a 10-character condition gets size 22.
            if (sei._condSEI == null || sei._condSEI == "") myCommand.Parameters.Add("@condSEI", System.Data.OleDb.OleDbType.Char, 255).Value = "";
            else
            {
                int ll = sei._condSEI.Length;
                ll++;
                myCommand.Parameters.Add("@condSEI", System.Data.OleDb.OleDbType.Char, ll*2).Value = sei._condSEI;
            }
            if (sei._paramSEI == null || sei._paramSEI == "") myCommand.Parameters.Add("@paramSEI", System.Data.OleDb.OleDbType.Char, 255).Value = "";
            else
            {
                int ll = sei._paramSEI.Length;
                ll++;
                myCommand.Parameters.Add("@paramSEI", System.Data.OleDb.OleDbType.Char, ll*2).Value = sei._paramSEI;
            }

            myCommand.Connection = myConnection;
            myCommand.ExecuteNonQuery();
            SQLCommand = "Select @@Identity";
            myCommand.CommandText = SQLCommand;
            sei.CompteurSEI = (int)myCommand.ExecuteScalar();
            myCommand.Dispose();
        }
        /// <summary>
        /// Updates every column except SEID of the item with sei.CompteurSEI, so an item stays
        /// under its element; binding order and sizing are the same as in creeSEItem.
        /// </summary>
        public void updateSEItem(ref OleDbConnection myConnection, ref SEItem sei)
        {
            String SQLCommand;



            SQLCommand = "UPDATE ScheduleElementItems SET [MediaItemID]='" + (sei.MediaItemID.ToString()) + "'";
            SQLCommand += ",[typeSEI]='" + (sei.typeSEI.ToString()) + "'";
            SQLCommand += ",[order]='" + (sei.order.ToString()) + "'";
            SQLCommand += ",[condSEI]=?";
            SQLCommand += ",[duration]='" + (sei._duration.ToString()) + "'";
            SQLCommand += ",[paramSEI]=?";
            SQLCommand += " WHERE (([CompteurSEI])=" + sei.CompteurSEI.ToString() + ");";
            TVT.AjouteDebug("updateSEItem:" + SQLCommand);
            OleDbCommand myCommand = new OleDbCommand(SQLCommand);
            if (sei._condSEI == null || sei._condSEI == "") myCommand.Parameters.Add("@condSEI", System.Data.OleDb.OleDbType.Char, 255).Value = "";
            else
            {
                int ll = sei._condSEI.Length;
                ll++;
                myCommand.Parameters.Add("@condSEI", System.Data.OleDb.OleDbType.Char, ll*2).Value = sei._condSEI;
            }
            if (sei._paramSEI == null || sei._paramSEI == "") myCommand.Parameters.Add("@paramSEI", System.Data.OleDb.OleDbType.Char, 255).Value = "";
            else
            {
                int ll = sei._paramSEI.Length;
                ll++;
                myCommand.Parameters.Add("@paramSEI", System.Data.OleDb.OleDbType.Char, ll*2).Value = sei._paramSEI;
            }

            myCommand.Connection = myConnection;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();
        }
        /// <summary>
        /// Same save logic as updateSElementOuCree: a key of 0 sets SEID and inserts; a non-zero
        /// key is updated if found and otherwise inserted again with a new key, keeping the SEID
        /// sei already has.
        /// </summary>
        public void updateSEItemOuCree(ref OleDbConnection myConnection, ref SEItem sei, int SEID)
        {
            if (sei.CompteurSEI == 0)
            {
                sei.SEID = SEID;
                // creation
                creeSEItem(ref myConnection, ref sei);
                return;
            }

            String SQLCommand = "SELECT ScheduleElementItems.* FROM ScheduleElementItems WHERE (((ScheduleElementItems.CompteurSEI)=" + sei.CompteurSEI.ToString() + "));";
            OleDbCommand myCommand = new OleDbCommand(SQLCommand);
            myCommand.Connection = myConnection;
            OleDbDataReader myReader = myCommand.ExecuteReader();
            if (myReader.Read())
            {
                myReader.Close();
                myReader.Dispose();
                //Modification
                updateSEItem(ref myConnection, ref sei);
                return;
            }
            myReader.Close();
            myReader.Dispose();
            //Creation
            creeSEItem(ref myConnection, ref sei);
        }

        /// <summary>
        /// Deletes the single item row with that key on the caller's connection; a key with no row
        /// deletes nothing.
        /// </summary>
        public void detruitSEItem(ref OleDbConnection myConnection, int compteurSEI)
        {
            String SQLCommand;


            TVT.AjouteDebug("doit detruire SEItem Compteur:" + compteurSEI.ToString());
            SQLCommand = "DELETE * FROM ScheduleElementItems WHERE ((CompteurSEI)=" + compteurSEI.ToString() + ");";

            OleDbCommand myCommand = new OleDbCommand(SQLCommand);
            myCommand.Connection = myConnection;
            myCommand.ExecuteNonQuery();
            myCommand.Dispose();

        }

    }



}
