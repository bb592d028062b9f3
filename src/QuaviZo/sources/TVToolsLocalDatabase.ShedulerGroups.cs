/*
 * Reads and writes schedule groups, their attached items and the company list in a SQL Server
 * Compact database, as part of the TVToolsLocalDatabase class. Groups form a tree: a row's level
 * column holds the compteur of its parent, with 0 at the top. Deletion walks down that tree
 * through the level column before removing a group. A group's items live in ScheduleElementItems
 * under an SEID equal to the negated group compteur. Most methods open their own connection, using
 * myConnectionStringRead for queries and myConnectionString for writes, put any exception message
 * in the shared error field and close the connection in finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.Web;

using System.Net.NetworkInformation;

using System.Drawing.Imaging;

using System.Windows.Forms;

namespace QuaviZo.sources
{
  public partial class TVToolsLocalDatabase
{
    /// <summary>
    /// Returns the ScheduleGroups row whose compteur equals ID, or null when no row matches or the
    /// query throws. Columns are read by position 0 to 9, so the table's column order must match
    /// the assignments below. A NULL column leaves that field at the value ScheduleGroups gives it
    /// on construction.
    /// </summary>
    public ScheduleGroups getScheduleGroupsCE(int ID)
    {
      ScheduleGroups dirItem = null;
      System.Data.SqlServerCe.SqlCeConnection myConnection = null;
      // Masking with Int32.MaxValue keeps the start tick non-negative. Subtracting it from a
      // second masked read gives elapsed milliseconds, as long as the counter does not wrap
      // between the two reads.
      int tickCount = System.Environment.TickCount & Int32.MaxValue;
      try
      {
        myConnection = new SqlCeConnection(myConnectionStringRead);
        if (myConnection != null)
        {
          myConnection.Open();
          // The ID is placed straight into the SQL text as an integer. If several rows matched,
          // only the first one in name order would be read.
          string sql = "SELECT * FROM ScheduleGroups WHERE (((ScheduleGroups.compteur)=" + ID.ToString() + ")) ORDER BY ScheduleGroups.name;";

          SqlCeCommand myCommand = new SqlCeCommand(sql);
          myCommand.Connection = myConnection;
          SqlCeDataReader myReader = myCommand.ExecuteReader();
          // on va récupérer les données
          if (myReader.Read())
          {
            // The object is created only when a row exists, which is how the method signals "not
            // found" with null.
            dirItem = new ScheduleGroups();

            // Column 0 is the row id (compteur), column 1 the parent id (level), column 3 the
            // owning company, and column 4 the type (1 marks a folder, as used on insert and
            // delete).
            if (!myReader.IsDBNull(0))
              dirItem.compteur = myReader.GetInt32(0);
            if (!myReader.IsDBNull(1))
              dirItem.level = myReader.GetInt32(1);
            if (!myReader.IsDBNull(2))
              dirItem.name = myReader.GetString(2);
            if (!myReader.IsDBNull(3))
              dirItem.company_ID = myReader.GetInt32(3);

            if (!myReader.IsDBNull(4))
              dirItem.dirType = myReader.GetInt32(4);
            if (!myReader.IsDBNull(5))
              dirItem._duration = myReader.GetInt32(5);
            if (!myReader.IsDBNull(6))
              dirItem.title = myReader.GetString(6);
            if (!myReader.IsDBNull(7))
              dirItem.description = myReader.GetString(7);
            if (!myReader.IsDBNull(8))
              dirItem.paramSEI = myReader.GetString(8);
            if (!myReader.IsDBNull(9))
              dirItem.condSEI = myReader.GetString(9);

          }
          //close the reader
          myReader.Close();
          // The reader is closed here, before the finally block closes the connection it reads
          // from.
          myReader.Dispose();

        }
      }
      catch (Exception e)
      {
        // If a read throws after the object was created, the partly filled dirItem is still
        // returned, with error holding the message.
        error = e.Message;
        TVT.AjouteDebug("getScheduleGroupsCE error=" + error);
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
        int delai = (System.Environment.TickCount & Int32.MaxValue) - tickCount;
        TVT.AjouteDebug("getScheduleGroupsList: duration of SQL: " + delai.ToString() + "ms");
      }
      return dirItem;
    }


    /// <summary>
    /// Returns every group of one company, ordered by name. When the company has none, a top-level
    /// folder named "Groups" is inserted and returned as the single entry. If that insert throws,
    /// the list comes back empty and error holds the message.
    /// </summary>
    public List<ScheduleGroups> getScheduleGroupsListCE(int company_ID)
    {
      List<ScheduleGroups> dirItemList = new List<ScheduleGroups>();
      System.Data.SqlServerCe.SqlCeConnection myConnection = null;
      int tickCount = System.Environment.TickCount & Int32.MaxValue;
      try
      {
        myConnection = new SqlCeConnection(myConnectionStringRead);
        if (myConnection != null)
        {
          myConnection.Open();
          string sql = "SELECT * FROM ScheduleGroups WHERE (((ScheduleGroups.company_ID)=" + company_ID.ToString() + ")) ORDER BY ScheduleGroups.name;";

          SqlCeCommand myCommand = new SqlCeCommand(sql);
          myCommand.Connection = myConnection;
          SqlCeDataReader myReader = myCommand.ExecuteReader();
          // on va récupérer les données
          while (myReader.Read())
          {
            // A fresh object is created per row, so each list entry is independent. The column
            // mapping matches getScheduleGroupsCE.
            ScheduleGroups dirItem = new ScheduleGroups();
            if (!myReader.IsDBNull(0))
              dirItem.compteur = myReader.GetInt32(0);
            if (!myReader.IsDBNull(1))
              dirItem.level = myReader.GetInt32(1);
            if (!myReader.IsDBNull(2))
              dirItem.name = myReader.GetString(2);
            if (!myReader.IsDBNull(3))
              dirItem.company_ID = myReader.GetInt32(3);

            if (!myReader.IsDBNull(4))
              dirItem.dirType = myReader.GetInt32(4);
            if (!myReader.IsDBNull(5))
              dirItem._duration = myReader.GetInt32(5);
            if (!myReader.IsDBNull(6))
              dirItem.title = myReader.GetString(6);
            if (!myReader.IsDBNull(7))
              dirItem.description = myReader.GetString(7);
            if (!myReader.IsDBNull(8))
              dirItem.paramSEI = myReader.GetString(8);
            if (!myReader.IsDBNull(9))
              dirItem.condSEI = myReader.GetString(9);

            dirItemList.Add(dirItem);

          }
          //close the reader
          myReader.Close();
          myReader.Dispose();

          // The read connection is closed and replaced by one on myConnectionString, the string
          // that every write in this class uses, before inserting the default root.
          if (dirItemList.Count == 0)
          {
            myConnection.Close();
            myConnection.Dispose();

            myConnection = new SqlCeConnection(this.myConnectionString);
            if (myConnection != null)
            {
              myConnection.Open();
              // The single ? placeholder receives the @name parameter added below. The other
              // values are written as quoted literals.
              sql = "INSERT INTO ScheduleGroups([name],[level],[company_ID],[dirType],[Duration]) VALUES (";

              sql += "?,";

              // Level 0 makes the new row a top-level entry, since children store their parent's
              // compteur in this column.
              sql += "'0',"; // level

              sql += ("'" + company_ID.ToString() + "',"); // company_ID

              // Type 1 marks the root as a folder, so ScheduleGroupsDeleteCE called with type 1 on
              // it would also remove everything below it.
              sql += "'1',"; // type=dossier

              sql += "'0');"; // durée


              myCommand = new SqlCeCommand(sql);

              myCommand.Parameters.Add("@name", SqlDbType.NVarChar, 50).Value = "Groups";

              myCommand.Connection = myConnection;
              myCommand.ExecuteNonQuery();

              // retrouver le compteur
              sql = "Select @@Identity";
              // Reusing the same command and open connection lets @@Identity return the id
              // generated by the INSERT just executed.
              myCommand.CommandText = sql;
              // The in-memory copy mirrors the inserted values. Title, description and the SEI
              // fields are not set and keep their constructor defaults.
              ScheduleGroups dirItem = new ScheduleGroups();
              dirItem.compteur = Convert.ToInt32(myCommand.ExecuteScalar());
              dirItem.level = 0;
              dirItem.name = "Groups";
              dirItem.company_ID = company_ID;
              dirItem.dirType = 1;
              dirItem._duration = 0;

              dirItemList.Add(dirItem);

              myCommand.Dispose();
            }


          }

        }
      }
      catch (Exception e)
      {
        error = e.Message;
        TVT.AjouteDebug("getScheduleGroupsList error=" + error);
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
        int delai = (System.Environment.TickCount & Int32.MaxValue) - tickCount;
        TVT.AjouteDebug("getScheduleGroupsList: duration of SQL: " + delai.ToString() + "ms");
      }
      return dirItemList;
    }

    /// <summary>
    /// Sets the name of the row whose compteur equals id. The new name is passed as a 50-character
    /// NVarChar parameter. Unlike updateModifsScheduleGroupsCE, it is not shortened first. A
    /// non-matching id updates nothing and raises no error.
    /// </summary>
    public void ScheduleGroupsRenameCE(int id, string name)
    {
      System.Data.SqlServerCe.SqlCeConnection myConnection = null;
      int tickCount = System.Environment.TickCount & Int32.MaxValue;
      try
      {
        myConnection = new SqlCeConnection(this.myConnectionString);
        if (myConnection != null)
        {
          myConnection.Open();
          string sql = "UPDATE ScheduleGroups SET ScheduleGroups.[name]=?";
          sql += " WHERE ((ScheduleGroups.compteur)=" + id.ToString() + ");";
          // The logged SQL shows the ? placeholder, not the new name.
          TVT.AjouteDebug("ScheduleGroupsRename:" + sql);
          SqlCeCommand myCommand = new SqlCeCommand(sql);

          myCommand.Parameters.Add("@name", SqlDbType.NVarChar, 50).Value = name;
          myCommand.Connection = myConnection;
          myCommand.ExecuteNonQuery();
          myCommand.Dispose();
        }

      }
      catch (Exception e)
      {
        error = e.Message;
        TVT.AjouteDebug("ScheduleGroupsRename error=" + error);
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
        int delai = (System.Environment.TickCount & Int32.MaxValue) - tickCount;
        TVT.AjouteDebug("ScheduleGroupsRename: duration of SQL: " + delai.ToString() + "ms");
      }
    }

    /// <summary>
    /// Writes name, title, description, paramSEI, condSEI and duration of the row identified by
    /// mi.compteur. Failures are caught, logged and left in error, so the caller gets no exception.
    /// </summary>
    public void updateModifsScheduleGroupsCE(ScheduleGroups mi)
    {
      System.Data.SqlServerCe.SqlCeConnection myConnection = null;
      int tickCount = System.Environment.TickCount & Int32.MaxValue;
      try
      {
        myConnection = new SqlCeConnection(this.myConnectionString);
        if (myConnection != null)
        {
          // The shortened values are stored back into mi, to 50 characters for name and 255 for
          // title and description. The caller's object is therefore changed even if the update
          // later fails.
          mi.name = valideLongueur(mi.name, 50);
          mi.title = valideLongueur(mi.title, 255);
          mi.description = valideLongueur(mi.description, 255);
          myConnection.Open();
          // The ? placeholders are bound by position, so the parameters below must be added in
          // this exact order: name, title, description, paramSEI, condSEI.
          string sql = "UPDATE ScheduleGroups SET name=?,title=?,description=?,paramSEI=?,condSEI=?";
          sql += ",[Duration]='" + mi.duration.ToString() + "'" +
            " WHERE ((ScheduleGroups.[compteur])=" + mi.compteur.ToString() + ");";
          SqlCeCommand myCommand = new SqlCeCommand(sql);

          myCommand.Connection = myConnection;
          // Null and empty strings are both sent as an empty string, so these columns receive ''
          // rather than NULL.
          if (mi.name == null || mi.name == "")
            myCommand.Parameters.Add("@name", SqlDbType.NVarChar, 50).Value = "";
          else
            myCommand.Parameters.Add("@name", SqlDbType.NVarChar, 50).Value = mi.name;

          if (mi.title == null || mi.title == "")
            myCommand.Parameters.Add("@title", SqlDbType.NVarChar, 255).Value = "";
          else
            myCommand.Parameters.Add("@title", SqlDbType.NVarChar, 255).Value = mi.title;

          if (mi.description == null || mi.description == "")
            myCommand.Parameters.Add("@description", SqlDbType.NVarChar, 255).Value = "";
          else
            myCommand.Parameters.Add("@description", SqlDbType.NVarChar, 255).Value = mi.description;

          if (mi.paramSEI == null || mi.paramSEI == "")
            myCommand.Parameters.Add("@paramSEI", SqlDbType.NVarChar, 255).Value = "";
          else
          {
            // The parameter size is twice the text length plus one. For example, a 300-character
            // paramSEI gives (300 + 1) * 2 = 602, which is more than the text itself.
            int leng = mi.paramSEI.Length;
            leng += 1;
            myCommand.Parameters.Add("@paramSEI", SqlDbType.NVarChar, leng * 2).Value = mi.paramSEI;
          }
          if (mi.condSEI == null || mi.condSEI == "")
            myCommand.Parameters.Add("@condSEI", SqlDbType.NVarChar, 255).Value = "";
          else
          {
            int leng = mi.condSEI.Length;
            leng += 1;
            myCommand.Parameters.Add("@condSEI", SqlDbType.NVarChar, leng * 2).Value = mi.condSEI;
          }
          TVT.AjouteDebug("updateModifsScheduleGroups:" + sql);

          myCommand.ExecuteNonQuery();
          myCommand.Dispose();
        }

      }
      catch (Exception e)
      {
        error = e.Message;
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
        int delai = (System.Environment.TickCount & Int32.MaxValue) - tickCount;
        TVT.AjouteDebug("updateModifsScheduleGroups: duration of SQL: " + delai.ToString() + "ms");
      }
    }

    /// <summary>
    /// Deletes one group and, when dirType is 1, every group below it, using the caller's already
    /// open connection. There is no try block here, so exceptions reach the caller;
    /// ScheduleGroupsDeleteCE catches them. Each DELETE runs as its own command, so rows removed
    /// before an exception stay removed.
    /// </summary>
    public void ScheduleGroupsDelete1CE(ref System.Data.SqlServerCe.SqlCeConnection myConnection, int id, int dirType)
    {
      string sql;
      SqlCeCommand myCommand;
      int SEID;
      if (dirType == 1)
      {
        // retrieve all childs to delete before the parent
        List<int> list = new List<int>();
        // aller chercher les groupes de ce niveau
        sql = "SELECT * FROM ScheduleGroups WHERE ((ScheduleGroups.level)=" + id.ToString() + ");";

        myCommand = new SqlCeCommand(sql);
        myCommand.Connection = myConnection;
        SqlCeDataReader myReader = myCommand.ExecuteReader();
        // on va récupérer les données
        while (myReader.Read())
        {
          // A NULL or zero id stays 0 and is skipped.
          int rid = 0;
          if (!myReader.IsDBNull(0))
            rid = myReader.GetInt32(0);
          if (rid != 0)
            list.Add(rid);
        }
        //close the reader
        myReader.Close();
        // All child ids are collected and the reader is closed before recursing, so no reader
        // stays open while the nested calls run their own commands.
        myReader.Dispose();
        for (int i = 0; i < list.Count; i++)
        {
          // The same dirType of 1 is passed down, so each child is searched for children of its
          // own. For example, deleting 5 with children 8 and 9, where 9 has child 12, removes 8,
          // then 12, then 9, then 5.
          ScheduleGroupsDelete1CE(ref myConnection, list[i], dirType);
        }
      }
      // on va supprimer tous les elements du goupes avant de supprimer le groupe
      // en commençant par supprimer tous les items lies à ce groupe

      SEID = -id;
      // A group's items are stored under the negated group id. For example, group 7 owns the items
      // with SEID = -7. They are removed before the group row.
      sql = "DELETE  FROM ScheduleElementItems WHERE ((SEID)=" + SEID.ToString() + ");";


      myCommand = new SqlCeCommand(sql);
      myCommand.Connection = myConnection;
      myCommand.ExecuteNonQuery();
      myCommand.Dispose();

      // supprimer le groupe
      sql = "DELETE  FROM ScheduleGroups WHERE (((ScheduleGroups.compteur)=" + id.ToString() + "));";
      myCommand = new SqlCeCommand(sql);
      myCommand.Connection = myConnection;
      myCommand.ExecuteNonQuery();
      myCommand.Dispose();
    }

    /// <summary>
    /// Opens a write connection and runs the recursive delete on it, so the whole tree is removed
    /// over one connection. Any exception is caught here, written to error and logged.
    /// </summary>
    public void ScheduleGroupsDeleteCE(int id, int dirType)
    {
      System.Data.SqlServerCe.SqlCeConnection myConnection = null;
      int tickCount = System.Environment.TickCount & Int32.MaxValue;
      try
      {
        myConnection = new SqlCeConnection(this.myConnectionString);
        if (myConnection != null)
        {
          myConnection.Open();
          ScheduleGroupsDelete1CE(ref myConnection, id, dirType);
        }
      }
      catch (Exception e)
      {
        error = e.Message;
        TVT.AjouteDebug("ScheduleGroupsDelete: error=" + error);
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
        int delai = (System.Environment.TickCount & Int32.MaxValue) - tickCount;
        TVT.AjouteDebug("ScheduleGroupsDelete: duration of SQL: " + delai.ToString() + "ms");
      }
    }

    /// <summary>
    /// Inserts a child group under master, with the given type and duration 0, and returns it with
    /// its new compteur. The result is null if the connection or the insert fails. If only the
    /// identity lookup fails, an object with compteur 0 is returned.
    /// </summary>
    public ScheduleGroups ScheduleGroupsAddSubLevelCE(int company_ID, int master, int type, string name)
    {
      ScheduleGroups wc = null;
      System.Data.SqlServerCe.SqlCeConnection myConnection = null;

      int tickCount = System.Environment.TickCount & Int32.MaxValue;
      try
      {
        myConnection = new SqlCeConnection(this.myConnectionString);
        if (myConnection != null)
        {
          myConnection.Open();
          string sql = "INSERT INTO ScheduleGroups([name],[level],[company_ID],[dirType],[duration]) VALUES (";

          sql += "?,";
          // The parent id is stored in level; this is what links the child to its parent for
          // listing and deletion.
          sql += "'" + master.ToString() + "',";
          sql += "'" + company_ID.ToString() + "',";
          sql += "'" + type.ToString() + "',";
          sql += "'0');";

          // The debug line is written before a null name is replaced, so it may show an empty
          // name.
          TVT.AjouteDebug("ScheduleGroupsAddSubLevel:" + master.ToString() + " name:" + name);
          if (name == null)
          {
            name = "";
          }
          SqlCeCommand myCommand = new SqlCeCommand(sql);
          myCommand.Parameters.Add("@name", SqlDbType.NVarChar, 50).Value = name;
          myCommand.Connection = myConnection;
          myCommand.ExecuteNonQuery();

          // retrouver le compteur
          sql = "Select @@Identity";

          myCommand.CommandText = sql;
          wc = new ScheduleGroups();
          wc.company_ID = company_ID;
          wc.dirType = type;
          wc._name = name;
          wc.level = master;

          // ExecuteScalar runs the "Select @@Identity" text set just above, on the connection
          // where the insert happened.
          wc.compteur = Convert.ToInt32(myCommand.ExecuteScalar());
          myCommand.Dispose();
        }
      }
      catch (Exception e)
      {
        error = e.Message;
        TVT.AjouteDebug("ScheduleGroupsAddSubLevel: error=" + error);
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
        int delai = (System.Environment.TickCount & Int32.MaxValue) - tickCount;
        TVT.AjouteDebug("ScheduleGroupsAddSubLevel: duration of SQL: " + delai.ToString() + "ms");
      }
      return wc;
    }



    /// <summary>
    /// Performs the same insert as ScheduleGroupsAddSubLevelCE, with level supplied directly, and
    /// returns the new group or null. Exceptions only set error here; they are not written to the
    /// debug log.
    /// </summary>
    public ScheduleGroups creeScheduleGroupCE(string name, int level, int type, int company_ID)
    {
      ScheduleGroups wc = null;
      System.Data.SqlServerCe.SqlCeConnection myConnection = null;

      int tickCount = System.Environment.TickCount & Int32.MaxValue;
      try
      {
        myConnection = new SqlCeConnection(this.myConnectionString);
        if (myConnection != null)
        {
          myConnection.Open();
          string sql = "INSERT INTO ScheduleGroups([name],[level],[company_ID],[dirType],[duration]) VALUES (";

          sql += "?,";
          sql += "'" + level.ToString() + "',";
          sql += "'" + company_ID.ToString() + "',";
          sql += "'" + type.ToString() + "',";
          sql += "'0');";

          TVT.AjouteDebug("ScheduleGroupsAddSubLevel:" + level.ToString() + " name:" + name);
          if (name == null)
          {
            name = "";
          }
          SqlCeCommand myCommand = new SqlCeCommand(sql);
          myCommand.Parameters.Add("@name", SqlDbType.NVarChar, 50).Value = name;
          myCommand.Connection = myConnection;
          myCommand.ExecuteNonQuery();

          // retrouver le compteur
          sql = "Select @@Identity";

          myCommand.CommandText = sql;
          wc = new ScheduleGroups();
          wc.company_ID = company_ID;
          wc.dirType = type;
          wc._name = name;
            wc.level = level;

          wc.compteur = Convert.ToInt32(myCommand.ExecuteScalar());
          myCommand.Dispose();
        }
      }
      catch (Exception e)
      {
        error = e.Message;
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
        int delai = (System.Environment.TickCount & Int32.MaxValue) - tickCount;
        TVT.AjouteDebug("creeScheduleGroup: duration of SQL: " + delai.ToString() + "ms");
      }
      return wc;
    }


    /// <summary>
    /// Inserts a group built from sg's company, level and name, with type 0 and duration 0, and
    /// returns the new compteur. It returns 0 when anything throws, including a null sg, since sg
    /// is first read inside the try block. The new id is returned but not written back into sg.
    /// </summary>
    public int ScheduleGroupsCreateGroupCE(ScheduleGroups sg)
    {
      int resultat = 0;
      System.Data.SqlServerCe.SqlCeConnection myConnection = null;

      int tickCount = System.Environment.TickCount & Int32.MaxValue;
      try
      {
        int company_ID = sg.company_ID;
        int level = sg.level;
        string name = sg.name;

        myConnection = new SqlCeConnection(this.myConnectionString);
        if (myConnection != null)
        {
          myConnection.Open();
          string sql = "INSERT INTO ScheduleGroups([name],[level],[company_ID],[dirType],[duration]) VALUES (";

          sql += "?,";
          sql += "'" + level.ToString() + "',";
          sql += "'" + company_ID.ToString() + "',";
          // Type 0 here, against 1 for the default root, means this row is not treated as a folder
          // by getScheduleGroupsListCE's root.
          sql += "'0',";
          sql += "'0');";

          TVT.AjouteDebug("ScheduleGroupsAddSubLevel:" + level.ToString() + " name:" + name);
          if (name == null)
          {
            name = "";
          }
          SqlCeCommand myCommand = new SqlCeCommand(sql);
          myCommand.Parameters.Add("@name", SqlDbType.NVarChar, 50).Value = name;
          myCommand.Connection = myConnection;
          myCommand.ExecuteNonQuery();

          // retrouver le compteur
          sql = "Select @@Identity";

          myCommand.CommandText = sql;
          resultat = Convert.ToInt32(myCommand.ExecuteScalar());
          myCommand.Dispose();
        }
      }
      catch (Exception e)
      {
        error = e.Message;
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
        int delai = (System.Environment.TickCount & Int32.MaxValue) - tickCount;
        TVT.AjouteDebug("ScheduleGroupsCreateGroup: duration of SQL: " + delai.ToString() + "ms");
      }
      return resultat;
    }



    /// <summary>
    /// Returns the items attached to group compteur, read from ScheduleElementItems where SEID is
    /// the negated id and ordered by order1. A compteur of 0 returns null rather than an empty
    /// list, so callers must check for null. On error, the rows read so far are returned.
    /// </summary>
    public List<SEItem> readAllSEItemOfScheduleGroupCE(int compteur)
    {
      if (compteur == 0)
        return null;

      List<SEItem> themesItemsList = new List<SEItem>();
      System.Data.SqlServerCe.SqlCeConnection myConnection = null;

      int tickCount = System.Environment.TickCount & Int32.MaxValue;
      try
      {
        myConnection = new SqlCeConnection(this.myConnectionStringRead);
        if (myConnection != null)
        {
          myConnection.Open();
          int SEID = -compteur;
          string sql = "SELECT ScheduleElementItems.* FROM ScheduleElementItems WHERE (((ScheduleElementItems.SEID)=" + SEID.ToString() + ")) ORDER BY ScheduleElementItems.order1;";

          SqlCeCommand myCommand = new SqlCeCommand(sql);
          myCommand.Connection = myConnection;
          SqlCeDataReader myReader = myCommand.ExecuteReader();
          // on va récupérer les données
          while (myReader.Read())
          {
            // Each row is mapped by readSEItemCE, which relies on the reader already sitting on a
            // row.
            SEItem mediaitem = readSEItemCE(myReader);
            themesItemsList.Add(mediaitem);

          }
          //close the reader
          myReader.Close();
          myReader.Dispose();

        }
      }
      catch (Exception e)
      {
        error = e.Message;
        TVT.AjouteDebug("readAllSEItemOfScheduleGroup: error=" + error);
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
        int delai = (System.Environment.TickCount & Int32.MaxValue) - tickCount;
        TVT.AjouteDebug("readAllSEItemOfScheduleGroup: duration of SQL: " + delai.ToString() + "ms");
      }
      return themesItemsList;
    }


    /// <summary>
    /// Returns true when at least one ScheduleElementItems row has MediaItemID equal to compteur. A
    /// compteur of 0 returns false without querying. Any exception also yields false, with error
    /// set.
    /// </summary>
    public Boolean testeSiMediaItemUtiliseCE(int compteur)
    {
      if (compteur == 0)
        return false;

      List<SEItem> themesItemsList = new List<SEItem>();
      System.Data.SqlServerCe.SqlCeConnection myConnection = null;
      Boolean toReturn = false;

      int tickCount = System.Environment.TickCount & Int32.MaxValue;
      try
      {
        myConnection = new SqlCeConnection(this.myConnectionStringRead);
        if (myConnection != null)
        {
          myConnection.Open();
          int id = compteur;
          string sql = "SELECT ScheduleElementItems.* FROM ScheduleElementItems WHERE ((ScheduleElementItems.MediaItemID)=" + id.ToString() + ");";

          SqlCeCommand myCommand = new SqlCeCommand(sql);
          myCommand.Connection = myConnection;
          SqlCeDataReader myReader = myCommand.ExecuteReader();
          // on va récupérer les données
          if (myReader.Read())
          {
            toReturn = true;
          }
          //close the reader
          myReader.Close();
          myReader.Dispose();

        }
      }
      catch (Exception e)
      {
        error = e.Message;
        TVT.AjouteDebug("readAllSEItemOfScheduleGroup: error=" + error);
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
        int delai = (System.Environment.TickCount & Int32.MaxValue) - tickCount;
        TVT.AjouteDebug("readAllSEItemOfScheduleGroup: duration of SQL: " + delai.ToString() + "ms");
      }
      return toReturn;
    }

    public void saveScheduleGroupCE(ScheduleGroups sg)
    {
      if (sg == null)
        return;

      System.Data.SqlServerCe.SqlCeConnection myConnection = null;

      int tickCount = System.Environment.TickCount & Int32.MaxValue;
      try
      {
        myConnection = new SqlCeConnection(this.myConnectionString);
        if (myConnection != null)
        {
          myConnection.Open();

        }
      }
      catch (Exception e)
      {
        error = e.Message;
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
        int delai = (System.Environment.TickCount & Int32.MaxValue) - tickCount;
        TVT.AjouteDebug("saveScheduleGroup: duration of SQL: " + delai.ToString() + "ms");
      }
    }

    /// <summary>
    /// Reads all Companies rows ordered by Name into CompaniesLevels objects. Columns are taken by
    /// position: id, name, password, level and register password. NULL columns keep their defaults,
    /// and on error the entries read so far are returned.
    /// </summary>
    public List<CompaniesLevels> getCompaniesLevelsListCE(int company_ID)
    {
      List<CompaniesLevels> companiesLevelsList = new List<CompaniesLevels>();




      System.Data.SqlServerCe.SqlCeConnection myConnection = null;

      int tickCount = System.Environment.TickCount & Int32.MaxValue;
      try
      {
        myConnection = new SqlCeConnection(this.myConnectionStringRead);
        if (myConnection != null)
        {
          myConnection.Open();
          string sql = "SELECT * FROM Companies ORDER BY Companies.Name;";

          SqlCeCommand myCommand = new SqlCeCommand(sql);
          myCommand.Connection = myConnection;
          SqlCeDataReader myReader = myCommand.ExecuteReader();
          // on va récupérer les données
          while (myReader.Read())
          {
            CompaniesLevels themeslevelsItems = new CompaniesLevels();

            if (!myReader.IsDBNull(0))
              themeslevelsItems.compteur = myReader.GetInt32(0);
            if (!myReader.IsDBNull(1))
              themeslevelsItems.name = myReader.GetString(1);
            if (!myReader.IsDBNull(2))
              themeslevelsItems.password = myReader.GetString(2);
            if (!myReader.IsDBNull(3))
              themeslevelsItems.level = myReader.GetInt32(3);
            if (!myReader.IsDBNull(4))
              themeslevelsItems.passwordforRegister = myReader.GetString(4);


            companiesLevelsList.Add(themeslevelsItems);

          }
          //close the reader
          myReader.Close();
          myReader.Dispose();

        }
      }
      catch (Exception e)
      {
        error = e.Message;
        // Only the raw exception message is logged here, with no method name in front of it.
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
        int delai = (System.Environment.TickCount & Int32.MaxValue) - tickCount;
        TVT.AjouteDebug("getCompaniesLevelsList: duration of SQL: " + delai.ToString() + "ms");
      }
      return companiesLevelsList;
    }



    /// <summary>
    /// Maps the reader's current row to an SEItem by column position 0 to 8. The caller must
    /// already have called Read() and got true. The reader is neither advanced nor closed here, and
    /// a NULL column leaves the SEItem's default.
    /// </summary>
    public SEItem readSEItemCE(SqlCeDataReader myReader)
    {
      SEItem SEI = new SEItem();
      if (!myReader.IsDBNull(0)) SEI.CompteurSEI = myReader.GetInt32(0);
      if (!myReader.IsDBNull(1)) SEI.SEID = myReader.GetInt32(1);
      if (!myReader.IsDBNull(2)) SEI.MediaItemID = myReader.GetInt32(2);
      if (!myReader.IsDBNull(3)) SEI.typeSEI = myReader.GetInt32(3);
      if (!myReader.IsDBNull(4)) SEI.order = myReader.GetInt32(4);
      if (!myReader.IsDBNull(5)) SEI._condSEI = myReader.GetString(5);
      if (!myReader.IsDBNull(6)) SEI._duration = myReader.GetInt32(6);
      if (!myReader.IsDBNull(7)) SEI._paramSEI = myReader.GetString(7);
      if (!myReader.IsDBNull(8)) SEI._FlagsWA = myReader.GetInt32(8);
      return SEI;
    }
  }
}
