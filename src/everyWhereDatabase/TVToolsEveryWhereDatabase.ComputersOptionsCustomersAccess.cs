using System;
using System.Data;
using System.Data.OleDb;
using QuaviZo.sources;
namespace everyWhereDatabase
{
    public partial class TVToolsEveryWhereDatabase
    {
        //-----------------------------------------------------------------
        public bool saveComputer(TVToolsResponseComputersEVW computer, ref string errorT)
        {
            // typeDB 1 routes to the SQL Server CE code and 2 to the SQL code. Any other value
            // uses the OleDb code below, which updates MaintenanceType, Level, the three
            // Maintenance strings and S1 to S6 for computer.counterID.
            if (typeDB == 1)
                return saveComputerCE(computer, ref errorT);
            if (typeDB == 2)
                return saveComputerSQL(computer, ref errorT);
            //---------------------------
            bool retour = false;
            OleDbConnection cnn = null;
            if (ok != 1)
                return retour;
            try
            {
                cnn = new OleDbConnection(this.myConnectionString);
                if (cnn != null)
                {
                    cnn.Open();
                    String sql;
                    sql = "UPDATE Computers SET ";
                    // MaintenanceType and level are inlined as quoted text. Only the string
                    // columns use ? markers.
                    sql = sql + "[MaintenanceType]='" + computer.MaintenanceType.ToString() + "',";
                    sql = sql + "[Level]='" + computer.level.ToString() + "',";
                    // OleDb binds ? markers by position and ignores parameter names. The Add calls
                    // below must therefore follow this exact column order.
                    sql = sql + "[MaintenanceLogin]=?,";
                    sql = sql + "[MaintenancePassword]=?,";
                    sql = sql + "[MaintenanceName]=?,";
                    sql = sql + "[S1]=?,";
                    sql = sql + "[S2]=?,";
                    sql = sql + "[S3]=?,";
                    sql = sql + "[S4]=?,";
                    sql = sql + "[S5]=?,";
                    sql = sql + "[S6]=?";
                    sql = sql + " WHERE (([counterID])=" + computer.counterID.ToString() + ");";

                    OleDbCommand com1 = new OleDbCommand(sql);
                    // Null and "" are both stored as "", never as a database NULL.
                    if (computer.MaintenanceLogin == null || (computer.MaintenanceLogin == ""))
                        com1.Parameters.Add("@MaintenanceLogin", OleDbType.Char, 255).Value = "";
                    else
                    {
                        // Size is (length + 1) * 2. For a 4-character login: (4 + 1) * 2 = 10.
                        int l = computer.MaintenanceLogin.Length;
                        l++;
                        com1.Parameters.Add("@MaintenanceLogin", OleDbType.Char, l * 2).Value = computer.MaintenanceLogin;
                    }

                    if (computer.MaintenancePassword == null || (computer.MaintenancePassword == ""))
                        com1.Parameters.Add("@MaintenancePassword", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int l = computer.MaintenancePassword.Length;
                        l++;
                        com1.Parameters.Add("@MaintenancePassword", OleDbType.Char, l * 2).Value = computer.MaintenancePassword;
                    }

                    if (computer.MaintenanceName == null || (computer.MaintenanceName == ""))
                        com1.Parameters.Add("@MaintenanceName", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int l = computer.MaintenanceName.Length;
                        l++;
                        com1.Parameters.Add("@MaintenanceName", OleDbType.Char, l * 2).Value = computer.MaintenanceName;
                    }
                    //-----------------------------------------------------
                    if (computer.S1 == null || (computer.S1 == ""))
                        com1.Parameters.Add("@S1", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int l = computer.S1.Length;
                        l++;
                        com1.Parameters.Add("@S1", OleDbType.Char, l * 2).Value = computer.S1;
                    }

                    if (computer.S2 == null || (computer.S2 == ""))
                        com1.Parameters.Add("@S2", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int l = computer.S2.Length;
                        l++;
                        com1.Parameters.Add("@S2", OleDbType.Char, l * 2).Value = computer.S2;
                    }

                    if (computer.S3 == null || (computer.S3 == ""))
                        com1.Parameters.Add("@S3", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int l = computer.S3.Length;
                        l++;
                        com1.Parameters.Add("@S3", OleDbType.Char, l * 2).Value = computer.S3;
                    }

                    if (computer.S4 == null || (computer.S4 == ""))
                        com1.Parameters.Add("@S4", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int l = computer.S4.Length;
                        l++;
                        com1.Parameters.Add("@S4", OleDbType.Char, l * 2).Value = computer.S4;
                    }

                    if (computer.S5 == null || (computer.S5 == ""))
                        com1.Parameters.Add("@S5", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int l = computer.S5.Length;
                        l++;
                        com1.Parameters.Add("@S5", OleDbType.Char, l * 2).Value = computer.S5;
                    }

                    if (computer.S6 == null || (computer.S6 == ""))
                        com1.Parameters.Add("@S6", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int l = computer.S6.Length;
                        l++;
                        com1.Parameters.Add("@S6", OleDbType.Char, l * 2).Value = computer.S6;
                    }

                    com1.Connection = cnn;
                    com1.ExecuteNonQuery();
                    com1.Dispose();
                    // True even when no row has this counterID, because ExecuteNonQuery returns 0
                    // rather than throwing.
                    retour = true;
                }
            }
            catch (Exception ex) { errorT = ex.Message;}
            finally
            {
                if (cnn != null)
                    if (cnn.State == System.Data.ConnectionState.Open)
                        cnn.Close();
            }
            return retour;
        }
        /// <summary>
        /// Writes the last-activity time as text into S3 of the given computer. With stop set, ",
        /// Stop" is appended. Nothing is reported back except errorT on an exception.
        /// </summary>
        public void metAJourDateDerniereActivite(int idComputer,bool stop, ref string errorT)
        {
            if (typeDB == 1)
            {
                metAJourDateDerniereActiviteCE(idComputer, stop, ref errorT);
                return;
            }
            if (typeDB == 2)
            {
                metAJourDateDerniereActiviteSQL(idComputer, stop, ref errorT);
                return;
            }
            //---------------------------

            OleDbConnection cnn = null;
            if (ok != 1)
                return;
            try
            {
                cnn = new OleDbConnection(this.myConnectionString);
                if (cnn != null)
                {
                    cnn.Open();
                    String sql;
                    sql = "UPDATE Computers SET ";
                    sql = sql + "[S3]=?";
                    sql = sql + " WHERE (([counterID])=" + idComputer.ToString() + ");";
                    OleDbCommand com1 = new OleDbCommand(sql);
                    //------------------
                    DateTime rightNow = DateTime.Now;
                    // The fr-FR culture and the fixed pattern give a 16-character text, dd-MM-yyyy
                    // HH:mm, independent of the machine's regional settings.
                    System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("fr-FR");
                    String s = rightNow.ToString("dd-MM-yyyy HH:mm", provider);
                    if (stop)
                        s = s + ", Stop";

                    // 16 characters gives (16 + 1) * 2 = 34. With ", Stop" the text is 22
                    // characters, giving 46.
                    int l = s.Length;
                    l++;
                    com1.Parameters.Add("@S3", OleDbType.Char, l * 2).Value = s;
                    //-----------------------
                    com1.Connection = cnn;
                    com1.ExecuteNonQuery();
                    com1.Dispose();
                }
            }
            catch (Exception ex) { errorT = ex.Message; }
            finally {
                if (cnn != null)
                    if (cnn.State == System.Data.ConnectionState.Open)
                        cnn.Close();
            }
        }
        /// <summary>
        /// Sets Level to idLevel and S1 to leveName on one Computers row. A null or empty name
        /// stores "".
        /// </summary>
        public bool saveComputerScheduleLevel(int idComputer,int idLevel,String leveName, ref string errorT)
        {
            if (typeDB == 1)
                return saveComputerScheduleLevelCE(idComputer, idLevel, leveName, ref errorT);
            if (typeDB == 2)
                return saveComputerScheduleLevelSQL(idComputer, idLevel, leveName, ref errorT);
            //---------------------------
            bool retour = false;
            OleDbConnection cnn = null;
            if (ok != 1)
                return retour;
            try
            {
                cnn = new OleDbConnection(this.myConnectionString);
                if (cnn != null)
                {
                    cnn.Open();
                    String sql;
                    sql = "UPDATE Computers SET ";
                    sql = sql + "[Level]='" + idLevel.ToString() + "',";
                    sql = sql + "[S1]=?";
                    sql = sql + " WHERE (([counterID])=" + idComputer.ToString() + ");";
                    OleDbCommand com1 = new OleDbCommand(sql);
                    //------------------
                    if (leveName == null || (leveName == ""))
                        com1.Parameters.Add("@S1", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int l = leveName.Length;
                        l++;
                        com1.Parameters.Add("@S1", OleDbType.Char, l * 2).Value = leveName;
                    }
                    //-----------------------
                    com1.Connection = cnn;
                    com1.ExecuteNonQuery();
                    com1.Dispose();
                    retour = true;
                }
            }
            catch (Exception ex) { errorT = ex.Message; }
            finally
            {
                if (cnn != null)
                    if (cnn.State == System.Data.ConnectionState.Open)
                        cnn.Close();
            }
            return retour;
        }
        /// <summary>
        /// The ok check comes after the dispatch, so the CE and SQL variants apply their own check.
        /// </summary>
        public bool saveComputerName(int idComputer, String PCName, ref string errorT)
        {
            if (typeDB == 1)
                return saveComputerNameCE(idComputer, PCName,  ref errorT);
            if (typeDB == 2)
                return saveComputerNameSQL(idComputer, PCName,  ref errorT);

            //---------------------------
            bool retour = false;
            if (ok != 1)
                return retour;

            OleDbConnection cnn = null;
            try
            {
                cnn = new OleDbConnection(this.myConnectionString);
                if (cnn != null)
                {
                    cnn.Open();
                    String sql;
                    sql = "UPDATE Computers SET ";
                    sql = sql + "[PCName]=?";
                    sql = sql + " WHERE (([counterID])=" + idComputer.ToString() + ");";
                    OleDbCommand com1 = new OleDbCommand(sql);
                    //------------------
                    int l = PCName.Length;
                    l++;
                    com1.Parameters.Add("@PCName", OleDbType.Char, l * 2).Value = PCName;
                    //-----------------------
                    com1.Connection = cnn;
                    com1.ExecuteNonQuery();
                    com1.Dispose();
                    retour = true;
                }
            }
            catch (Exception ex) { errorT = ex.Message; }
            finally
            {
                if (cnn != null)
                    if (cnn.State == System.Data.ConnectionState.Open)
                        cnn.Close();
            }
            return retour;
        }

