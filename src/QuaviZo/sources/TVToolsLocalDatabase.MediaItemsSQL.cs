/*
 * Reads and updates MediaItems rows in SQL Server, plus one SQL Server Compact variant. Each
 * method opens its own connection: reads use myConnectionStringRead unless an alternative
 * connection string is passed, and writes use myConnectionString. Each builds a query, turns rows
 * into MediaItems through getMediaItemSQL(ref reader) or by reading columns by position, and on
 * most reads drops archived rows in memory unless includeArchived is set. Exceptions are caught,
 * stored in the shared error field and logged, so callers get null, an empty list or 0 instead of
 * an exception. The finally block closes and disposes the connection. The update paths can also
 * add a user log row through logsInsertSQL on the connection that is already open.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Drawing.Imaging;

using System.Linq;
using System.Text;
using System.Xml.Serialization;
using QuaviZo.sources;


namespace QuaviZo.sources
{
  public partial class TVToolsLocalDatabase
  {

    /// <summary>
    /// Returns the first row of the given level and type, in compteur order, whose title matches
    /// name ignoring case. A row also matches if its title equals name with its last extension
    /// removed. Both tests run on every row, so an exact match does not take priority over an
    /// earlier extension match. Example: name "clip.mp4" matches a row titled "CLIP" through
    /// "clip". Returns null if nothing matches or on error.
    /// </summary>
    public MediaItems chercheMediaItemFromTitleSQL(string name, int level, int type, bool includeArchived = false)
    {
      MediaItems resMI = null;


      SqlConnection sqlConnection = null;
      try
      {
        // Stays empty when name has no dot, which turns off the second comparison. A name such as
        // ".mp4" also leaves it empty, because Substring(0, 0) is "". A null name throws inside
        // the try, so the method returns null.
        string nameWithoutExtension = "";
        int posPoint = name.LastIndexOf('.');
        if (posPoint != -1) nameWithoutExtension = name.Substring(0, posPoint);

        sqlConnection = new SqlConnection(myConnectionStringRead);
        if (sqlConnection != null)
        {
          sqlConnection.Open();

          // The ORDER BY makes the result deterministic: among matching rows, the lowest compteur
          // wins.
          string query = "SELECT * FROM MediaItems WHERE (((MediaItems.level)=@level) AND ((MediaItems.type)=@type)) ORDER BY MediaItems.compteur;";
          SqlCommand cmd = new SqlCommand(query);
          cmd.Connection = sqlConnection;
          cmd.Parameters.Add("@level", SqlDbType.Int).Value = level;
          cmd.Parameters.Add("@type", SqlDbType.Int).Value = type;

          SqlDataReader reader = cmd.ExecuteReader();

          while (reader.Read())
          {
            MediaItems item = getMediaItemSQL(ref reader);
            if (item != null)
            {
              // Archived rows are still read from the database and only skipped here, unless
              // includeArchived is set.
              if (includeArchived || !item.archived)
              {
                // Compares the whole title against the full name, so "clip.mp4" matches only a
                // title of exactly "clip.mp4", in any letter case.
                if (string.Compare(item.title, name, StringComparison.OrdinalIgnoreCase) == 0)
                {
                  resMI = item;
                  break;
                }
                else if (nameWithoutExtension != "")
                {
                  if (string.Compare(item.title, nameWithoutExtension, StringComparison.OrdinalIgnoreCase) == 0)
                  {
                    resMI = item;
                    break;
                  }
                  

                }
              }


            }

          }
          // break only leaves the while loop, so this cleanup still runs after a match.
          reader.Close();
          reader.Dispose();
          cmd.Dispose();
        }




      }
      catch (Exception myE)
      {
        // The exception is swallowed, so the caller sees null, the same as no match.
        error = "chercheMediaItemIDFromTitleSQL error=" + myE.Message;
        AjouteDebugSQL(error);
      }
      finally
      {
        // Open may have thrown, so the connection is closed only if it reached the Open state, and
        // it is disposed in every case.
        if (sqlConnection != null)
        {
          if (sqlConnection.State == ConnectionState.Open)
            sqlConnection.Close();
          sqlConnection.Dispose();
        }
      }
      return resMI;
    }
    /// <summary>
    /// Searches items of one type, optionally by full-text prefix on name and a created-date
    /// window. The scope is chosen by subDir: 1 searches a list of levels, 2 searches every folder
    /// row (dirType 1), and any other value searches the single level. Kept rows are appended to
    /// res when it is given. Otherwise the list is created only when the first row is kept, so the
    /// method returns null when nothing matches and no list was passed in.
    /// </summary>
    public List<MediaItems> chercheMediaItemFromTextSQL(string name, int type, int level, int subDir, string listSubDirs, List<int> subDirs, int createDateMode, List<MediaItems> res = null , bool includeArchived = false)
    {

      SqlConnection sqlConnection = null;
      try
      {
        sqlConnection = new SqlConnection(myConnectionStringRead);
        if (sqlConnection != null)
        {
          sqlConnection.Open();
          string query = "";
          string _createDate = "";
          string _name = "";


          // Any createDateMode other than 0 adds the date clause, and both bounds are inclusive.
          if (createDateMode != 0)
          {
            _createDate = " AND ((MediaItems.created)>=@maDate) AND ((MediaItems.created)<=@maDate1)";


          }
          // An empty or null name adds no text filter, so the query lists everything in scope.
          if (!string.IsNullOrEmpty(name))
          {
            // CONTAINS is the SQL Server full-text predicate. It searches name, title and
            // nameForSearch together and needs a full-text index on those columns.
            _name = " AND Contains((name, title,nameForSearch),@searchName)";

          }

          switch (subDir)
          {
            case 1:
              // STRING_SPLIT cuts @listSubDirs at the commas and each piece is cast to INT.
              // Example: "3,7,12" searches levels 3, 7 and 12. A piece that is not a number makes
              // the CAST fail, and the error is logged. STRING_SPLIT needs database compatibility
              // level 130 or higher.
              query = "SELECT * FROM MediaItems WHERE (((MediaItems.level) IN (SELECT CAST(value AS INT) FROM STRING_SPLIT(@listSubDirs, ','))) AND ((MediaItems.type)=@type) "+_name+_createDate+") ORDER BY MediaItems.name;";
              break;
            case 2:
              // level is ignored here. The query returns every row of the type whose dirType is 1.
              query = "SELECT * FROM MediaItems WHERE ((MediaItems.dirType=1) AND ((MediaItems.type)=@type) "+_name+_createDate+") ORDER BY MediaItems.name;";
              break;

            default:
              query = "SELECT * FROM MediaItems WHERE (((MediaItems.level)=@level) AND ((MediaItems.type)=@type) "+_name+_createDate+") ORDER BY MediaItems.name;";
              break;

          }
          SqlCommand cmd = new SqlCommand(query);
          cmd.Connection = sqlConnection;

          cmd.Parameters.Add("@type", SqlDbType.Int).Value = type;
          // subDirs takes priority when it has entries: [3, 7] gives "3,7". Otherwise listSubDirs
          // is used with single quotes removed: "'3','7'" also gives "3,7". If both are null or
          // empty the list is "", and no level matches.
          if (subDir == 1)
          {
            string _liste = "";
            if (subDirs != null)
            {
              if (subDirs.Count > 0)
              {
                _liste = string.Join(",", subDirs);
              }
              else _liste = listSubDirs != null ? listSubDirs.Replace("'", "") : "";
            }
            else _liste = listSubDirs != null ? listSubDirs.Replace("'", "") : "";
            // A size of -1 sends the value as NVARCHAR(MAX), so long lists are not cut short.
            cmd.Parameters.Add("@listSubDirs", SqlDbType.NVarChar, -1).Value = _liste;

          }
          else if (subDir != 2) cmd.Parameters.Add("@level", SqlDbType.Int).Value = level;

          if (!string.IsNullOrEmpty(name))
          {
            // The term is wrapped as "name*", which makes CONTAINS match words that begin with the
            // text. Example: news becomes "news*" and matches "newsroom".
            cmd.Parameters.Add("@searchName", SqlDbType.NVarChar, 4000).Value = "\"" + name + "*\"";
          }
          if (createDateMode != 0)
          {
            // Both bounds start at 1900-01-01. A createDateMode outside 1 to 3 leaves them there,
            // so only rows created at exactly that instant match.
            DateTime dtBegin = new DateTime(1900, 1, 1);
            DateTime dtEnd = new DateTime(1900, 1, 1);
            switch (createDateMode)
            {
              // From midnight today to midnight tomorrow. Example: at 14:30 on the 10th the window
              // runs from the 10th 00:00 to the 11th 00:00.
              case 1:    //today
                dtEnd = DateTime.Now;
                dtBegin = new DateTime(dtEnd.Year, dtEnd.Month, dtEnd.Day);
                dtEnd = dtBegin.AddDays(1);
                break;
              // Starts at midnight three days ago and spans four days. Example: at any time on the
              // 10th it runs from the 7th 00:00 to the 11th 00:00, which covers the 7th through
              // the 10th.
              case 2:    //last 4 schedule days
                dtEnd = DateTime.Now;
                dtEnd = dtEnd.AddDays(-3);
                dtBegin = new DateTime(dtEnd.Year, dtEnd.Month, dtEnd.Day);
                dtEnd = dtBegin.AddDays(4);
                break;
              case 3:
                dtEnd = DateTime.Now;
                // DayOfWeek counts Sunday as 0. The next line renumbers the days so Monday is 0
                // and Sunday is 6. Example: Wednesday the 12th gives 2, so the window starts
                // Monday the 10th at 00:00 and ends 8 days later, on Tuesday the 18th at 00:00.
                int DoW = (int)dtEnd.DayOfWeek;
                if (DoW == 0) DoW = 6; else DoW--;
                if (DoW != 0) dtEnd = dtEnd.AddDays(-DoW);
                dtBegin = new DateTime(dtEnd.Year, dtEnd.Month, dtEnd.Day);
                dtEnd = dtBegin.AddDays(8);

                break;
            }
            cmd.Parameters.Add("@maDate", SqlDbType.DateTime).Value = dtBegin;
            cmd.Parameters.Add("@maDate1", SqlDbType.DateTime).Value = dtEnd;
          }

          SqlDataReader reader = cmd.ExecuteReader();

          while (reader.Read())
          {
            MediaItems item = getMediaItemSQL(ref reader);
            if (item != null)
            {
              if (includeArchived || !item.archived)
              {
                // Creating the list here, only when needed, is what lets the method return null on
                // no match.
                if (res == null) res = new List<MediaItems>();
                res.Add(item);
              }
            }

          }
          reader.Close();
          reader.Dispose();
          cmd.Dispose();
        }
      }
      catch (Exception myE)
      {
        error = "chercheMediaItemFromTextSQL error=" + myE.Message;
        AjouteDebugSQL(error);
      }
      finally
      {
        if (sqlConnection != null)
        {
          if (sqlConnection.State == ConnectionState.Open)
            sqlConnection.Close();
          sqlConnection.Dispose();
        }
      }
      return res;
    }

    /// <summary>
    /// Lists media items for a company and type. company_ID 0 means every company. type 0 means
    /// every type, and any other value is one more than the stored type, so type 2 selects rows
    /// with type 1. Results are in compteur order only when a company is given. Returns an empty
    /// list on error.
    /// </summary>
    public List<MediaItems> getMediaItemsListSQL(int company_ID, TVTUser user, int type, string alternativeConnexion = "")
    {
      List<MediaItems> mil = new List<MediaItems>();

      SqlConnection sqlConnection = null;
      try
      {
        // An empty alternativeConnexion means the default read connection. Any other value opens
        // that connection string instead.
        if (alternativeConnexion != "")
          sqlConnection = new SqlConnection(alternativeConnexion);
        else
          sqlConnection = new SqlConnection(myConnectionStringRead);
        if (sqlConnection != null)
        {
          bool secu = false;
          if (user != null)
          {
            if (user.headLevelDesigns != 0) secu = true;
            if (user.headLevelVideos != 0) secu = true;
            if (user.headLevelTemplates != 0) secu = true;
            if (user.headLevelDatabase != 0) secu = true;
            if (user.headLevelTemplates1b != 0) secu = true;


          }
          secu = false;

          sqlConnection.Open();
          string query;
          // withType is taken before the decrement, because passing 1 turns type into 0, which is
          // a valid stored type.
          bool withType = type != 0;
          if (type != 0)
          {
            type--;
            if (company_ID != 0)
              query = "SELECT * FROM MediaItems WHERE (((MediaItems.company_ID)=@company_ID) AND ((MediaItems.type)=@type) ) ORDER BY MediaItems.compteur;";
            else
              query = "SELECT * FROM MediaItems WHERE ((MediaItems.type)=@type);";
          }
          else
          {
            if (company_ID != 0)
              query = "SELECT * FROM MediaItems WHERE (((MediaItems.company_ID)=@company_ID))ORDER BY MediaItems.compteur;";
            else
              query = "SELECT * FROM MediaItems;";
          }
          SqlCommand cmd = new SqlCommand(query);
          cmd.Connection = sqlConnection;
          // The parameters added here must match the placeholders of the query chosen above. The
          // query with neither filter takes none.
          if (withType && (company_ID != 0))
          {
            cmd.Parameters.Add("@company_ID", SqlDbType.Int).Value = company_ID;
            cmd.Parameters.Add("@type", SqlDbType.Int).Value = type;
          }
          else if (withType)
            cmd.Parameters.Add("@type", SqlDbType.Int).Value = type;
          else if (company_ID != 0)
            cmd.Parameters.Add("@company_ID", SqlDbType.Int).Value = company_ID;

          SqlDataReader reader = cmd.ExecuteReader();

          while (reader.Read())
          {
            MediaItems item = getMediaItemSQL(ref reader);
            bool flag = true;
            // Rows at level 0 are always kept. Other rows are tested against the user's head level
            // for their type only when secu is set. Types with no case here, such as 2 and 3,
            // always pass.
            if (item.level != 0)
            {
              if (secu)
              {
                switch (item.type)
                {
                  case 0: //design
                    if ((user.headLevelDesigns != 0) && (item.masterLevel != user.headLevelDesigns))
                      flag = false;
                    break;
                  case 1: //video
                    if ((user.headLevelVideos != 0) && (item.masterLevel != user.headLevelVideos))
                      flag = false;
                    break;

                  case 4: //template
                    if ((user.headLevelTemplates != 0) && (item.masterLevel != user.headLevelTemplates))
                      flag = false;
                    break;
                  case 5: //datamatrix
                    if ((user.headLevelDatabase != 0) && (item.masterLevel != user.headLevelDatabase))
                      flag = false;
                    break;
                  case 6: //templates 1b.
                    if ((user.headLevelTemplates1b != 0) && (item.masterLevel != user.headLevelTemplates1b))
                      flag = false;
                    break;
                }
              }

            }
            if (flag) mil.Add(item);

          }
          reader.Close();
          reader.Dispose();
          cmd.Dispose();
        }



      }
      catch (Exception myE)
      {
        error = "getMediaItemsListSQL error=" + myE.Message;
        AjouteDebugSQL(error);
      }
      finally
      {
        if (sqlConnection != null)
        {
          if (sqlConnection.State == ConnectionState.Open)
            sqlConnection.Close();
          sqlConnection.Dispose();
        }
      }
      return mil;
    }

    /// <summary>
    /// Chooses the storage back end from TVT.typeDB: 1 is SQL Server Compact and 2 is SQL Server.
    /// Any other value returns null. Type 0 is passed, so every type is listed.
    /// </summary>
    public List<MediaItems> getMediaItemsList(int company_ID, TVTUser user)
    {
      switch (TVT.typeDB)
      {
        case 1:
          return getMediaItemsListCE(company_ID, user, 0);
        case 2:
          return getMediaItemsListSQL(company_ID, user, 0);
      }
      return null;
    }

    /// <summary>
    /// Does the same selection as getMediaItemsListSQL, but against SQL Server Compact. The
    /// integers are written straight into the SQL text and each column is read by position. The
    /// time taken is logged when TVT.traceDuration is on.
    /// </summary>
    public List<MediaItems> getMediaItemsListCE(int company_ID, TVTUser user, int type)
    {
      List<MediaItems> mil = new List<MediaItems>();

      SqlCeConnection myConnection = null;
      // Masking clears the sign bit, so the start value is never negative even after TickCount has
      // become negative.
      int tickCount = Environment.TickCount & Int32.MaxValue;
      try
      {
        myConnection = new SqlCeConnection(myConnectionStringRead);
        if (myConnection != null)
        {
          bool secu = false;
          if (user != null)
          {
            if (user.headLevelDesigns != 0) secu = true;
            if (user.headLevelVideos != 0) secu = true;
            if (user.headLevelTemplates != 0) secu = true;
            if (user.headLevelDatabase != 0) secu = true;
            if (user.headLevelTemplates1b != 0) secu = true;
          }
          secu = false;

          myConnection.Open();
          string query;
          if (type != 0)
          {
            type--;
            if (company_ID != 0)
              query = "SELECT * FROM MediaItems WHERE (((MediaItems.company_ID)=" + company_ID.ToString() + ") AND ((MediaItems.type)=" + type.ToString() + ") ) ORDER BY MediaItems.compteur;";
            else
              query = "SELECT * FROM MediaItems WHERE ((MediaItems.type)=" + type.ToString() + ");";
          }
          else
          {
            if (company_ID != 0)
              query = "SELECT * FROM MediaItems WHERE (((MediaItems.company_ID)=" + company_ID.ToString() + ")) ORDER BY MediaItems.compteur;";
            else
              query = "SELECT * FROM MediaItems;";
          }
          SqlCeCommand cmd = new SqlCeCommand(query);
          cmd.Connection = myConnection;
          SqlCeDataReader reader = cmd.ExecuteReader();

          while (reader.Read())
          {
            // Columns are mapped by position from SELECT *, so this depends on the table's column
            // order. Column 12 is not read.
            MediaItems item = new MediaItems();
              if (!reader.IsDBNull(0)) item.compteur = reader.GetInt32(0);
              if (!reader.IsDBNull(1)) item.type = reader.GetInt32(1);
              if (!reader.IsDBNull(2)) item.level = reader.GetInt32(2);
              if (!reader.IsDBNull(3)) item.name = reader.GetString(3);
              if (!reader.IsDBNull(4)) item.dirType = reader.GetInt32(4);
              if (!reader.IsDBNull(5)) item.title = reader.GetString(5);
              if (!reader.IsDBNull(6)) item.description = reader.GetString(6);
              if (!reader.IsDBNull(7)) item.subtype = reader.GetString(7);
              if (!reader.IsDBNull(8)) item.sizex = reader.GetInt32(8);
              if (!reader.IsDBNull(9)) item.sizey = reader.GetInt32(9);
              if (!reader.IsDBNull(10)) item.lastModified = reader.GetDateTime(10);
              if (!reader.IsDBNull(11)) item.company_ID = reader.GetInt32(11);
              if (!reader.IsDBNull(13)) item.duration = reader.GetInt32(13);
              if (!reader.IsDBNull(14)) item.paramSEI = reader.GetString(14);
              if (!reader.IsDBNull(15)) item.condSEI = reader.GetString(15);
              if (!reader.IsDBNull(16)) item.descriptionRTF = reader.GetString(16);
              if (!reader.IsDBNull(17)) item._typeIDRens = reader.GetInt32(17);
              if (!reader.IsDBNull(18)) item.realName = reader.GetString(18);
              if (!reader.IsDBNull(19)) item.created = reader.GetDateTime(19);
              if (!reader.IsDBNull(20)) item.encoded = reader.GetInt32(20);
              if (!reader.IsDBNull(21)) item.masterLevel = reader.GetInt32(21);
              if (!reader.IsDBNull(22)) item.Param6 = reader.GetString(22);
              if (!reader.IsDBNull(23)) item.canvaId = reader.GetString(23);
              if (!reader.IsDBNull(24)) item.createdBy = reader.GetString(24);
              if (!reader.IsDBNull(25)) item.lastModifiedBy = reader.GetString(25);
              if (!reader.IsDBNull(26)) item.nameForSearch = reader.GetString(26);
            // Columns 27 to 31 are read only if the result has them, so a table without the
            // archive columns still loads. A type error is swallowed, and it also skips every
            // archive field after the one that failed.
            try
            {
                if (reader.FieldCount > 27 && !reader.IsDBNull(27)) item.archived = reader.GetBoolean(27);
                if (reader.FieldCount > 28 && !reader.IsDBNull(28)) item.archivedDate = reader.GetDateTime(28);
                if (reader.FieldCount > 29 && !reader.IsDBNull(29)) item.archiveType = reader.GetInt32(29);
                if (reader.FieldCount > 30 && !reader.IsDBNull(30)) item.archivedBy = reader.GetInt32(30);
                if (reader.FieldCount > 31 && !reader.IsDBNull(31)) item.archivedByEmail = reader.GetString(31);
            }
            catch
            {
            }
            // Set after every assignment above, so it ends as false whatever those assignments did
            // to it.
            item.change = false;

            bool flag = true;
            if (item.level != 0)
            {
              if (secu)
              {
                switch (item.type)
                {
                  case 0: //design
                    if ((user.headLevelDesigns != 0) && (item.masterLevel != user.headLevelDesigns))
                      flag = false;
                    break;
                  case 1: //video
                    if ((user.headLevelVideos != 0) && (item.masterLevel != user.headLevelVideos))
                      flag = false;
                    break;
                  case 4: //template
                    if ((user.headLevelTemplates != 0) && (item.masterLevel != user.headLevelTemplates))
                      flag = false;
                    break;
                  case 5: //datamatrix
                    if ((user.headLevelDatabase != 0) && (item.masterLevel != user.headLevelDatabase))
                      flag = false;
                    break;
                  case 6: //templates 1b.
                    if ((user.headLevelTemplates1b != 0) && (item.masterLevel != user.headLevelTemplates1b))
                      flag = false;
                    break;
                }
              }
            }
            if (flag) mil.Add(item);
          }
          reader.Close();
          reader.Dispose();
          cmd.Dispose();
        }
      }
      catch (Exception myE)
      {
        error = "getMediaItemsListCE error=" + myE.Message;
        TVT.AjouteDebug(error);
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
      // The duration covers opening the connection, the query and building the list, in
      // milliseconds.
      if (TVT.traceDuration)
      {
        int delai = (Environment.TickCount & Int32.MaxValue) - tickCount;
        TVT.AjouteDebug("getMediaItemsList: duration of SQL: " + delai.ToString() + "ms");
      }
      return mil;
    }

    /// <summary>
    /// Looks for an item in folder dirID of the given company and type whose name equals file
    /// exactly, with a case-sensitive == comparison. Returns the first match and otherwise null.
    /// Archived rows count only when includeArchived is set.
    /// </summary>
    public MediaItems findIfMediasIsAllreadyHereSQL(int company_ID, int dirID, string file, int type, bool includeArchived = false)
    {
      MediaItems resMI = null;

      SqlConnection sqlConnection = null;
      try
      {
        sqlConnection = new SqlConnection(myConnectionStringRead);
        if (sqlConnection != null)
        {
          sqlConnection.Open();
          string query = "SELECT * FROM MediaItems WHERE (((MediaItems.company_ID)=@company_ID) AND((MediaItems.type)= @type) AND ((MediaItems.level)=@dirID) ) ;";

          SqlCommand cmd = new SqlCommand(query);
          cmd.Connection = sqlConnection;
          cmd.Parameters.Add("@company_ID", SqlDbType.Int).Value = company_ID;
          cmd.Parameters.Add("@type", SqlDbType.Int).Value = type;
          cmd.Parameters.Add("@dirID", SqlDbType.Int).Value = dirID;

          SqlDataReader reader = cmd.ExecuteReader();

          while (reader.Read())
          {
            resMI = getMediaItemSQL(ref reader);
            if (includeArchived || !resMI.archived)
            {
              // Returning from inside the loop still runs the finally block, which closes the
              // connection.
              if (resMI.name == file) { 
                return resMI; 
              }
            }
          }
          reader.Close();
          reader.Dispose();
          cmd.Dispose();
        }
      }
      catch (Exception myE)
      {
        error = "findIfMediasIsAllreadyHereSQL error=" + myE.Message;
        AjouteDebugSQL(error);
      }
      finally
      {
        if (sqlConnection != null)
        {
          if (sqlConnection.State == ConnectionState.Open)
            sqlConnection.Close();
          sqlConnection.Dispose();
        }
      }

      // A miss or an error returns null, even though resMI may still hold the last row that was
      // read.
      return null; //found=false
    }

    /// <summary>
    /// Returns the compteur of a level-0 row for the company and type, or 0 if there is none or an
    /// error occurs. The query has no ORDER BY, so if several root rows exist, which one is
    /// returned is not fixed.
    /// </summary>
    public int getRootMediaItemIDSQL(int company_ID, int type)
    {
      int id = 0;
      MediaItems rootMediaItem = null;

      SqlConnection sqlConnection = null;
      try
      {
        sqlConnection = new SqlConnection(myConnectionStringRead);
        if (sqlConnection != null)
        {
          sqlConnection.Open();
          string query = "SELECT * FROM MediaItems WHERE (((MediaItems.company_ID)=@company_ID) AND((MediaItems.type)= @type) AND ((MediaItems.level)=0) ) ;";

          SqlCommand cmd = new SqlCommand(query);
          cmd.Connection = sqlConnection;
          cmd.Parameters.Add("@company_ID", SqlDbType.Int).Value = company_ID;
          cmd.Parameters.Add("@type", SqlDbType.Int).Value = type;

          SqlDataReader reader = cmd.ExecuteReader();

          while (reader.Read())
          {
            rootMediaItem = getMediaItemSQL(ref reader);
            id = rootMediaItem.compteur;
            break;
          }
          reader.Close();
          reader.Dispose();
          cmd.Dispose();
        }
      }
      catch (Exception myE)
      {
        error = "getMediaItemFromIdSQL error=" + myE.Message;
        AjouteDebugSQL(error);
      }
      finally
      {
        if (sqlConnection != null)
        {
          if (sqlConnection.State == ConnectionState.Open)
            sqlConnection.Close();
          sqlConnection.Dispose();
        }
      }

      return id;
    }

    /// <summary>
    /// Looks up one item by compteur, but only within the given company. An id that belongs to
    /// another company gives null. If several rows came back, the last one read would be kept.
    /// </summary>
    public MediaItems getMediaItemFromIdSQL(int company_ID, int id)  //acces au media par son numero unique (performant)
    {
      MediaItems resMI = null;

      SqlConnection sqlConnection = null;
      try
      {
        sqlConnection = new SqlConnection(myConnectionStringRead);
        if (sqlConnection != null)
        {
          sqlConnection.Open();
          string query = "SELECT * FROM MediaItems WHERE (((MediaItems.company_ID)=@company_ID) AND ((MediaItems.compteur)=@id) ) ;";

          SqlCommand cmd = new SqlCommand(query);
          cmd.Connection = sqlConnection;
          cmd.Parameters.Add("@company_ID", SqlDbType.Int).Value = company_ID;
          cmd.Parameters.Add("@id", SqlDbType.Int).Value = id;

          SqlDataReader reader = cmd.ExecuteReader();

          while (reader.Read())
          {
            resMI = getMediaItemSQL(ref reader);
          }
          reader.Close();
          reader.Dispose();
          cmd.Dispose();
        }
      }
      catch (Exception myE)
      {
        error = "getMediaItemFromIdSQL error=" + myE.Message;
        AjouteDebugSQL(error);
      }
      finally
      {
        if (sqlConnection != null)
        {
          if (sqlConnection.State == ConnectionState.Open)
            sqlConnection.Close();
          sqlConnection.Dispose();
        }
      }
      return resMI;
    }
    /// <summary>
    /// Appends the children of folder id for the company to mil, creating it if null, and returns
    /// that same list. Each kept child is stamped with the root and attached values passed in, so
    /// several calls can build up one tagged list. alternativeConnexion works as in
    /// getMediaItemsListSQL.
    /// </summary>
    public List<MediaItems> getMediaItemFromLevelSQL(int company_ID, int id, List<MediaItems> mil = null, string root = "", bool attached = false, string alternativeConnexion = "", bool includeArchived = false)
    {
      if (mil == null) mil = new List<MediaItems>();
      MediaItems resMI = null;

      SqlConnection sqlConnection = null;
      try
      {
        if (alternativeConnexion != "")
          sqlConnection = new SqlConnection(alternativeConnexion);
        else
          sqlConnection = new SqlConnection(myConnectionStringRead);
        if (sqlConnection != null)
        {
          sqlConnection.Open();
          string query = "SELECT * FROM MediaItems WHERE (((MediaItems.company_ID)=@company_ID) AND ((MediaItems.level)=@id) ) ;";

          SqlCommand cmd = new SqlCommand(query);

          cmd.Connection = sqlConnection;
          cmd.Parameters.Add("@company_ID", SqlDbType.Int).Value = company_ID;
          cmd.Parameters.Add("@id", SqlDbType.Int).Value = id;

          SqlDataReader reader = cmd.ExecuteReader();

          while (reader.Read())
          {
            resMI = getMediaItemSQL(ref reader);
            if (includeArchived || !resMI.archived)
            {
              // root and attached are set only on kept rows. Archived rows are skipped unless
              // includeArchived is set.
              resMI.root = root;
              resMI.attached = attached;
              mil.Add(resMI);
            }
          }
          reader.Close();
          reader.Dispose();
          cmd.Dispose();
        }
      }
      catch (Exception myE)
      {
        error = "getMediaItemFromIdSQL error=" + myE.Message;
        AjouteDebugSQL(error);
      }
      finally
      {
        if (sqlConnection != null)
        {
          if (sqlConnection.State == ConnectionState.Open)
            sqlConnection.Close();
          sqlConnection.Dispose();
        }
      }
      return mil;

    }

    /// <summary>
    /// Like getMediaItemFromLevelSQL, but returns only the children with dirType 1, meaning the
    /// subfolders of folder id, in a new list.
    /// </summary>
    public List<MediaItems> getMediaItemDirectoryFromLevelSQL(int company_ID, int id, bool includeArchived = false)
    {
      List<MediaItems> mil = new List<MediaItems>();
      MediaItems resMI = null;

      SqlConnection sqlConnection = null;
      try
      {
        sqlConnection = new SqlConnection(myConnectionStringRead);
        if (sqlConnection != null)
        {
          sqlConnection.Open();
          string query = "SELECT * FROM MediaItems WHERE (((MediaItems.company_ID)=@company_ID) AND ((MediaItems.level)=@id) AND ((MediaItems.dirType)=@dirType) ) ;";

          SqlCommand cmd = new SqlCommand(query);
          cmd.Connection = sqlConnection;
          cmd.Parameters.Add("@company_ID", SqlDbType.Int).Value = company_ID;
          cmd.Parameters.Add("@id", SqlDbType.Int).Value = id;
          cmd.Parameters.Add("@dirType", SqlDbType.Int).Value = 1;

          SqlDataReader reader = cmd.ExecuteReader();

          while (reader.Read())
          {
            resMI = getMediaItemSQL(ref reader);
            if (includeArchived || !resMI.archived)
            {
              mil.Add(resMI);
            }
          }
          reader.Close();
          reader.Dispose();
          cmd.Dispose();
        }
      }
      catch (Exception myE)
      {
        error = "getMediaItemFromIdSQL error=" + myE.Message;
        AjouteDebugSQL(error);
      }
      finally
      {
        if (sqlConnection != null)
        {
          if (sqlConnection.State == ConnectionState.Open)
            sqlConnection.Close();
          sqlConnection.Dispose();
        }
      }
      return mil;

    }


    /// <summary>
    /// Reads ScheduleGroups under level id in name order. It keeps container rows (dirType 1) and
    /// rows named exactly "_webaccess". Each kept row is returned as a MediaItems with type 0, so
    /// callers can treat these groups like media folders. company_ID is not used in the query.
    /// </summary>
    public List<MediaItems> getWebAccessGroupSQL(int company_ID, int id)
    {
      List<MediaItems> mil = new List<MediaItems>();
      MediaItems resMI = null;

      SqlConnection sqlConnection = null;
      try
      {
        sqlConnection = new SqlConnection(myConnectionStringRead);
        if (sqlConnection != null)
        {
          sqlConnection.Open();
          string query = "SELECT * FROM ScheduleGroups WHERE (((ScheduleGroups.level)=@id)) ORDER BY ScheduleGroups.name;";
          AjouteDebugSQL("getWebAccessGroupSQL query="+query);

          SqlCommand cmd = new SqlCommand(query);
          cmd.Connection = sqlConnection;
          cmd.Parameters.Add("@id", SqlDbType.Int).Value = id;

          SqlDataReader reader = cmd.ExecuteReader();
          List<ScheduleGroups> scl = new List<ScheduleGroups>();

          while (reader.Read())
          {
            ScheduleGroups item = new ScheduleGroups();
            // Columns are read by position: 0 is compteur, 1 level, 2 name, 3 company_ID, 4
            // dirType, 5 duration, 6 title, 7 description, 8 paramSEI, 9 condSEI and 10
            // lastModified.
            if (!reader.IsDBNull(0))
            {
              item.compteur = reader.GetInt32(0);     //correspondance !!!
            }
            if (!reader.IsDBNull(1))
            {
              item.level = reader.GetInt32(1);

            }
            if (!reader.IsDBNull(2))
            {
              item.name = reader.GetString(2);
            }
            if (!reader.IsDBNull(3))
            {
              item.company_ID = reader.GetInt32(3);

            }
            if (!reader.IsDBNull(4))
            {
              item.dirType = reader.GetInt32(4);
            }
            if (!reader.IsDBNull(5))
            {
              item._duration = reader.GetInt32(5);
            }
            if (!reader.IsDBNull(6))
            {
              item.title = reader.GetString(6);
            }
            if (!reader.IsDBNull(7))
            {
              item.description = reader.GetString(7);
            }
            if (!reader.IsDBNull(8))
            {
              item.paramSEI = reader.GetString(8);
            }
            if (!reader.IsDBNull(9))
            {
              item.condSEI = reader.GetString(9);
            }
            if (!reader.IsDBNull(10))
            {
              item.lastModified = reader.GetDateTime(10);
            }

            //we need only user's groups (so all _webaccess and containers)
            if (item.dirType == 1)  //containers
            {
              scl.Add(item);
            }
            else
            {

              //_webaccess
              if (item.name == "_webaccess")
                scl.Add(item);

            }
          }
          reader.Close();
          reader.Dispose();
          cmd.Dispose();

          if ((scl != null) && (scl.Count > 0))
          {
            AjouteDebugSQL("migl.Count=" + scl.Count);

            for (int i = 0; i < scl.Count; i++)
            {
              // Only name, level, compteur and dirType are copied. Title, description and the
              // other fields read above are dropped, and type is forced to 0.
              resMI = new MediaItems();
              resMI.name = scl[i].name;
              resMI.level = scl[i].level;
              resMI.compteur = scl[i].compteur;
              resMI.dirType = scl[i].dirType;
              resMI.type = 0;
              mil.Add(resMI);
            }
          }




        }
      }
      catch (Exception myE)
      {
        error = "getWebAccessGroupSQL error=" + myE.Message;
        AjouteDebugSQL(error);
      }
      finally
      {
        if (sqlConnection != null)
        {
          if (sqlConnection.State == ConnectionState.Open)
            sqlConnection.Close();
          sqlConnection.Dispose();
        }
      }
      return mil;

    }


    /// <summary>
    /// Looks up an item by compteur across all companies, unlike getMediaItemFromIdSQL. Only the
    /// first row is mapped, by the getMediaItemSQL(ref reader) overload. Returns null if there is
    /// no row or on error.
    /// </summary>
    public MediaItems getMediaItemSQL(int numID) //acces au media par son numero unique (performant)
    {
      MediaItems resMI = null;

      SqlConnection sqlConnection = null;
      try
      {
        sqlConnection = new SqlConnection(myConnectionStringRead);
        if (sqlConnection != null)
        {
          sqlConnection.Open();
          string query = "SELECT * FROM MediaItems WHERE (((MediaItems.compteur)=@numID));";

          SqlCommand cmd = new SqlCommand(query);
          cmd.Connection = sqlConnection;
          cmd.Parameters.Add("@numID", SqlDbType.Int).Value = numID;

          SqlDataReader reader = cmd.ExecuteReader();

          if (reader.Read())
          {
            resMI = getMediaItemSQL(ref reader);
          }
          reader.Close();
          reader.Dispose();
          cmd.Dispose();
        }
      }
      catch (Exception myE)
      {
        // The log line starts with fromWho, which identifies the caller in the debug output.
        error = fromWho + " getMediaItemCE:" + myE.Message;
        AjouteDebugSQL(error);
      }
      finally
      {
        if (sqlConnection != null)
        {
          if (sqlConnection.State == ConnectionState.Open)
            sqlConnection.Close();
          sqlConnection.Dispose();
        }
      }
      return resMI;
    }


    /// <summary>
    /// Moves an item by setting its level to a new folder id, using the write connection. An
    /// unknown compteur updates nothing and raises no error.
    /// </summary>
    public void updateLevelMediaItemsSQL(int compteur, int level)
    {
      SqlConnection sqlConnection = null;
      try
      {
        sqlConnection = new SqlConnection(myConnectionString);
        if (sqlConnection != null)
        {
          sqlConnection.Open();
          string query = "UPDATE MediaItems SET MediaItems.[level]=@level WHERE ((MediaItems.[compteur])=@compteur);";

          SqlCommand cmd = new SqlCommand(query);
          cmd.Connection = sqlConnection;
          cmd.Parameters.Add("@level", SqlDbType.Int).Value = level;
          cmd.Parameters.Add("@compteur", SqlDbType.Int).Value = compteur;


          cmd.ExecuteNonQuery();
          cmd.Dispose();
        }
      }
      catch (Exception myE)
      {
        error = myE.Message;
        AjouteDebugSQL("updateLevelMediaItems error: " + error);
      }
      finally
      {
        if (sqlConnection != null)
        {
          if (sqlConnection.State == ConnectionState.Open)
            sqlConnection.Close();
          sqlConnection.Dispose();
        }
      }

    }



    /// <summary>
    /// Renames an item by writing name, title and realName together. A null value is stored as an
    /// empty string, not as NULL.
    /// </summary>
    public void updateMediaItemsNameAndTitle(int compteur, string name, string title, string realName)
    {
      SqlConnection sqlConnection = null;
      try
      {
        sqlConnection = new SqlConnection(myConnectionString);
        if (sqlConnection != null)
        {
          sqlConnection.Open();

          string query = "UPDATE MediaItems SET name=@name, title=@title, realName=@realName WHERE compteur=@compteur;";

          SqlCommand cmd = new SqlCommand(query);
          cmd.Connection = sqlConnection;
          cmd.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = name ?? "";
          cmd.Parameters.Add("@title", SqlDbType.NVarChar, 255).Value = title ?? "";
          cmd.Parameters.Add("@realName", SqlDbType.NVarChar, 255).Value = realName ?? "";
          cmd.Parameters.Add("@compteur", SqlDbType.Int).Value = compteur;

          cmd.ExecuteNonQuery();
          cmd.Dispose();
          // This log line is written only after the update succeeded, because an exception jumps
          // straight to the catch.
          AjouteDebugSQL("updateMediaItemsNameAndTitle compteur=" + compteur + " name="+name+" title="+title+" realName="+realName);
        }
      }
      catch (Exception myE)
      {
        error = myE.Message;
        AjouteDebugSQL("updateMediaItemsNameAndTitle error: " + error);
      }
      finally
      {
        if (sqlConnection != null)
        {
          if (sqlConnection.State == ConnectionState.Open)
            sqlConnection.Close();
          sqlConnection.Dispose();
        }
      }

    }

    //id_user, id_elt, date_time, type;
    public void addUserLogSQL(int idUser, int idElt, int type, string Param1, string Param2)
    {
      SqlConnection sqlConnection = null;
      try
      {
        sqlConnection = new SqlConnection(myConnectionString);
        if (sqlConnection != null)
        {
          sqlConnection.Open();
          // With idUser 0 nothing is logged, but the connection is still opened and closed. The
          // entry is stamped with local time from DateTime.Now.
          if (idUser != 0)
          {
            logs item = new logs();
            item.dt = DateTime.Now;
            item.idElt = idElt;

            item.idUser = idUser;
            item.type = type;
            item.Param1 = Param1;
            item.Param2 = Param2;
            logsInsertSQL(sqlConnection, item);
          }
        }
      }
      catch (Exception myE)
      {
        error = myE.Message;
        AjouteDebugSQL("addUserLog error: " + error);
      }
      finally
      {
        if (sqlConnection != null)
        {
          if (sqlConnection.State == ConnectionState.Open)
            sqlConnection.Close();
          sqlConnection.Dispose();
        }
      }
    }

    /// <summary>
    /// Writes the editable fields of mi back to its row, found by compteur. Any newMode other than
    /// 0 also writes canvaId, lastModifiedBy and Param6. When idUser is not 0, a type-9 log entry
    /// is added on the same connection after the update.
    /// </summary>
    public void updateModifsMediaItemsSQL(MediaItems mi, int idUser, int newMode = 0)
    {

      SqlConnection sqlConnection = null;
      try
      {
        sqlConnection = new SqlConnection(myConnectionString);
        if (sqlConnection != null)
        {
          sqlConnection.Open();

          //test taille champs.
          mi.subtype = valideLongueur(mi.subtype, 255);
          // Like subtype just above, title, description and realName are replaced in mi itself by
          // the valideLongueur results. The caller's object therefore changes even if the update
          // later fails.
          mi.title = valideLongueur(mi.title, 255);
          mi.description = valideLongueur(mi.description, 255);
          mi.realName = valideLongueur(mi.realName, 255);



          string query = "";
          if (newMode == 0)
          {
            // Every update also sets the flag column to 'false'.
            query = "UPDATE MediaItems SET [lastModified]=@maDate,name=@name,nameForSearch=@nameForSearch,subtype=@subtype,title=@title,description=@description,paramSEI=@paramSEI,condSEI=@condSEI,descriptionRTF=@descriptionRTF,[flag]='false',[Duration]=@Duration,[sizex]=@sizex,[sizey]=@sizey,[typeIDRens]=@typeIDRens,realName=@realName WHERE ((MediaItems.[compteur])=@compteur);";
          }
          else
          {
            query = "UPDATE MediaItems SET [lastModified]=@maDate,name=@name,nameForSearch=@nameForSearch,subtype=@subtype,title=@title,description=@description,paramSEI=@paramSEI,condSEI=@condSEI,descriptionRTF=@descriptionRTF,[flag]='false',[Duration]=@Duration,[sizex]=@sizex,[sizey]=@sizey,[typeIDRens]=@typeIDRens,realName=@realName,canvaId=@canvaId,lastModifiedBy=@lastModifiedBy,Param6=@Param6 WHERE ((MediaItems.[compteur])=@compteur);";

          }
          SqlCommand cmd = new SqlCommand(query);
          cmd.Connection = sqlConnection;
          // A type-1 folder (dirType 1) keeps its stored lastModified. Every other item is stamped
          // with the current time.
          if ((mi.type == 1) && (mi.dirType == 1))
            cmd.Parameters.Add("@maDate", SqlDbType.DateTime).Value = mi.lastModified;
          else
            cmd.Parameters.Add("@maDate", SqlDbType.DateTime).Value = DateTime.Now;
          cmd.Parameters.Add("@name", SqlDbType.NVarChar, 255).Value = mi.name ?? "";

          // nameForSearch is rebuilt from the new name and title, so the full-text search in
          // chercheMediaItemFromTextSQL finds the item by its current values.
          string _nameForSearch = getNameForSearch(mi.name, mi.title);
          cmd.Parameters.Add("@nameForSearch", SqlDbType.NVarChar, 255).Value = _nameForSearch ?? "";


          cmd.Parameters.Add("@subtype", SqlDbType.NVarChar, 255).Value = mi.subtype ?? "";
          cmd.Parameters.Add("@title", SqlDbType.NVarChar, 255).Value = mi.title ?? "";
          cmd.Parameters.Add("@description", SqlDbType.NVarChar, 255).Value = mi.description ?? "";
          // Size -1 is NVARCHAR(MAX), so these long text fields are not sized to 255 like the
          // others.
          cmd.Parameters.Add("@paramSEI", SqlDbType.NVarChar, -1).Value = mi.paramSEI ?? "";
          cmd.Parameters.Add("@condSEI", SqlDbType.NVarChar, -1).Value = mi.condSEI ?? "";
          cmd.Parameters.Add("@descriptionRTF", SqlDbType.NVarChar, -1).Value = mi.descriptionRTF ?? "";
          cmd.Parameters.Add("@realName", SqlDbType.NVarChar, 255).Value = mi.realName ?? "";
          cmd.Parameters.Add("@Duration", SqlDbType.Int).Value = mi.duration;
          cmd.Parameters.Add("@sizex", SqlDbType.Int).Value = mi.sizex;
          cmd.Parameters.Add("@sizey", SqlDbType.Int).Value = mi.sizey;
          cmd.Parameters.Add("@typeIDRens", SqlDbType.Int).Value = mi._typeIDRens;
          cmd.Parameters.Add("@compteur", SqlDbType.Int).Value = mi.compteur;
          if (newMode != 0)
          {
            // These three are sent as SqlDbType.Text and only when newMode is not 0, because only
            // that query contains their placeholders.
            cmd.Parameters.Add("@canvaId", SqlDbType.Text).Value = mi.canvaId ?? "";
            cmd.Parameters.Add("@lastModifiedBy", SqlDbType.Text).Value = mi.lastModifiedBy ?? "";
            cmd.Parameters.Add("@Param6", SqlDbType.Text).Value = mi.Param6 ?? "";
          }



          cmd.ExecuteNonQuery();
          cmd.Dispose();
          // The log entry is written only if ExecuteNonQuery did not throw. It reuses the open
          // connection, and its Param1 is "update: " followed by mi.Name.
          if (idUser != 0)
          {
            logs item = new logs();
            item.dt = DateTime.Now;
            item.idElt = mi.compteur;

            item.idUser = idUser;
            item.type = 9;
            item.Param1 = "update: " + mi.Name;

            logsInsertSQL(sqlConnection, item);
          }
        }
      }
      catch (Exception myE)
      {
        // The message is kept in the shared error field, and the caller sees no other sign that
        // the update failed.
        error = myE.Message;
        AjouteDebugSQL("updateModifsMediaItems error: " + error);
      }
      finally
      {
        if (sqlConnection != null)
        {
          if (sqlConnection.State == ConnectionState.Open)
            sqlConnection.Close();
          sqlConnection.Dispose();
        }
      }

    }

  }
}
