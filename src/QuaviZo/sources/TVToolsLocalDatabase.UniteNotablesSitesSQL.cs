/*
 * Stores TORRILORUniteNotable records in three SQL Server tables: TORRILORUniteNotables2, 3 and 4.
 * For each table there are add, update, delete-one and delete-all commands, and tables 3 and 4 can
 * be read back into lists. The file also keeps a last-modified timestamp in the TORRILOR table and
 * reads TORRIDORSite rows. Every method except getTORRIDORSitesOnlyOneSQL opens its own
 * SqlConnection, writing through myConnectionString and reading through myConnectionStringRead,
 * and closes and disposes it in finally. Exceptions raised inside the try blocks never reach the
 * caller: their message goes into the shared error field and to AjouteDebugSQL. The add methods
 * write the database-assigned identity into the object's compteur, which the update and delete
 * methods then use as the row key.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;


namespace QuaviZo.sources
{
    public partial class TVToolsLocalDatabase
    {

        // TORRILOR for Notables
        public void TORRILORUniteNotable2UpdateSQL(TORRILORUniteNotable user)
        {
            // Overwrites the editable columns of the TORRILORUniteNotables2 row whose compteur
            // equals user.compteur. The myorder column is not in this statement, so an order value
            // set on the object is not saved for this table. If no row has that compteur, zero
            // rows are affected and nothing tells the caller.
            SqlConnection myConnection = null;
            try
            {
                // Write methods use myConnectionString and the readers use myConnectionStringRead,
                // so the two strings may point at different servers or accounts.
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();


                    // The SET list names each column in brackets, so it does not depend on the
                    // table's physical column order. The readers below do depend on it, because
                    // they use ordinals.
                    string queryString1 = "UPDATE TORRILORUniteNotables2 SET ";
                    queryString1 = queryString1 + "TORRILORUniteNotables2.[Name]=@Name";
                    queryString1 = queryString1 + ",TORRILORUniteNotables2.[dt]=@dt";
                    queryString1 = queryString1 + ",TORRILORUniteNotables2.[unite]=@unite";
                    queryString1 = queryString1 + ",TORRILORUniteNotables2.[Objet]=@objet";
                    queryString1 = queryString1 + ",TORRILORUniteNotables2.[Color]=@Color";
                    queryString1 = queryString1 + ",TORRILORUniteNotables2.[styleText]=@styleText";
                    queryString1 = queryString1 + " WHERE ((TORRILORUniteNotables2.compteur)=@compteur);";

                    // Only the statement text is logged, not the parameter values.
                    AjouteDebugSQL("FloorsUpdateSQL:" + queryString1);

                    SqlCommand mySqlCommand1 = new SqlCommand(queryString1);

                    // A null string is sent as an empty string, not DBNull, so after an update
                    // these columns hold '' rather than NULL. Size 255 declares the parameter as
                    // nvarchar(255).
                    mySqlCommand1.Parameters.Add("@Name", SqlDbType.NVarChar, 255).Value = user.Name ?? "";
                    // dt is sent as SQL datetime, whose range starts in 1753. A dt earlier than
                    // that makes SqlClient throw, and the update ends in the catch block with
                    // nothing written.
                    mySqlCommand1.Parameters.Add("@dt", SqlDbType.DateTime).Value = user.dt;
                    mySqlCommand1.Parameters.Add("@unite", SqlDbType.NVarChar, 512).Value = user.unite ?? "";
                    // Size -1 declares the parameter as nvarchar(max), so the parameter puts no
                    // length limit on Objet.
                    mySqlCommand1.Parameters.Add("@Objet", SqlDbType.NVarChar, -1).Value = user.Objet ?? "";
                    mySqlCommand1.Parameters.Add("@Color", SqlDbType.Int).Value = user.Color;
                    mySqlCommand1.Parameters.Add("@styleText", SqlDbType.Int).Value = user.styleText;
                    // compteur appears only in the WHERE clause. It is the row key and an update
                    // never changes it.
                    mySqlCommand1.Parameters.Add("@compteur", SqlDbType.Int).Value = user.compteur;

                    // The command is created without a connection and is bound here, just before
                    // it runs, to the connection opened above.
                    mySqlCommand1.Connection = myConnection;
                    mySqlCommand1.ExecuteNonQuery();
                    mySqlCommand1.Dispose();
                }
            }
            catch (Exception myException)
            {
                // The message replaces whatever the class-wide error field held before. None of
                // these methods reset it on success, so callers that check it should clear it
                // themselves before a call.
                error = myException.Message;
                AjouteDebugSQL("TORRILORUniteNotable2UpdateSQL: error:" + error);
            }
            finally
            {
                // This runs after success, after a caught exception and after an early return. The
                // state check means Close is only called when Open succeeded, and Dispose runs in
                // every case.
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
        }




        public void TORRILORUniteNotable2DeleteAllSQL()
        {
            // Removes every row of TORRILORUniteNotables2. An empty table just gives zero affected
            // rows and no error.
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    // There is no WHERE clause and no transaction around this and later calls. If
                    // a delete-all is followed by several adds and one add fails, the table stays
                    // as far as the steps got.
                    string queryString1 = "DELETE FROM TORRILORUniteNotables2;";

                    SqlCommand mySqlCommand1 = new SqlCommand(queryString1);
                    mySqlCommand1.Connection = myConnection;
                    mySqlCommand1.ExecuteNonQuery();
                    mySqlCommand1.Dispose();
                }
            }
            catch (Exception myException)
            {
                error = myException.Message;
                AjouteDebugSQL(" TORRILORUniteNotable2DeleteAllSQL: error:" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
        }


        public void TORRILORUniteNotable2DeleteSQL(int id)
        {
            // Deletes only the TORRILORUniteNotables2 row keyed by id. An id that matches nothing
            // deletes nothing and raises no error.
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string queryString1 = "DELETE FROM TORRILORUniteNotables2 WHERE (((TORRILORUniteNotables2.compteur)=@id));";


                    SqlCommand mySqlCommand1 = new SqlCommand(queryString1);
                    mySqlCommand1.Connection = myConnection;
                    // id is bound as an int parameter, not placed into the SQL text, so its value
                    // cannot change the statement.
                    mySqlCommand1.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    mySqlCommand1.ExecuteNonQuery();
                    mySqlCommand1.Dispose();
                }
            }
            catch (Exception myException)
            {
                error = myException.Message;
                AjouteDebugSQL(" TORRILORUniteNotable2DeleteSQ: error:" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
        }

        public void TORRILORUniteNotable2AddSQL(TORRILORUniteNotable user)
        {
            // Inserts a new row into TORRILORUniteNotables2, then asks the session for the
            // identity the database assigned. It stores that identity in user.compteur so later
            // update and delete calls can find the row.
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    // The connection is opened before the empty-name check below, so that early
                    // return still goes through finally and closes it.
                    myConnection.Open();

                    // no empty name in database
                    if (user.Name == "")
                        return;

                    // The guard above rejects only an exact empty string. Name = "" inserts
                    // nothing and leaves compteur unchanged. Name = null passes the guard and is
                    // stored as '' by the ?? below, so a row with an empty name can still appear.
                    // myorder is not in this column list, so it gets whatever default the table
                    // defines.
                    string queryString1 = "INSERT INTO TORRILORUniteNotables2([Name],[Color],[styleText],[dt],[unite],[Objet]) VALUES (";
                    queryString1 = queryString1 + "@Name";
                    queryString1 = queryString1 + ",@Color";
                    queryString1 = queryString1 + ",@styleText";
                    queryString1 = queryString1 + ",@dt";
                    queryString1 = queryString1 + ",@unite";
                    queryString1 = queryString1 + ",@Objet";
                    queryString1 = queryString1 + ");";

                    SqlCommand mySqlCommand1 = new SqlCommand(queryString1);
                    // SqlClient binds parameters by name, so their order here does not have to
                    // match the column list above.
                    mySqlCommand1.Parameters.Add("@Name", SqlDbType.NVarChar, 255).Value = user.Name ?? "";
                    mySqlCommand1.Parameters.Add("@Color", SqlDbType.Int).Value = user.Color;
                    mySqlCommand1.Parameters.Add("@styleText", SqlDbType.Int).Value = user.styleText;
                    mySqlCommand1.Parameters.Add("@dt", SqlDbType.DateTime).Value = user.dt;
                    mySqlCommand1.Parameters.Add("@unite", SqlDbType.NVarChar, 512).Value = user.unite ?? "";
                    mySqlCommand1.Parameters.Add("@Objet", SqlDbType.NVarChar, -1).Value = user.Objet ?? "";

                    mySqlCommand1.Connection = myConnection;
                    // If this INSERT throws, control jumps to catch, the identity query below
                    // never runs and user.compteur keeps its previous value.
                    mySqlCommand1.ExecuteNonQuery();

                    // This must run on the same open connection, right after the INSERT.
                    // @@IDENTITY returns the last identity value generated in the current session,
                    // which ends when the connection closes. The reused command still carries the
                    // insert parameters, and the SELECT ignores them.
                    queryString1 = "Select @@Identity";
                    mySqlCommand1.CommandText = queryString1;
                    // The identity comes back as a numeric value and Convert.ToInt32 narrows it to
                    // int. For example, if the insert generated identity 42, user.compteur becomes
                    // 42 and the caller's object now matches the stored row.
                    user.compteur = Convert.ToInt32(mySqlCommand1.ExecuteScalar());         // pour la récuppération du compteur

                    mySqlCommand1.Dispose();
                }
            }
            catch (Exception myException)
            {
                error = myException.Message;
                AjouteDebugSQL(" TORRILORUniteNotable2AddSQL: error:" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
        }







        //read from databse
        public List<TORRILORUniteNotable> getTORRILORUniteNotables3SQL(int id)
        {
            // res is created before the try, so the caller always gets a list. It is empty when
            // nothing matched or the connection failed. It can be partial when a read fails
            // partway, because rows already added stay in it.
            List<TORRILORUniteNotable> res = new List<TORRILORUniteNotable>();
            SqlConnection myConnection = null;
            try
            {
                // Readers use the separate read connection string, unlike the add, update and
                // delete methods.
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string queryString1;
                    // id 0 means every row. For example, id = 0 returns all of
                    // TORRILORUniteNotables3 sorted by myorder, while id = 7 returns at most the
                    // row whose compteur is 7. A row whose compteur is 0 cannot be fetched on its
                    // own.
                    if (id == 0)
                    {
                        queryString1 = "SELECT * FROM TORRILORUniteNotables3 ORDER BY TORRILORUniteNotables3.myorder;";

                    }
                    else
                    {
                        queryString1 = "SELECT * FROM TORRILORUniteNotables3 WHERE (((TORRILORUniteNotables3.compteur)=@id));";
                    }
                    SqlCommand mySqlCommand1 = new SqlCommand(queryString1);
                    mySqlCommand1.Connection = myConnection;
                    // The @id parameter is added only when the query text refers to it.
                    if (id != 0)
                        mySqlCommand1.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    SqlDataReader myReader1 = mySqlCommand1.ExecuteReader();
                    while (myReader1.Read())
                    {
                        TORRILORUniteNotable m = new TORRILORUniteNotable();
                        // SELECT * columns are read by position, so the table's column order must
                        // be compteur, Name, dt, unite, Objet, Color, styleText, myorder.
                        // Inserting or reordering columns would shift every mapping or make a Get
                        // call throw. A NULL column leaves the object's default value in place.
                        if (!myReader1.IsDBNull(0)) m.compteur = myReader1.GetInt32(0);
                        if (!myReader1.IsDBNull(1)) m.Name = myReader1.GetString(1);
                        if (!myReader1.IsDBNull(2)) m.dt = myReader1.GetDateTime(2);
                        if (!myReader1.IsDBNull(3)) m.unite = myReader1.GetString(3);
                        if (!myReader1.IsDBNull(4)) m.Objet = myReader1.GetString(4);
                        if (!myReader1.IsDBNull(5)) m.Color = myReader1.GetInt32(5);
                        if (!myReader1.IsDBNull(6)) m.styleText = myReader1.GetInt32(6);
                        // Ordinal 7 is myorder, the column the list is sorted by. It fills the
                        // object's order field, which this table's update and add methods write
                        // back.
                        if (!myReader1.IsDBNull(7)) m.order = myReader1.GetInt32(7);
                        res.Add(m);
                    }
                    // The reader is closed before the connection closes in finally. If an
                    // exception hits inside the loop, these calls are skipped and only the
                    // connection cleanup in finally runs.
                    myReader1.Close();
                    myReader1.Dispose();
                    mySqlCommand1.Dispose();

                }
            }
            catch (Exception myException)
            {
                error = myException.Message;
                AjouteDebugSQL("getTORRILORUniteNotables3SQL: error=" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
            return res;
        }

        public void TORRILORUniteNotable3UpdateSQL(TORRILORUniteNotable user)
        {
            // Works like the table-2 update but also writes myorder from user.order. To save a new
            // position, set order on an object with the right compteur and pass it here.
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();


                    string queryString1 = "UPDATE TORRILORUniteNotables3 SET ";
                    queryString1 = queryString1 + "TORRILORUniteNotables3.[Name]=@Name";
                    queryString1 = queryString1 + ",TORRILORUniteNotables3.[dt]=@dt";
                    queryString1 = queryString1 + ",TORRILORUniteNotables3.[unite]=@unite";
                    queryString1 = queryString1 + ",TORRILORUniteNotables3.[Objet]=@objet";
                    queryString1 = queryString1 + ",TORRILORUniteNotables3.[Color]=@Color";
                    queryString1 = queryString1 + ",TORRILORUniteNotables3.[styleText]=@styleText";
                    queryString1 = queryString1 + ",TORRILORUniteNotables3.[myorder]=@order";
                    queryString1 = queryString1 + " WHERE ((TORRILORUniteNotables3.compteur)=@compteur);";

                    // Logs the complete statement text before it runs, without parameter values.
                    AjouteDebugSQL("FloorsUpdateSQL:" + queryString1);

                    SqlCommand mySqlCommand1 = new SqlCommand(queryString1);

                    mySqlCommand1.Parameters.Add("@Name", SqlDbType.NVarChar, 255).Value = user.Name ?? "";
                    mySqlCommand1.Parameters.Add("@dt", SqlDbType.DateTime).Value = user.dt;
                    mySqlCommand1.Parameters.Add("@unite", SqlDbType.NVarChar, 512).Value = user.unite ?? "";
                    mySqlCommand1.Parameters.Add("@Objet", SqlDbType.NVarChar, -1).Value = user.Objet ?? "";
                    mySqlCommand1.Parameters.Add("@Color", SqlDbType.Int).Value = user.Color;
                    mySqlCommand1.Parameters.Add("@styleText", SqlDbType.Int).Value = user.styleText;
                    // @order feeds the myorder column that getTORRILORUniteNotables3SQL sorts by
                    // when called with id 0. For example, orders 1, 2, 3 come back in that
                    // sequence.
                    mySqlCommand1.Parameters.Add("@order", SqlDbType.Int).Value = user.order;
                    mySqlCommand1.Parameters.Add("@compteur", SqlDbType.Int).Value = user.compteur;

                    mySqlCommand1.Connection = myConnection;
                    mySqlCommand1.ExecuteNonQuery();
                    mySqlCommand1.Dispose();
                }
            }
            catch (Exception myException)
            {
                error = myException.Message;
                AjouteDebugSQL("TORRILORUniteNotableUpdate3SQL: error:" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
        }




        public void TORRILORUniteNotable3DeleteAllSQL()
        {
            // Empties TORRILORUniteNotables3 with one unconditional DELETE on its own connection.
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    // Identity values are not reset by this DELETE, so rows added afterwards get
                    // new compteur values, not reused ones.
                    string queryString1 = "DELETE FROM TORRILORUniteNotables3;";

                    SqlCommand mySqlCommand1 = new SqlCommand(queryString1);
                    mySqlCommand1.Connection = myConnection;
                    mySqlCommand1.ExecuteNonQuery();
                    mySqlCommand1.Dispose();
                }
            }
            catch (Exception myException)
            {
                error = myException.Message;
                AjouteDebugSQL(" TORRILORUniteNotable3DeleteAllSQL: error:" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
        }


        public void TORRILORUniteNotable3DeleteSQL(int id)
        {
            // Removes the single TORRILORUniteNotables3 row whose compteur equals id. Zero
            // matching rows is not treated as an error.
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string queryString1 = "DELETE FROM TORRILORUniteNotables3 WHERE (((TORRILORUniteNotables3.compteur)=@id));";


                    SqlCommand mySqlCommand1 = new SqlCommand(queryString1);
                    mySqlCommand1.Connection = myConnection;
                    // The key is bound as an int parameter, as in the other delete methods.
                    mySqlCommand1.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    mySqlCommand1.ExecuteNonQuery();
                    mySqlCommand1.Dispose();
                }
            }
            catch (Exception myException)
            {
                error = myException.Message;
                AjouteDebugSQL(" TORRILORUniteNotable3DeleteSQ: error:" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
        }

        public void TORRILORUniteNotable3AddSQL(TORRILORUniteNotable user)
        {
            // Inserts into TORRILORUniteNotables3, including myorder, and then reads the session
            // identity into user.compteur, like the table-2 add.
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    // As in the other add methods, an empty Name returns after Open, and finally
                    // still closes the connection.
                    myConnection.Open();

                    // no empty name in database
                    if (user.Name == "")
                        return;

                    string queryString1 = "INSERT INTO TORRILORUniteNotables3([Name],[Color],[styleText],[myorder],[dt],[unite],[Objet]) VALUES (";
                    queryString1 = queryString1 + "@Name";
                    queryString1 = queryString1 + ",@Color";
                    queryString1 = queryString1 + ",@styleText";
                    // The parameter is named @myorder here and @order in the update. Both are
                    // bound by name to user.order, so either name works as long as the SQL text
                    // and the Parameters.Add call agree.
                    queryString1 = queryString1 + ",@myorder";
                    queryString1 = queryString1 + ",@dt";
                    queryString1 = queryString1 + ",@unite";
                    queryString1 = queryString1 + ",@Objet";
                    queryString1 = queryString1 + ");";

                    SqlCommand mySqlCommand1 = new SqlCommand(queryString1);
                    mySqlCommand1.Parameters.Add("@Name", SqlDbType.NVarChar, 255).Value = user.Name ?? "";
                    mySqlCommand1.Parameters.Add("@Color", SqlDbType.Int).Value = user.Color;
                    mySqlCommand1.Parameters.Add("@styleText", SqlDbType.Int).Value = user.styleText;
                    mySqlCommand1.Parameters.Add("@myorder", SqlDbType.Int).Value = user.order;
                    mySqlCommand1.Parameters.Add("@dt", SqlDbType.DateTime).Value = user.dt;
                    mySqlCommand1.Parameters.Add("@unite", SqlDbType.NVarChar, 512).Value = user.unite ?? "";
                    mySqlCommand1.Parameters.Add("@Objet", SqlDbType.NVarChar, -1).Value = user.Objet ?? "";

                    mySqlCommand1.Connection = myConnection;
                    // The insert must finish before the identity query below, which reads the
                    // value this statement generated.
                    mySqlCommand1.ExecuteNonQuery();

                    queryString1 = "Select @@Identity";
                    mySqlCommand1.CommandText = queryString1;
                    // For example, if the insert produced identity 15, user.compteur becomes 15.
                    // The caller's object can then be passed straight to
                    // TORRILORUniteNotable3UpdateSQL or TORRILORUniteNotable3DeleteSQL.
                    user.compteur = Convert.ToInt32(mySqlCommand1.ExecuteScalar());         // pour la récuppération du compteur

                    mySqlCommand1.Dispose();
                }
            }
            catch (Exception myException)
            {
                error = myException.Message;
                AjouteDebugSQL(" TORRILORUniteNotable3AddSQL: error:" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
        }




        //read from databse
        public List<TORRILORUniteNotable> getTORRILORUniteNotables4SQL(int id)
        {
            // Same read as getTORRILORUniteNotables3SQL, but against TORRILORUniteNotables4. id 0
            // returns all rows ordered by myorder; any other id returns at most the row with that
            // compteur.
            List<TORRILORUniteNotable> res = new List<TORRILORUniteNotable>();
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string queryString1;
                    if (id == 0)
                    {
                        queryString1 = "SELECT * FROM TORRILORUniteNotables4 ORDER BY TORRILORUniteNotables4.myorder;";

                    }
                    else
                    {
                        queryString1 = "SELECT * FROM TORRILORUniteNotables4 WHERE (((TORRILORUniteNotables4.compteur)=@id));";
                    }
                    SqlCommand mySqlCommand1 = new SqlCommand(queryString1);
                    mySqlCommand1.Connection = myConnection;
                    // The parameter is attached only for the single-row query, which is the only
                    // one that names @id.
                    if (id != 0)
                        mySqlCommand1.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    SqlDataReader myReader1 = mySqlCommand1.ExecuteReader();
                    while (myReader1.Read())
                    {
                        TORRILORUniteNotable m = new TORRILORUniteNotable();
                        // Ordinals 0 to 7 map to compteur, Name, dt, unite, Objet, Color,
                        // styleText and myorder. This matches the table-3 reader, so the two
                        // tables must keep the same column layout.
                        if (!myReader1.IsDBNull(0)) m.compteur = myReader1.GetInt32(0);
                        if (!myReader1.IsDBNull(1)) m.Name = myReader1.GetString(1);
                        if (!myReader1.IsDBNull(2)) m.dt = myReader1.GetDateTime(2);
                        if (!myReader1.IsDBNull(3)) m.unite = myReader1.GetString(3);
                        if (!myReader1.IsDBNull(4)) m.Objet = myReader1.GetString(4);
                        if (!myReader1.IsDBNull(5)) m.Color = myReader1.GetInt32(5);
                        if (!myReader1.IsDBNull(6)) m.styleText = myReader1.GetInt32(6);
                        if (!myReader1.IsDBNull(7)) m.order = myReader1.GetInt32(7);
                        res.Add(m);
                    }
                    myReader1.Close();
                    myReader1.Dispose();
                    mySqlCommand1.Dispose();

                }
            }
            catch (Exception myException)
            {
                error = myException.Message;
                AjouteDebugSQL("getTORRILORUniteNotables4SQL: error=" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
            return res;
        }

        public void TORRILORUniteNotable4UpdateSQL(TORRILORUniteNotable user)
        {
            // Writes Name, dt, unite, Objet, Color, styleText and myorder to the
            // TORRILORUniteNotables4 row keyed by user.compteur. A compteur with no matching row
            // changes nothing.
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();


                    string queryString1 = "UPDATE TORRILORUniteNotables4 SET ";
                    queryString1 = queryString1 + "TORRILORUniteNotables4.[Name]=@Name";
                    queryString1 = queryString1 + ",TORRILORUniteNotables4.[dt]=@dt";
                    queryString1 = queryString1 + ",TORRILORUniteNotables4.[unite]=@unite";
                    queryString1 = queryString1 + ",TORRILORUniteNotables4.[Objet]=@objet";
                    queryString1 = queryString1 + ",TORRILORUniteNotables4.[Color]=@Color";
                    queryString1 = queryString1 + ",TORRILORUniteNotables4.[styleText]=@styleText";
                    queryString1 = queryString1 + ",TORRILORUniteNotables4.[myorder]=@order";
                    queryString1 = queryString1 + " WHERE ((TORRILORUniteNotables4.compteur)=@compteur);";

                    AjouteDebugSQL("FloorsUpdateSQL:" + queryString1);

                    SqlCommand mySqlCommand1 = new SqlCommand(queryString1);

                    mySqlCommand1.Parameters.Add("@Name", SqlDbType.NVarChar, 255).Value = user.Name ?? "";
                    mySqlCommand1.Parameters.Add("@dt", SqlDbType.DateTime).Value = user.dt;
                    mySqlCommand1.Parameters.Add("@unite", SqlDbType.NVarChar, 512).Value = user.unite ?? "";
                    mySqlCommand1.Parameters.Add("@Objet", SqlDbType.NVarChar, -1).Value = user.Objet ?? "";
                    mySqlCommand1.Parameters.Add("@Color", SqlDbType.Int).Value = user.Color;
                    mySqlCommand1.Parameters.Add("@styleText", SqlDbType.Int).Value = user.styleText;
                    // order is saved here, unlike the table-2 update, so a reordering done on the
                    // objects persists for this table.
                    mySqlCommand1.Parameters.Add("@order", SqlDbType.Int).Value = user.order;
                    mySqlCommand1.Parameters.Add("@compteur", SqlDbType.Int).Value = user.compteur;

                    mySqlCommand1.Connection = myConnection;
                    mySqlCommand1.ExecuteNonQuery();
                    mySqlCommand1.Dispose();
                }
            }
            catch (Exception myException)
            {
                error = myException.Message;
                AjouteDebugSQL("TORRILORUniteNotable4UpdateSQL: error:" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
        }




        public void TORRILORUniteNotable4DeleteAllSQL()
        {
            // Deletes all rows of TORRILORUniteNotables4. Failures are only logged, so after a
            // call the table may still hold its rows.
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string queryString1 = "DELETE FROM TORRILORUniteNotables4;";

                    SqlCommand mySqlCommand1 = new SqlCommand(queryString1);
                    mySqlCommand1.Connection = myConnection;
                    mySqlCommand1.ExecuteNonQuery();
                    mySqlCommand1.Dispose();
                }
            }
            catch (Exception myException)
            {
                error = myException.Message;
                AjouteDebugSQL(" TORRILORUniteNotable4DeleteAllSQL: error:" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
        }


        public void TORRILORUniteNotable4DeleteSQL(int id)
        {
            // Deletes one TORRILORUniteNotables4 row by compteur. An unknown id deletes nothing.
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string queryString1 = "DELETE FROM TORRILORUniteNotables4 WHERE (((TORRILORUniteNotables4.compteur)=@id));";


                    SqlCommand mySqlCommand1 = new SqlCommand(queryString1);
                    mySqlCommand1.Connection = myConnection;
                    mySqlCommand1.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    mySqlCommand1.ExecuteNonQuery();
                    mySqlCommand1.Dispose();
                }
            }
            catch (Exception myException)
            {
                error = myException.Message;
                AjouteDebugSQL(" TORRILORUniteNotable4DeleteSQ: error:" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
        }

        public void TORRILORUniteNotable4AddSQL(TORRILORUniteNotable user)
        {
            // Adds a row to TORRILORUniteNotables4, including myorder, and puts the new identity
            // in user.compteur. An empty Name skips the insert.
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    // no empty name in database
                    if (user.Name == "")
                        return;

                    string queryString1 = "INSERT INTO TORRILORUniteNotables4([Name],[Color],[styleText],[myorder],[dt],[unite],[Objet]) VALUES (";
                    queryString1 = queryString1 + "@Name";
                    queryString1 = queryString1 + ",@Color";
                    queryString1 = queryString1 + ",@styleText";
                    queryString1 = queryString1 + ",@myorder";
                    queryString1 = queryString1 + ",@dt";
                    queryString1 = queryString1 + ",@unite";
                    queryString1 = queryString1 + ",@Objet";
                    queryString1 = queryString1 + ");";

                    SqlCommand mySqlCommand1 = new SqlCommand(queryString1);
                    mySqlCommand1.Parameters.Add("@Name", SqlDbType.NVarChar, 255).Value = user.Name ?? "";
                    mySqlCommand1.Parameters.Add("@Color", SqlDbType.Int).Value = user.Color;
                    mySqlCommand1.Parameters.Add("@styleText", SqlDbType.Int).Value = user.styleText;
                    mySqlCommand1.Parameters.Add("@myorder", SqlDbType.Int).Value = user.order;
                    mySqlCommand1.Parameters.Add("@dt", SqlDbType.DateTime).Value = user.dt;
                    mySqlCommand1.Parameters.Add("@unite", SqlDbType.NVarChar, 512).Value = user.unite ?? "";
                    mySqlCommand1.Parameters.Add("@Objet", SqlDbType.NVarChar, -1).Value = user.Objet ?? "";

                    mySqlCommand1.Connection = myConnection;
                    // The identity query below depends on this insert having run in the same
                    // session.
                    mySqlCommand1.ExecuteNonQuery();

                    queryString1 = "Select @@Identity";
                    mySqlCommand1.CommandText = queryString1;
                    // If the insert created identity 9, user.compteur becomes 9. If it failed, the
                    // catch block runs and compteur is left untouched.
                    user.compteur = Convert.ToInt32(mySqlCommand1.ExecuteScalar());         // pour la récuppération du compteur

                    mySqlCommand1.Dispose();
                }
            }
            catch (Exception myException)
            {
                error = myException.Message;
                AjouteDebugSQL(" TORRILORUniteNotable4AddSQL: error:" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
        }




        public DateTime CCFgetModifiedTimeSQL()
        {
            // 1900-01-01 is returned when TORRILOR has no rows or any error occurs, so a caller
            // can compare against it to tell that no timestamp is stored.
            DateTime res = new DateTime(1900, 1, 1);
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string queryString1;
                    // Sorting by dt descending puts the newest row first. Only that row is read,
                    // so extra rows in TORRILOR do not change the result.
                    queryString1 = "SELECT * FROM TORRILOR ORDER BY TORRILOR.dt DESC;";
                    SqlCommand mySqlCommand1 = new SqlCommand(queryString1);
                    mySqlCommand1.Connection = myConnection;
                    SqlDataReader myReader1 = mySqlCommand1.ExecuteReader();
                    if (myReader1.Read())
                    {
                        // Ordinal 1 is read as the timestamp with no DBNull check. A NULL there
                        // throws, the catch runs, and the method returns 1900-01-01.
                        res = myReader1.GetDateTime(1);
                    }
                    myReader1.Close();
                    myReader1.Dispose();
                    mySqlCommand1.Dispose();
                }
            }
            catch (Exception myException)
            {
                error = myException.Message;
                AjouteDebugSQL("CCFgetModifiedTimeSQL: error=" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
            return res;
        }


        // save in db
        public void CCFsetModifiedTimeSQL()
        {
            // Stamps the current local time into TORRILOR, inserting a row the first time and
            // otherwise updating the newest row. CCFgetModifiedTimeSQL reads the same newest-first
            // ordering, so it sees the value written here.
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionString);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string queryString1;

                    // find last record
                    bool newFile = true;
                    // This stays 0 if the newest row's key column is NULL. The update below then
                    // targets compteur 0.
                    int lastCompteur = 0;
                    // Same newest-first query as the reader. Only the first row's compteur at
                    // ordinal 0 is kept.
                    queryString1 = "SELECT * FROM TORRILOR ORDER BY TORRILOR.dt DESC;";
                    SqlCommand mySqlCommand1 = new SqlCommand(queryString1);
                    mySqlCommand1.Connection = myConnection;
                    SqlDataReader myReader1 = mySqlCommand1.ExecuteReader();
                    if (myReader1.Read())
                    {
                        newFile = false;
                        if (!myReader1.IsDBNull(0)) lastCompteur = myReader1.GetInt32(0);
                    }
                    // The reader must be closed here because the INSERT or UPDATE below uses the
                    // same connection. A SqlConnection without multiple active result sets cannot
                    // run another command while a reader is open.
                    myReader1.Close();
                    myReader1.Dispose();
                    mySqlCommand1.Dispose();

                    // newFile is still true only when the SELECT returned no rows at all.
                    if (newFile == true)
                    {
                        // create
                        queryString1 = "INSERT INTO TORRILOR([dt]) VALUES (";
                        queryString1 = queryString1 + "@dt";
                        queryString1 = queryString1 + ");";

                        SqlCommand mySqlCommand = new SqlCommand(queryString1);
                        // DateTime.Now is local time, not UTC, and the reader returns it
                        // unchanged.
                        mySqlCommand.Parameters.Add("@dt", SqlDbType.DateTime).Value = DateTime.Now;

                        mySqlCommand.Connection = myConnection;
                        mySqlCommand.ExecuteNonQuery();
                    }
                    else
                    {
                        // update
                        queryString1 = "UPDATE TORRILOR SET ";
                        queryString1 = queryString1 + "TORRILOR.[dt]=@dt";
                        queryString1 = queryString1 + " WHERE ((TORRILOR.compteur)=@compteur);";


                        // Only the newest row is updated. Older TORRILOR rows, if any, keep their
                        // old dt and do not affect the value read back.
                        SqlCommand mySqlCommand = new SqlCommand(queryString1);
                        mySqlCommand.Parameters.Add("@dt", SqlDbType.DateTime).Value = DateTime.Now;
                        // lastCompteur is the key of the row the SELECT found first, so the update
                        // overwrites the timestamp the reader would have returned.
                        mySqlCommand.Parameters.Add("@compteur", SqlDbType.Int).Value = lastCompteur;

                        mySqlCommand.Connection = myConnection;
                        mySqlCommand.ExecuteNonQuery();
                        mySqlCommand.Dispose();
                    }
                }
            }
            catch (Exception myException)
            {
                error = myException.Message;
                AjouteDebugSQL(" CCFsetModifiedTimeSQL: error:" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }

        }



        // read sites
        public List<TORRIDORSite> getTORRIDORSitesSQL(int id)
        {
            // Sites are returned as a list, even for a single id. It is empty when nothing matches
            // or on error, and partial if reading fails midway.
            List<TORRIDORSite> res = new List<TORRIDORSite>();
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(myConnectionStringRead);
                if (myConnection != null)
                {
                    myConnection.Open();

                    string queryString1;
                    SqlCommand mySqlCommand1;

                    // all
                    if (id == 0)
                    {
                        // id 0 returns every site sorted by Name.
                        queryString1 = "SELECT * FROM TORRIDORSites ORDER BY TORRIDORSites.Name;";
                        mySqlCommand1 = new SqlCommand(queryString1);
                        mySqlCommand1.Connection = myConnection;
                    }
                    //only one element
                    else
                    {
                        // A non-zero id selects only the site with that compteur, so the list has
                        // zero or one entry, assuming compteur is unique.
                        queryString1 = "SELECT * FROM TORRIDORSites WHERE (((TORRIDORSites.compteur)=@id));";
                        mySqlCommand1 = new SqlCommand(queryString1);
                        mySqlCommand1.Connection = myConnection;
                        mySqlCommand1.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    }
                    // Both branches leave mySqlCommand1 with its connection set, so a single
                    // reader call serves either query.
                    SqlDataReader myReader1 = mySqlCommand1.ExecuteReader();
                    while (myReader1.Read())
                    {
                        TORRIDORSite m = new TORRIDORSite();
                        // Ten columns are read by position: compteur, Name, Centre, Designation,
                        // Centre1, fermetures, jour, specialite, horaire, telephone. Apart from
                        // compteur, all are expected to be strings. A NULL column leaves the field
                        // at its default.
                        if (!myReader1.IsDBNull(0)) m.compteur = myReader1.GetInt32(0);
                        if (!myReader1.IsDBNull(1)) m.Name = myReader1.GetString(1);
                        if (!myReader1.IsDBNull(2)) m.Centre = myReader1.GetString(2);
                        if (!myReader1.IsDBNull(3)) m.Designation = myReader1.GetString(3);
                        if (!myReader1.IsDBNull(4)) m.Centre1 = myReader1.GetString(4);
                        if (!myReader1.IsDBNull(5)) m.fermetures = myReader1.GetString(5);
                        if (!myReader1.IsDBNull(6)) m.jour = myReader1.GetString(6);
                        if (!myReader1.IsDBNull(7)) m.specialite = myReader1.GetString(7);
                        if (!myReader1.IsDBNull(8)) m.horaire = myReader1.GetString(8);
                        if (!myReader1.IsDBNull(9)) m.telephone = myReader1.GetString(9);
                        res.Add(m);
                    }
                    myReader1.Close();
                    myReader1.Dispose();
                    mySqlCommand1.Dispose();

                }
            }
            catch (Exception myException)
            {
                error = myException.Message;
                // Errors from this method are logged under the getTORRILORUniteNotablesSQL label,
                // which is the text to search for in the debug log.
                AjouteDebugSQL("getTORRILORUniteNotablesSQL: error=" + error);
            }
            finally
            {
                if (myConnection != null)
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                    myConnection.Dispose();
                }
            }
            return res;
        }


        // read only one by its ID
        public TORRIDORSite getTORRIDORSitesOnlyOneSQL(SqlConnection myConnection,int id)
        {
            // The caller owns the connection: it must already be open, and this method never
            // opens, closes or disposes it. That allows several lookups on one connection. res
            // stays null when no row matches.
            TORRIDORSite res = null;
            try
            {
                string queryString1;
                SqlCommand mySqlCommand1;

                queryString1 = "SELECT * FROM TORRIDORSites WHERE (((TORRIDORSites.compteur)=@id));";
                mySqlCommand1 = new SqlCommand(queryString1);
                // If myConnection is null or closed, ExecuteReader throws, the catch records the
                // message and null is returned.
                mySqlCommand1.Connection = myConnection;
                mySqlCommand1.Parameters.Add("@id", SqlDbType.Int).Value = id;
                SqlDataReader myReader1 = mySqlCommand1.ExecuteReader();
                // If several rows share the id, each pass replaces res, so the last row read is
                // returned.
                while (myReader1.Read())
                {
                    res = new TORRIDORSite();
                    if (!myReader1.IsDBNull(0)) res.compteur = myReader1.GetInt32(0);
                    if (!myReader1.IsDBNull(1)) res.Name = myReader1.GetString(1);
                    if (!myReader1.IsDBNull(2)) res.Centre = myReader1.GetString(2);
                    if (!myReader1.IsDBNull(3)) res.Designation = myReader1.GetString(3);
                    if (!myReader1.IsDBNull(4)) res.Centre1 = myReader1.GetString(4);
                    if (!myReader1.IsDBNull(5)) res.fermetures = myReader1.GetString(5);
                    if (!myReader1.IsDBNull(6)) res.jour = myReader1.GetString(6);
                    if (!myReader1.IsDBNull(7)) res.specialite = myReader1.GetString(7);
                    if (!myReader1.IsDBNull(8)) res.horaire = myReader1.GetString(8);
                    if (!myReader1.IsDBNull(9)) res.telephone = myReader1.GetString(9);
                }
                // Closing the reader frees the caller's still-open connection for its next
                // command.
                myReader1.Close();
                myReader1.Dispose();
                mySqlCommand1.Dispose();
            }

            catch (Exception myException)
            {
                // The error is recorded as in the other methods. res is then null, or a partly
                // filled site if the failure happened while reading its columns, and that value is
                // returned.
                error = myException.Message;
                AjouteDebugSQL("getTORRILORUniteNotablesSQL: error=" + error);
            }
            return res;
        }


    }
}