        /// <summary>
        /// The OleDb path builds the same output as getPlayerPCListCE: the bufVX[8] value, then
        /// "!PCName!counterID!companyID" triples. For example, "60!A!7!3".
        /// </summary>
        public String getPlayerPCList(int[] companyIDs, ref string errorT)
        {
            if (typeDB == 1)
                return getPlayerPCListCE(companyIDs,  ref errorT);
            if (typeDB == 2)
                return getPlayerPCListSQL(companyIDs, ref errorT);
            //---------------------
            String s = "";
            OleDbConnection cnn = null;
            if (ok != 1)
                return s;

            // This default persists in bufVX. It runs only after ok was confirmed, so a failed ok
            // check returns "".
            if (bufVX[8] == 0)
                bufVX[8] = 60;
            s = bufVX[8].ToString();

            try
            {
                cnn = new OleDbConnection(this.myConnectionString);
                if (cnn != null)
                {
                    cnn.Open();
                    // One query per company id, in array order. Duplicate ids repeat their
                    // computers. An empty array leaves only the prefix.
                    foreach (int company_ID in companyIDs)
                    {
                        String sql = "SELECT * FROM Computers WHERE (Computers.company_ID=" + company_ID.ToString() + ") ORDER BY Computers.PCName;";
                        OleDbCommand com = new OleDbCommand(sql);
                        com.Connection = cnn;
                        OleDbDataReader dr = com.ExecuteReader();
                        while (dr.Read())
                        {
                            int type = myIntParse(dr["type"].ToString());
                            // Type 1 computers are excluded from the list.
                            if (type!=1 && dr["PCName"]!=null && dr["counterID"]!=null)
                            {
                                s = s + "!" + dr["PCName"].ToString();
                                s = s + "!" + dr["counterID"].ToString();
                                s = s + "!" + company_ID.ToString();
                            }
                        }
                        dr.Close();
                    }
                }
            }
            catch (Exception ex) { errorT = ex.Message; }
            finally
            {
                if (cnn != null)
                    if (cnn.State == System.Data.ConnectionState.Open)
                        cnn.Close();
            }
            return s;
        }

        //--------------------------------------------------------------------
        //************tvtoolsschedulerOptions TABLE funcs******************************************
        //-------------------------------------------------------------------
        public TVTOptionsEVW chargeOptions(int company_ID, ref string errorT)
        {
            // Loads the mainOptions row for company_ID into a new TVTOptionsEVW. Unlike the other
            // methods it does not check ok, because the Access path is where ok gets set. A fresh
            // object is always returned, even after an error.
            if (typeDB == 1)
                return chargeOptionsCE(company_ID, ref errorT);
            if (typeDB == 2)
                return chargeOptionsSQL(company_ID, ref errorT);
            //-----------------------
            TVTOptionsEVW tvto = new TVTOptionsEVW();
            // errorT is cleared first, so on the Access path a non-null value after the call means
            // this load failed.
            errorT = null;
            OleDbConnection cnn = null;
            try
            {
                cnn = new OleDbConnection(this.myConnectionString);
                if (cnn != null)
                {
                    cnn.Open();
                    String sql = "SELECT * FROM mainOptions WHERE ((mainOptions.company_ID)=" + company_ID.ToString() + ");";
                    OleDbCommand com = new OleDbCommand(sql);
                    com.Connection = cnn;
                    // CloseConnection makes dr.Close() also close cnn. The finally block then
                    // finds it already closed.
                    OleDbDataReader dr = com.ExecuteReader(CommandBehavior.CloseConnection);
                    int nCols = dr.FieldCount;
                    // ok becomes 1 only when a row exists for company_ID. With no row, the
                    // defaults are returned and ok keeps its earlier value.
                    if (dr.Read())
                    {
                        //--------------------------
                        if (dr["tvtoolsLocalDir"] != null)
                            tvto.tvtoolsLocalDir = dr["tvtoolsLocalDir"].ToString();
                        else
                            tvto.tvtoolsLocalDir = null;

                        //-----------------------
                        int i = 0;
                        // Slot i is read from columns named with i + 1. Slot 0 comes from bufSX1
                        // and bufVX1; slot 8 comes from bufVX9. A column name missing from the
                        // table throws, so ok is not set.
                        for (i = 0; i < tvto.optionsNumber; i++)
                        {
                            String touts = "bufSX" + (i + 1).ToString();
                            if (dr[touts] != null)
                                tvto.bufSX[i] = dr[touts].ToString();
                            else
                                tvto.bufSX[i] = null;

                            //---------------------------
                            touts = "bufVX" + (i + 1).ToString();
                            if (dr[touts] != null)
                            {
                                String sti = dr[touts].ToString();
                                // The text is converted with myIntParse before being stored in the
                                // int array.
                                tvto.bufVX[i] = myIntParse(sti);
                            }
                            else
                                tvto.bufVX[i] = 0;

                        }
                        //------------------------
                        ok = 1;
                    }
                    dr.Close();
                }
            }
            catch (Exception ex) { errorT = ex.Message; }
            finally
            {
                if (cnn != null)
                    if (cnn.State == System.Data.ConnectionState.Open)
                        cnn.Close();
            }
            return tvto;
        }
        /// <summary>
        /// Writes tvtoolsLocalDir and every bufSX/bufVX slot back to the mainOptions row of
        /// company_ID. It does not check ok.
        /// </summary>
        public void sauveOptions(TVTOptionsEVW tvto, int company_ID, ref string errorT)
        {
            if (typeDB == 1)
            {
                sauveOptionsCE(tvto, company_ID, ref errorT);
                return;
            }
            if (typeDB == 2)
            {
                sauveOptionsSQL(tvto, company_ID, ref errorT);
                return;
            }
            //-----------------------
            errorT = null;

            OleDbConnection cnn = null;
            try
            {
                cnn = new OleDbConnection(this.myConnectionString);
                if (cnn != null)
                {
                    cnn.Open();
                    String sql = "UPDATE mainOptions SET ";
                    //------------------
                    sql = sql + "tvtoolsLocalDir=?,";
                    //------------------------
                    int i = 0;
                    // optionsNumber must be at least 1, because the WHERE clause is added only on
                    // the last pass. With 2 the text reads "... [bufSX1]=?, [bufVX1]='a',
                    // [bufSX2]=?, [bufVX2]='b' WHERE ...".
                    for (i = 0; i < tvto.optionsNumber; i++)
                    {
                        sql = sql + " mainOptions.[bufSX" + (i + 1).ToString() + "]=?,";
                        //------
                        sql = sql + " mainOptions.[bufVX" + (i + 1).ToString() + "]='" + tvto.bufVX[i].ToString();
                        // Each pass but the last ends with "'," to continue the SET list. The last
                        // pass closes the quote and adds the company filter.
                        if (i == (tvto.optionsNumber - 1))
                            sql = sql + "' WHERE ((mainOptions.company_ID)=" + company_ID.ToString() + ");";
                        else
                            sql = sql + "',";
                        //------
                    }
                    //------------------------
                    OleDbCommand com1 = new OleDbCommand(sql);
                    // Parameter order must match the ? markers: tvtoolsLocalDir first, then bufSX1
                    // through bufSXn. Every size is fixed at 255.
                    com1.Parameters.Add("@tvtoolsLocalDir", OleDbType.Char, 255).Value = tvto.tvtoolsLocalDir;
                    //---------------------
                    for (i = 0; i < tvto.optionsNumber; i++)
                    {
                        //-----------------
                        String touts = "@bufSX" + (i + 1).ToString();
                        // A null slot is stored as "".
                        if (tvto.bufSX[i] == null)
                            com1.Parameters.Add(touts, OleDbType.Char, 255).Value = "";
                        else
                            com1.Parameters.Add(touts, OleDbType.Char, 255).Value = tvto.bufSX[i];
                        //-----------------
                    }
                    //------------------------
                    com1.Connection = cnn;
                    com1.ExecuteNonQuery();
                    com1.Dispose();
                }
            }
            catch (Exception ex) { errorT = ex.Message; }
            finally
            {
                if (cnn != null)
                    if (cnn.State == System.Data.ConnectionState.Open)
                        cnn.Close();
            }
        }
        //------------------------------------------------------------
        //*********************** customer table funcs *************************
        //--------------------------------------------------------------
        public bool saveCustomer(TVToolsResponseCustomerEVW computer, ref string errorT)
        {
            // Updates the Customers row whose [compteur] equals computer.counter. Returns true
            // once the UPDATE has run, even if no row matched. Returns false when ok is not 1 or
            // on an exception.
            if (typeDB == 1)
                return saveCustomerCE(computer, ref errorT);
            if (typeDB == 2)
                return saveCustomerSQL(computer, ref errorT);
            bool retour = false;
            if (ok != 1)
                return retour;
            OleDbConnection cnn = null;
            try
            {
                cnn = new OleDbConnection(this.myConnectionString);
                if (cnn != null)
                {
                    cnn.Open();
                    String sql;
                    sql = "UPDATE Customers SET ";
                    sql = sql + " [Title]='" + computer.Title.ToString() + "',";
                    sql = sql + "[FirstName]=?,";
                    sql = sql + "[LastName]=?,";
                    sql = sql + "[Address1]=?,";
                    sql = sql + "[Address2]=?,";
                    sql = sql + "[Town]=?,";
                    sql = sql + "[Zip]=?,";
                    sql = sql + "[State]=?,";
                    // Country, Language, Tariff and Status are inlined unquoted here, while
                    // insertCustomer quotes them.
                    sql = sql + "[Country]=" + computer.Country.ToString() + ",";
                    sql = sql + "[Language]=" + computer.Language.ToString() + ",";
                    sql = sql + "[Tariff]=" + computer.Tariff.ToString() + ",";
                    sql = sql + "[Status]=" + computer.Status.ToString() + ",";
                    sql = sql + "[PIN]=?";
                    // Access date literals are wrapped in # and kept to the second. A null
                    // RightStart or RightEnd leaves the stored date unchanged, because its column
                    // is not listed at all.
                    if (computer.RightStart != null)
                    {
                        DateTime rightnow = (DateTime)computer.RightStart;

                        String d = rightnow.ToString("yyyy-MM-dd HH:mm:ss");
                        sql = sql + ",[RightStart]=#" + d + "#";
                    }
                    if (computer.RightEnd != null)
                    {
                        DateTime rightnow = (DateTime)computer.RightEnd;

                        String d = rightnow.ToString("yyyy-MM-dd HH:mm:ss");
                        sql = sql + ",[RightEnd]=#" + d + "#";
                    }
                    sql = sql + ",[Location]='" + computer.Location.ToString() + "',";
                    sql = sql + "[LocationName]=?,";
                    sql = sql + "[TariffName]=?,";
                    sql = sql + "[customerGroup]=" + computer.customerGroup.ToString() + ",";
                    sql = sql + "[customerGroupName]=?,";
                    sql = sql + "[company]=" + computer.company.ToString() + ",";
                    sql = sql + "[companyName]=?,";
                    sql = sql + "[kodiLanguage]=" + computer.kodiLanguage.ToString();
                    // The key column is named [compteur] and is matched against the counter
                    // property.
                    sql = sql + " WHERE (([compteur])=" + computer.counter.ToString() + ");";
                    OleDbCommand com1 = new OleDbCommand(sql);
                    //--------------------
                    if (computer.FirstName == null || (computer.FirstName == ""))
                        com1.Parameters.Add("@FirstName", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int l = computer.FirstName.Length;
                        l++;
                        com1.Parameters.Add("@FirstName", OleDbType.Char, l * 2).Value = computer.FirstName;
                    }

                    if (computer.LastName == null || (computer.LastName == ""))
                        com1.Parameters.Add("@LastName", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int l = computer.LastName.Length;
                        l++;
                        com1.Parameters.Add("@LastName", OleDbType.Char, l * 2).Value = computer.LastName;
                    }

                    if (computer.Address1 == null || (computer.Address1 == ""))
                        com1.Parameters.Add("@Address1", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int l = computer.Address1.Length;
                        l++;
                        com1.Parameters.Add("@Address1", OleDbType.Char, l * 2).Value = computer.Address1;
                    }

                    if (computer.Address2 == null || (computer.Address2 == ""))
                        com1.Parameters.Add("@Address2", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int l = computer.Address2.Length;
                        l++;
                        com1.Parameters.Add("@Address2", OleDbType.Char, l * 2).Value = computer.Address2;
                    }

                    if (computer.Town == null || (computer.Town == ""))
                        com1.Parameters.Add("@Town", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int l = computer.Town.Length;
                        l++;
                        com1.Parameters.Add("@Town", OleDbType.Char, l * 2).Value = computer.Town;
                    }

                    if (computer.Zip == null || (computer.Zip == ""))
                        com1.Parameters.Add("@Zip", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int l = computer.Zip.Length;
                        l++;
                        com1.Parameters.Add("@Zip", OleDbType.Char, l * 2).Value = computer.Zip;
                    }

                    if (computer.State == null || (computer.State == ""))
                        com1.Parameters.Add("@State", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int l = computer.State.Length;
                        l++;
                        com1.Parameters.Add("@State", OleDbType.Char, l * 2).Value = computer.State;
                    }

                    if (computer.PIN == null || (computer.PIN == ""))
                        com1.Parameters.Add("@PIN", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int l = computer.PIN.Length;
                        l++;
                        com1.Parameters.Add("@PIN", OleDbType.Char, l * 2).Value = computer.PIN;
                    }
                    //------------------
                    if (computer.LocationName == null || (computer.LocationName == ""))
                        com1.Parameters.Add("@LocationName", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int l = computer.LocationName.Length;
                        l++;
                        com1.Parameters.Add("@LocationName", OleDbType.Char, l * 2).Value = computer.LocationName;
                    }

                    if (computer.TariffName == null || (computer.TariffName == ""))
                        com1.Parameters.Add("@TariffName", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int l = computer.TariffName.Length;
                        l++;
                        com1.Parameters.Add("@TariffName", OleDbType.Char, l * 2).Value = computer.TariffName;
                    }

                    if (computer.customerGroupName == null || (computer.customerGroupName == ""))
                        com1.Parameters.Add("@customerGroupName", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int l = computer.customerGroupName.Length;
                        l++;
                        com1.Parameters.Add("@customerGroupName", OleDbType.Char, l * 2).Value = computer.customerGroupName;
                    }

                    if (computer.companyName == null || (computer.companyName == ""))
                        com1.Parameters.Add("@companyName", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int l = computer.companyName.Length;
                        l++;
                        com1.Parameters.Add("@companyName", OleDbType.Char, l * 2).Value = computer.companyName;
                    }
                    //---------------------

                    com1.Connection = cnn;
                    com1.ExecuteNonQuery();
                    //------------------------
                    com1.Dispose();
                    retour = true;

                }
            }
            catch (Exception ex) { errorT = ex.Message;  }
            finally
            {
                if (cnn != null)
                {
                    if (cnn.State == System.Data.ConnectionState.Open)
                        cnn.Close();
                    cnn.Dispose();
                }
            }
            return retour;
        }
        /// <summary>
        /// Inserts a Customers row through OleDb and returns its new identity. Returns 0 when ok is
        /// not 1 or on an exception.
        /// </summary>
        public int insertCustomer(TVToolsResponseCustomerEVW computer, ref string errorT)
        {
            if (typeDB == 1)
                return insertCustomerCE(computer, ref errorT);
            if (typeDB == 2)
                return insertCustomerSQL(computer, ref errorT);
            int retour = 0;
            if (ok != 1)
                return retour;
            OleDbConnection cnn = null;
            try
            {
                cnn = new OleDbConnection(this.myConnectionString);
                if (cnn != null)
                {
                    cnn.Open();
                    String sql;
                    sql = "INSERT INTO Customers(";
                    sql = sql + "[Title],";
                    sql = sql + "[FirstName],";
                    sql = sql + "[LastName],";
                    sql = sql + "[Address1],";
                    sql = sql + "[Address2],";
                    sql = sql + "[Town],";
                    sql = sql + "[Zip],";
                    sql = sql + "[State],";
                    sql = sql + "[Country],";
                    sql = sql + "[Language],";
                    sql = sql + "[Tariff],";
                    sql = sql + "[Status],";
                    sql = sql + "[PIN],";
                    sql = sql + "[Location],";
                    sql = sql + "[LocationName],";
                    sql = sql + "[TariffName],";
                    sql = sql + "[customerGroup],";
                    sql = sql + "[customerGroupName],";
                    sql = sql + "[company],";
                    sql = sql + "[companyName],";
                    sql = sql + "[kodiLanguage]";
                    // A date column is listed only when its value is set. The same tests below
                    // append the matching #...# values in the same order.
                    if (computer.RightStart != null)
                        sql = sql + ",[RightStart]";
                    if (computer.RightEnd != null)
                        sql = sql + ",[RightEnd]";
                    sql = sql + ") VALUES (";
                    sql = sql + "'" + computer.Title.ToString() + "',";
                    sql = sql + "?,";
                    sql = sql + "?,";
                    sql = sql + "?,";
                    sql = sql + "?,";
                    sql = sql + "?,";
                    sql = sql + "?,";
                    sql = sql + "?,";
                    sql = sql + "'" + computer.Country.ToString() + "',";
                    sql = sql + "'" + computer.Language.ToString() + "',";
                    sql = sql + "'" + computer.Tariff.ToString() + "',";
                    sql = sql + "'" + computer.Status.ToString() + "',";
                    sql = sql + "?,";
                    sql = sql + "'" + computer.Location.ToString() + "',";
                    sql = sql + "?,";
                    sql = sql + "?,";
                    sql = sql + "'" + computer.customerGroup.ToString() + "',";
                    sql = sql + "?,";
                    sql = sql + "'" + computer.company.ToString() + "',";
                    sql = sql + "?,";
                    sql = sql + "'" + computer.kodiLanguage.ToString() + "'";
                    if (computer.RightStart != null)
                    {
                        DateTime rightnow = (DateTime)computer.RightStart;

                        // Minute precision, unlike saveCustomer, which keeps seconds.
                        String d = rightnow.ToString("yyyy-MM-dd HH:mm");
                        sql = sql + ",#" + d + "#";
                    }
                    if (computer.RightEnd != null)
                    {
                        DateTime rightnow = (DateTime)computer.RightEnd;

                        String d = rightnow.ToString("yyyy-MM-dd HH:mm");
                        sql = sql + ",#" + d + "#";
                    }
                    sql = sql + ");";
                    OleDbCommand com1 = new OleDbCommand(sql);
                    //--------------------
                    if (computer.FirstName == null || (computer.FirstName == ""))
                        com1.Parameters.Add("@FirstName", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int l = computer.FirstName.Length;
                        l++;
                        com1.Parameters.Add("@FirstName", OleDbType.Char, l * 2).Value = computer.FirstName;
                    }

                    if (computer.LastName == null || (computer.LastName == ""))
                        com1.Parameters.Add("@LastName", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int l = computer.LastName.Length;
                        l++;
                        com1.Parameters.Add("@LastName", OleDbType.Char, l * 2).Value = computer.LastName;
                    }

                    if (computer.Address1 == null || (computer.Address1 == ""))
                        com1.Parameters.Add("@Address1", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int l = computer.Address1.Length;
                        l++;
                        com1.Parameters.Add("@Address1", OleDbType.Char, l * 2).Value = computer.Address1;
                    }

                    if (computer.Address2 == null || (computer.Address2 == ""))
                        com1.Parameters.Add("@Address2", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int l = computer.Address2.Length;
                        l++;
                        com1.Parameters.Add("@Address2", OleDbType.Char, l * 2).Value = computer.Address2;
                    }

                    if (computer.Town == null || (computer.Town == ""))
                        com1.Parameters.Add("@Town", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int l = computer.Town.Length;
                        l++;
                        com1.Parameters.Add("@Town", OleDbType.Char, l * 2).Value = computer.Town;
                    }

                    if (computer.Zip == null || (computer.Zip == ""))
                        com1.Parameters.Add("@Zip", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int l = computer.Zip.Length;
                        l++;
                        com1.Parameters.Add("@Zip", OleDbType.Char, l * 2).Value = computer.Zip;
                    }

                    if (computer.State == null || (computer.State == ""))
                        com1.Parameters.Add("@State", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int l = computer.State.Length;
                        l++;
                        com1.Parameters.Add("@State", OleDbType.Char, l * 2).Value = computer.State;
                    }

                    if (computer.PIN == null || (computer.PIN == ""))
                        com1.Parameters.Add("@PIN", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int l = computer.PIN.Length;
                        l++;
                        com1.Parameters.Add("@PIN", OleDbType.Char, l * 2).Value = computer.PIN;
                    }
                    //------------------
                    if (computer.LocationName == null || (computer.LocationName == ""))
                        com1.Parameters.Add("@LocationName", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int l = computer.LocationName.Length;
                        l++;
                        com1.Parameters.Add("@LocationName", OleDbType.Char, l * 2).Value = computer.LocationName;
                    }

                    if (computer.TariffName == null || (computer.TariffName == ""))
                        com1.Parameters.Add("@TariffName", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int l = computer.TariffName.Length;
                        l++;
                        com1.Parameters.Add("@TariffName", OleDbType.Char, l * 2).Value = computer.TariffName;
                    }

                    if (computer.customerGroupName == null || (computer.customerGroupName == ""))
                        com1.Parameters.Add("@customerGroupName", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int l = computer.customerGroupName.Length;
                        l++;
                        com1.Parameters.Add("@customerGroupName", OleDbType.Char, l * 2).Value = computer.customerGroupName;
                    }

                    if (computer.companyName == null || (computer.companyName == ""))
                        com1.Parameters.Add("@companyName", OleDbType.Char, 255).Value = "";
                    else
                    {
                        int l = computer.companyName.Length;
                        l++;
                        com1.Parameters.Add("@companyName", OleDbType.Char, l * 2).Value = computer.companyName;
                    }
                    //---------------------

                    com1.Connection = cnn;
                    com1.ExecuteNonQuery();
                    //------------------------
                    sql = "Select @@Identity";
                    // @@Identity must be read on this same open connection straight after the
                    // INSERT, before the finally block closes it.
                    com1.CommandText = sql;
                    retour = (int)com1.ExecuteScalar();
                    com1.Dispose();
                }
            }
            catch (Exception ex) { errorT = ex.Message;}
            finally
            {
                if (cnn != null)
                {
                    if (cnn.State == System.Data.ConnectionState.Open)
                        cnn.Close();
                    cnn.Dispose();
                }
            }
            return retour;
        }

    }
}
