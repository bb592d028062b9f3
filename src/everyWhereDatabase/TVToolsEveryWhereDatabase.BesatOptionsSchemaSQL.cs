/*
 * Reads and writes SQL Server data for the partial TVToolsEveryWhereDatabase class: per-site Besat
 * counts, the computer matching a schedule level, per-company options, schema helpers, and a
 * self-contained test of a statistics consolidation procedure. Each public query method opens its
 * own connection from myConnectionString and releases it in a finally block, except the schema
 * helpers, which work on a connection the caller has already opened. chargeOptionsSQL sets the
 * shared field ok to 1 when it finds an options row, and chercheBesatInfosFullSQL and
 * chercheDiffuseurForCurrentScheduleLevelSQL return early unless ok is 1, so options must be
 * loaded first. The test workflow runs in this order: CreateTestTable, CreateTestStoredProcedure,
 * RunTestStoredProcedure, then CompareResults, with progress and errors written through
 * AjouteDebugSQL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using QuaviZo.sources;

namespace everyWhereDatabase
{
	public partial class TVToolsEveryWhereDatabase
	{
        /// <summary>
        /// Builds the Besat list in two passes: first the rows for idSEI, then the rows stored
        /// under idSEI 0, which fill in any idMEI not already present. A null or empty ids list
        /// keeps every idMEI; otherwise only listed ones are kept. Example: ids {4,7}, site 12 has
        /// a row for 4, and site 0 has rows for 4 and 7; the result holds 4 from site 12 and 7 from
        /// site 0. Returns null when options are not loaded; on a database error it returns
        /// whatever was gathered so far and puts the message in errorT.
        /// </summary>
        public List<besatResult> chercheBesatInfosFullSQL(int idSEI, List<int> ids, ref string errorT)
		{
			SqlConnection myConnection = null;
			// The field ok is set by chargeOptionsSQL, so this guard makes the method do nothing
			// until options have been loaded successfully.
			if (ok != 1)
			{
				return null;
			}

			List<besatResult> currentBesatJ = new List<besatResult>();

			try
			{
				myConnection = new SqlConnection(myConnectionString);
				if (myConnection != null)
				{
					myConnection.Open();
					string requete = "";

					requete = "SELECT * FROM Besat WHERE ((Besat.idSEI)=@idSEI);";

					SqlCommand myCommand0 = new SqlCommand(requete);
					myCommand0.Connection = myConnection;
					myCommand0.Parameters.Add("@idSEI", SqlDbType.Int).Value = idSEI;
					SqlDataReader myReader = myCommand0.ExecuteReader();
                    while (myReader.Read())
					{
						besatResult newResult = new besatResult();
						String buf2 = myReader["nbreP"].ToString();
						// An empty or non-numeric column makes the parse throw, and the swallowed
						// exception leaves the field at its default value.
						try { newResult.nbreP = int.Parse(buf2); } catch { };
						buf2 = myReader["nbreR"].ToString();
						try { newResult.nbreR = int.Parse(buf2); } catch { };
						buf2 = myReader["idMEI"].ToString();
						try { newResult.idME = int.Parse(buf2); } catch { };
						bool ok = false;
						// An empty or null ids list means no filtering; otherwise a linear scan is
						// made for this row's idME.
						if (ids != null && ids.Count > 0)
						{
							for (int i = 0; i < ids.Count; i++)
							{
								if (ids[i] == newResult.idME)
								{
									ok = true;
									break;
								}
							}
						}
						else
						{
							ok = true;
						}
						if (ok == true)
						{
							currentBesatJ.Add(newResult);
						}
					}
					myReader.Close();

					//with IDSEI = 0
					requete = "SELECT * FROM Besat WHERE ((Besat.idSEI)=0);";
					myCommand0 = new SqlCommand(requete);
					myCommand0.Connection = myConnection;
					myReader = myCommand0.ExecuteReader();
					while (myReader.Read())
					{
						besatResult newResult = new besatResult();
						String buf2 = myReader["nbreP"].ToString();
						try
						{
							newResult.nbreP = int.Parse(buf2);
							// Default rows take nbreR from nbreP, so nbreR is never read from the
							// default rows. If nbreP fails to parse, both values stay at their
							// defaults.
							newResult.nbreR = newResult.nbreP;
						}
						catch { };
						buf2 = myReader["idMEI"].ToString();
						try { newResult.idME = int.Parse(buf2); } catch { };
						bool ok = false;
						if (ids != null && ids.Count > 0)
						{
							for (int i = 0; i < ids.Count; i++)
							{
								if (ids[i] == newResult.idME)
								{
									ok = true;
									break;
								}
							}
						}
						else
						{
							ok = true;
						}
						if (ok == true)
						{
							// A default is skipped when any entry with the same idME is already in
							// the list. This includes entries added earlier from the default rows,
							// so only the first default row for each idMEI is kept.
							if (currentBesatJ.Count > 0)
							{
								for (int z = 0; z < currentBesatJ.Count; z++)
								{
									if (currentBesatJ[z].idME == newResult.idME)
									{
										ok = false;
										break;
									}
								}
							}
							if (ok == true)
							{
								currentBesatJ.Add(newResult);
							}
						}
					}
					myReader.Close();
					myReader.Dispose();
					myCommand0.Dispose();
				}
			}
			catch (Exception myErr)
			{
				errorT = myErr.Message;
			}
			finally
			{
				if (myConnection != null)
				{
					if (myConnection.State == ConnectionState.Open)
					{
						myConnection.Close();
					}
					myConnection.Dispose();
				}
			}

			return currentBesatJ;
		}




		/// <summary>
		/// Looks up the Computers rows whose Level equals scheduleLevel. It returns the counterID
		/// of the first row and writes that row's PCName into name. nbre is increased by one for
		/// each matching row, adding to the value the caller passed in. Returns 0 when options are
		/// not loaded, when no row matches, or when counterID cannot be read.
		/// </summary>
		public int chercheDiffuseurForCurrentScheduleLevelSQL(int scheduleLevel, ref string name, ref int nbre, ref string errorT)
		{
			SqlConnection myConnection = null;
			if (ok != 1)
			{
				return 0;
			}
			int idDiff = 0;
			try
			{
				myConnection = new SqlConnection(myConnectionString);
				if (myConnection != null)
				{
					myConnection.Open();
					string requete = "SELECT * FROM Computers WHERE ((Computers.Level)=@Level);";
					SqlCommand myCommand0 = new SqlCommand(requete);
					myCommand0.Connection = myConnection;
					myCommand0.Parameters.Add("@Level", SqlDbType.NVarChar, 255).Value = scheduleLevel;
					SqlDataReader myReader = myCommand0.ExecuteReader();

					bool first = true;
					while (myReader.Read())
					{
						// Only the first row supplies the id and the name; later rows only add to
						// the count.
						if (first == true)
						{
							first = false;

							try
							{
								// A failure here is recorded in errorT, but the name is still read
								// and the rows are still counted.
								idDiff = myReader.GetInt32(myReader.GetOrdinal("counterID"));
							}
							catch(Exception err)
							{
								errorT = "chercheDiffuseurForCurrentScheduleLevelCE: error in Parse " + err.Message;
							}
							name = myReader["PCName"].ToString();
						}

						nbre = nbre + 1;
					}

					myReader.Close();
					myReader.Dispose();
					myCommand0.Dispose();
				}
			}
			catch (Exception myErr)
			{
				errorT = "chercheDiffuseurForCurrentScheduleLevelCE " + myErr.Message;
			}
			finally
			{
				if (myConnection != null)
				{
					if (myConnection.State == ConnectionState.Open)
					{
						myConnection.Close();
					}
				}
			}

			return idDiff;
		}


		/// <summary>
		/// Loads the single options row for company_ID into a new TVTOptionsEVW. It fills
		/// tvtoolsLocalDir plus optionsNumber pairs of columns named bufSX1..bufSXn (strings) and
		/// bufVX1..bufVXn (integers through myIntParse). On success it sets ok to 1, which enables
		/// the query methods. When no row exists or an error occurs, the object is returned with
		/// its initial values and ok is left unchanged. errorT is reset to null first, so a
		/// non-null value after the call means this call failed.
		/// </summary>
		public TVTOptionsEVW chargeOptionsSQL(int company_ID, ref string errorT)
		{
			TVTOptionsEVW tvto = new TVTOptionsEVW();
			errorT = null;
			SqlConnection myConnection = null;

			try
			{
				myConnection = new SqlConnection(myConnectionString);
				if (myConnection != null)
				{
					myConnection.Open();

					string requete = "SELECT * FROM mainOptions WHERE ((mainOptions.company_ID)=@company_ID);";

					SqlCommand myCommand0 = new SqlCommand(requete);
					myCommand0.Connection = myConnection;
					myCommand0.Parameters.Add("@company_ID", SqlDbType.Int).Value = company_ID;
					// CloseConnection makes closing the reader also close the connection; the
					// finally block checks State before closing for that reason.
					SqlDataReader myReader = myCommand0.ExecuteReader(CommandBehavior.CloseConnection);
					int count = myReader.FieldCount;
					if (myReader.Read())
					{
						if (myReader["tvtoolsLocalDir"] != null)
						{
							tvto.tvtoolsLocalDir = myReader["tvtoolsLocalDir"].ToString();
						}
						else
						{
							tvto.tvtoolsLocalDir = null;
						}

						int i = 0;
						// Column names are 1-based while the arrays are 0-based: index 0 reads
						// bufSX1 and bufVX1.
						for (i = 0; i < tvto.optionsNumber; i++)
						{
							string fldBufS = "bufSX" + (i + 1).ToString();
							if (myReader[fldBufS] != null)
							{
								tvto.bufSX[i] = myReader[fldBufS].ToString();
							}
							else
							{
								tvto.bufSX[i] = null;
							}

							string fldBufV = "bufVX" + (i + 1).ToString();
							if (myReader[fldBufV] != null)
							{
								String Ubuf = myReader[fldBufV].ToString();
								tvto.bufVX[i] = myIntParse(Ubuf);
							}
							else
							{
								tvto.bufVX[i] = 0;
							}
						}

						// Set only after a row has been read, so a company without an options row
						// keeps the query methods disabled.
						ok = 1;
					}
					myReader.Close();
					myReader.Dispose();
					myCommand0.Dispose();
				}
			}
			catch (Exception myErr)
			{
				errorT = myErr.Message;
			}
			finally
			{
				if (myConnection != null)
				{
					if (myConnection.State == ConnectionState.Open)
					{
						myConnection.Close();
					}
					myConnection.Dispose();
				}

			}
			return tvto;
		}



		/// <summary>
		/// Writes every option of tvto back to the mainOptions row of company_ID using one
		/// parameterized UPDATE. Errors are reported through errorT, which is cleared at the start.
		/// </summary>
		public void sauveOptionsSQL(TVTOptionsEVW tvto, int company_ID, ref string errorT)
		{
			errorT = null;
			SqlConnection myConnection = null;

			try
			{
				myConnection = new SqlConnection(myConnectionString);
				if (myConnection != null)
				{
					myConnection.Open();

					string requete = "UPDATE mainOptions SET ";
					requete += "tvtoolsLocalDir=@tvtoolsLocalDir,";
					int i = 0;
					// Builds the SET list column by column and appends the WHERE clause after the
					// last pair. Example with optionsNumber 2: "tvtoolsLocalDir=@tvtoolsLocalDir,
					// mainOptions.[bufSX1]=@bufSX1, mainOptions.[bufVX1]=@bufVX1,
					// mainOptions.[bufSX2]=@bufSX2, mainOptions.[bufVX2]=@bufVX2 WHERE
					// ((mainOptions.company_ID)=@company_ID);".
					for (i = 0; i < tvto.optionsNumber; i++)
					{
						string fldBufS = "@bufSX" + (i + 1).ToString();
						string fldBufV = "@bufVX" + (i + 1).ToString();
						requete = requete + " mainOptions.[bufSX" + (i + 1).ToString() + "]=" + fldBufS + ",";
						requete = requete + " mainOptions.[bufVX" + (i + 1).ToString() + "]=" + fldBufV;
						if (i != tvto.optionsNumber - 1)
						{
							requete += ",";
						}
						else
						{
							requete += " WHERE ((mainOptions.company_ID)=@company_ID);";
						}
					}

					SqlCommand myCommand0 = new SqlCommand(requete);
					myCommand0.Parameters.Add("@tvtoolsLocalDir", SqlDbType.NVarChar, 255).Value = tvto.tvtoolsLocalDir;
					myCommand0.Parameters.Add("@company_ID", SqlDbType.Int).Value = company_ID;
					// Parameter names must match the placeholders built in the loop above, so both
					// loops use the same 1-based naming.
					for (i = 0; i < tvto.optionsNumber; i++)
					{
						string fldBufS = "@bufSX" + (i + 1).ToString();
						string fldBufV = "@bufVX" + (i + 1).ToString();
						if (tvto.bufSX[i] == null)
						{
							// A null string option is stored as an empty string rather than as a
							// database null.
							myCommand0.Parameters.Add(fldBufS, SqlDbType.NVarChar, 255).Value = "";
						}
						else
						{
							myCommand0.Parameters.Add(fldBufS, SqlDbType.NVarChar, 255).Value = tvto.bufSX[i];
						}
						// Integer values are bound as NVarChar parameters, and the server converts
						// them to the column type.
						myCommand0.Parameters.Add(fldBufV, SqlDbType.NVarChar, 255).Value = tvto.bufVX[i];
					}

					myCommand0.Connection = myConnection;
					myCommand0.ExecuteNonQuery();
					myCommand0.Dispose();

				}
			}
			catch (Exception myErr)
			{
				errorT = myErr.Message;
			}
			finally
			{
				if (myConnection != null)
				{
					if (myConnection.State == ConnectionState.Open)
					{
						myConnection.Close();
					}
					myConnection.Dispose();
				}
			}
		}




		/// <summary>
		/// Queries the connection's schema metadata for tables named tblName. In the "Tables"
		/// collection, restriction index 2 is the table name; catalog and schema are left
		/// unrestricted, so a match in any schema returns true. The connection must already be
		/// open.
		/// </summary>
		public bool DoesTableExistSQL(ref SqlConnection myConnection, string tblName)
		{
			bool res = false;
			String[] restrictions = new String[3];
			restrictions[2] = tblName;

			DataTable fromdt = myConnection.GetSchema("Tables", restrictions);
			if (fromdt.Rows.Count == 0)
			{
				res = false;
			}
			else
			{
				res = true;
			}
			fromdt.Dispose();
			return res;
		}


       
       
        /// <summary>
        /// Detects a column by running "Select TOP 1 *" and inspecting the column metadata that
        /// Fill places in the DataTable. This works even when the table has no rows. A missing
        /// table makes Fill throw, and the exception goes to the caller.
        /// </summary>
        public bool DoesFieldExistSQL(ref SqlConnection myConnection, string tblName, string fldName)
        {
            bool res = false;
            DataTable fromdt = new DataTable();
            string requete = "Select TOP 1 * from " + tblName;
            SqlDataAdapter myAdapter = new SqlDataAdapter(requete, myConnection);
            myAdapter.Fill(fromdt);

            // IndexOf returns -1 when no column with that name is present.
            int idx = fromdt.Columns.IndexOf(fldName);
            if (idx == -1)
            {
                res = false;
            }
            else
            {
                res = true;
            }
            fromdt.Dispose();
            return res;
        }



		/// <summary>
		/// Creates tableName with a single integer identity primary key column named indexName,
		/// starting at 1 and increasing by 1. Nothing happens if the table already exists. Other
		/// columns are added separately through createFieldSQL.
		/// </summary>
		public void createTableSQL(ref SqlConnection myConnection, string tableName, string indexName)
		{
			if (DoesTableExistSQL(ref myConnection, tableName) == false)
			{
				// The table name is placed directly into the statement, while the column name is
				// wrapped in brackets.
				string requete = "CREATE TABLE " + tableName + " ([" + indexName + "] INTEGER IDENTITY(1,1) PRIMARY KEY);";
				SqlCommand myCommand = new SqlCommand(requete);
				myCommand.Connection = myConnection;
				myCommand.ExecuteNonQuery();
				myCommand.Dispose();
			}
		}

        /// <summary>
        /// Adds fieldName with the SQL type text in fieldType when the column is not already
        /// present. Any failure, including a missing table, is stored in errorT and logged. errorT
        /// is left untouched on success.
        /// </summary>
        public void createFieldSQL(ref SqlConnection myConnection, string tableName, string fieldName, string fieldType, ref string errorT)
        {
            try
            {
                if (DoesFieldExistSQL(ref myConnection, tableName, fieldName) == false)
                {

                    // Créer la commande avec la connexion spécifiée
                    string requete = "ALTER TABLE " + tableName + " ADD [" + fieldName + "] " + fieldType + ";";
                    SqlCommand myCommand = new SqlCommand(requete);
                    myCommand.Connection = myConnection;
                    myCommand.ExecuteNonQuery();
                    myCommand.Dispose();
                }
            }
            catch (Exception myErr)
			{
				errorT = myErr.Message;
				AjouteDebugSQL("createFieldSQL error:" + errorT);
			}
        }

		/// <summary>
		/// Installs sp_ConcateneStatsDiffs_Test on the shared connection string. Running it again
		/// replaces the procedure body instead of failing. Errors are only logged.
		/// </summary>
		public void CreateTestStoredProcedure()
		{
			SqlConnection myConnection = null;
			try
			{
				myConnection = new SqlConnection(myConnectionString);
				if (myConnection != null)
				{
					myConnection.Open();
					
					// Vérifier si la procédure stockée existe déjà
					bool procedureExists = false;
					using (SqlCommand cmdCheck = new SqlCommand("SELECT OBJECT_ID('sp_ConcateneStatsDiffs_Test')", myConnection))
					{
						object result = cmdCheck.ExecuteScalar();
						// OBJECT_ID yields SQL NULL, which arrives as DBNull.Value, when no object
						// has that name. A missing procedure therefore leads to CREATE and an
						// existing one to ALTER.
						procedureExists = (result != DBNull.Value);
					}
					string actionKeyword = procedureExists ? "ALTER" : "CREATE";
					// The procedure consolidates statsDiffs_Test inside one transaction. For each
					// distinct diffId/mdbId pair that has rows with mdbType 0, it looks at today
					// and the three previous days. For each day, it counts the mdbType 0 rows
					// whose lastModified falls on that date. If the count is above zero, it either
					// inserts a row holding that count in mdbType or adds the count to an existing
					// row with mdbType above 0 for that day. Example: 5 type-0 rows today and an
					// existing consolidated value of 3 give 8. Any error rolls the whole run back
					// and is re-raised with severity 16.
					string storedProcedureSql = $@"
        {actionKeyword} PROCEDURE sp_ConcateneStatsDiffs_Test
        AS
        BEGIN
            SET NOCOUNT ON;
            
            DECLARE @ErrorMsg NVARCHAR(MAX);
            DECLARE @Today DATE = CAST(GETDATE() AS DATE);
            
            BEGIN TRY
                BEGIN TRANSACTION;
                
                -- Obtenir tous les couples diffId/mdbId distincts qui ont des enregistrements avec mdbType=0
                DECLARE @StatsCouples TABLE (diffId INT, mdbId INT);
                INSERT INTO @StatsCouples (diffId, mdbId)
                SELECT DISTINCT diffId, mdbId 
                FROM [tvtoolsEVW].[dbo].[statsDiffs_Test] 
                WHERE mdbType = 0;
                
                -- Pour chaque couple diffId/mdbId, traiter les données
                DECLARE @diffId INT, @mdbId INT;
                DECLARE @Count INT;
                DECLARE @CurrentDate DATE;
                
                DECLARE CouplesCursor CURSOR FOR
                SELECT diffId, mdbId FROM @StatsCouples;
                
                OPEN CouplesCursor;
                FETCH NEXT FROM CouplesCursor INTO @diffId, @mdbId;
                
                WHILE @@FETCH_STATUS = 0
                BEGIN
                    -- Traiter jour par jour jusqu'à 4 jours en arrière
                    SET @CurrentDate = @Today;
                    
                    DECLARE @DayCounter INT = 0;
                    WHILE @DayCounter < 4
                    BEGIN
                        -- Compter les enregistrements de type 0 pour ce jour
                        SELECT @Count = COUNT(*) 
                        FROM [tvtoolsEVW].[dbo].[statsDiffs_Test] 
                        WHERE mdbType = 0 
                          AND diffId = @diffId 
                          AND mdbId = @mdbId 
                          AND CONVERT(DATE, lastModified) = @CurrentDate;
                        
                        IF @Count > 0
                        BEGIN
                            -- Vérifier s'il existe déjà un enregistrement consolidé pour ce jour
                            DECLARE @ExistingCount INT = 0;
                            DECLARE @ExistingId INT = NULL;
                            
                            SELECT @ExistingId = compteur, @ExistingCount = mdbType
                            FROM [tvtoolsEVW].[dbo].[statsDiffs_Test]
                            WHERE diffId = @diffId 
                              AND mdbId = @mdbId 
                              AND mdbType > 0
                              AND CONVERT(DATE, lastModified) = @CurrentDate;
                            
                            IF @ExistingId IS NULL
                            BEGIN
                                -- Créer un nouvel enregistrement consolidé
                                INSERT INTO [tvtoolsEVW].[dbo].[statsDiffs_Test] (diffId, mdbId, mdbType, lastModified)
                                VALUES (@diffId, @mdbId, @Count, @CurrentDate);
                            END
                            ELSE
                            BEGIN
                                -- Mettre à jour l'enregistrement existant
                                UPDATE [tvtoolsEVW].[dbo].[statsDiffs_Test]
                                SET mdbType = @ExistingCount + @Count
                                WHERE compteur = @ExistingId;
                            END
                        END
                        
                        -- Passer au jour précédent
                        SET @CurrentDate = DATEADD(DAY, -1, @CurrentDate);
                        SET @DayCounter = @DayCounter + 1;
                    END
                    
                    FETCH NEXT FROM CouplesCursor INTO @diffId, @mdbId;
                END
                
                CLOSE CouplesCursor;
                DEALLOCATE CouplesCursor;
                
                COMMIT TRANSACTION;
            END TRY
            BEGIN CATCH
                IF @@TRANCOUNT > 0
                    ROLLBACK TRANSACTION;
                    
                SET @ErrorMsg = ERROR_MESSAGE();
                RAISERROR(@ErrorMsg, 16, 1);
            END CATCH
        END";

					// Exécuter la requête
					using (SqlCommand myCommand = new SqlCommand(storedProcedureSql, myConnection))
					{
						myCommand.ExecuteNonQuery();
						AjouteDebugSQL($"Procédure sp_ConcateneStatsDiffs_Test {(procedureExists ? "modifiée" : "créée")}");
					}
				}
			}
			catch (Exception ex)
			{
				AjouteDebugSQL("CreateTestStoredProcedure error=" + ex.Message);
			}
			finally
			{
				if (myConnection != null)
				{
					if (myConnection.State == ConnectionState.Open)
					{
						myConnection.Close();
					}
					myConnection.Dispose();
				}
			}
		}

		/// <summary>
		/// Checks statsDiffs_Test against statsDiffs and logs row counts, up to ten differing
		/// consolidated rows, and daily totals. Consolidated rows are those with mdbType above 0.
		/// Rows are matched on diffId, mdbId and the calendar date of lastModified. All results go
		/// only to the debug log.
		/// </summary>
		public void CompareResults()
		{
			SqlConnection myConnection = null;
			try
			{
				myConnection = new SqlConnection(myConnectionString);
				if (myConnection != null)
				{
					myConnection.Open();
					
					AjouteDebugSQL("Comparaison des résultats...");
					
					// Récupérer le nombre d'enregistrements dans les deux tables
					string sqlCount = @"
            SELECT 
                (SELECT COUNT(*) FROM [tvtoolsEVW].[dbo].[statsDiffs]) AS OriginalCount,
                (SELECT COUNT(*) FROM [tvtoolsEVW].[dbo].[statsDiffs_Test]) AS TestCount";
					
					int originalCount = 0;
					int testCount = 0;
					
					using (SqlCommand cmdCount = new SqlCommand(sqlCount, myConnection))
					{
						using (SqlDataReader reader = cmdCount.ExecuteReader())
						{
							if (reader.Read())
							{
								originalCount = reader.GetInt32(0);
								testCount = reader.GetInt32(1);
							}
						}
					}
					
					AjouteDebugSQL($"Nombre d'enregistrements - Original: {originalCount}, Test: {testCount}");
					
					// Comparer les enregistrements qui sont différents
					string sqlCompare = @"
            SELECT 
                CASE 
                    WHEN o.compteur IS NULL THEN 'Seulement dans Test'
                    WHEN t.compteur IS NULL THEN 'Seulement dans Original'
                    WHEN o.mdbType <> t.mdbType THEN 'Différence de mdbType'
                    ELSE 'Identique'
                END AS Status,
                ISNULL(o.diffId, t.diffId) AS diffId,
                ISNULL(o.mdbId, t.mdbId) AS mdbId,
                CONVERT(DATE, ISNULL(o.lastModified, t.lastModified)) AS lastModified,
                o.mdbType AS OriginalType,
                t.mdbType AS TestType
            FROM 
                (SELECT * FROM [tvtoolsEVW].[dbo].[statsDiffs] WHERE mdbType > 0) o
                FULL OUTER JOIN
                (SELECT * FROM [tvtoolsEVW].[dbo].[statsDiffs_Test] WHERE mdbType > 0) t
                ON o.diffId = t.diffId AND o.mdbId = t.mdbId 
                    AND CONVERT(DATE, o.lastModified) = CONVERT(DATE, t.lastModified)
            WHERE o.mdbType <> t.mdbType OR o.compteur IS NULL OR t.compteur IS NULL
            ORDER BY Status, diffId, mdbId, lastModified";
					
					int diffCount = 0;
					using (SqlCommand cmdCompare = new SqlCommand(sqlCompare, myConnection))
					{
						using (SqlDataReader reader = cmdCompare.ExecuteReader())
						{
							while (reader.Read())
							{
								diffCount++;
								// Every difference is counted for the total, but only the first
								// ten are read and logged in detail.
								if (diffCount <= 10) // Limiter l'affichage aux 10 premières différences
								{
									string status = reader.GetString(0);
									int diffId = reader.GetInt32(1);
									int mdbId = reader.GetInt32(2);
									DateTime date = reader.GetDateTime(3);
									object origType = reader.IsDBNull(4) ? "NULL" : reader.GetInt32(4).ToString();
									object testType = reader.IsDBNull(5) ? "NULL" : reader.GetInt32(5).ToString();
									
									AjouteDebugSQL($"Différence: {status}, diffId={diffId}, mdbId={mdbId}, date={date.ToString("yyyy-MM-dd")}, " +
                                        $"Original={origType}, Test={testType}");
								}
							}
						}
					}
					
					if (diffCount == 0)
					{
						AjouteDebugSQL("Aucune différence trouvée dans les enregistrements consolidés!");
					}
					else
					{
						AjouteDebugSQL($"Total des différences: {diffCount}");
					}
					
					// Vérifier les totaux par jour et comparer les sommes
					string sqlTotals = @"
            SELECT 
                'Original' AS Source,
                CONVERT(DATE, lastModified) AS Date,
                SUM(mdbType) AS TotalCount
            FROM [tvtoolsEVW].[dbo].[statsDiffs]
            WHERE mdbType > 0
            GROUP BY CONVERT(DATE, lastModified)
            
            UNION ALL
            
            SELECT 
                'Test' AS Source,
                CONVERT(DATE, lastModified) AS Date,
                SUM(mdbType) AS TotalCount
            FROM [tvtoolsEVW].[dbo].[statsDiffs_Test]
            WHERE mdbType > 0
            GROUP BY CONVERT(DATE, lastModified)
            
            ORDER BY Date, Source";
					
					AjouteDebugSQL("Totaux par jour:");
					using (SqlCommand cmdTotals = new SqlCommand(sqlTotals, myConnection))
					{
						using (SqlDataReader reader = cmdTotals.ExecuteReader())
						{
							DateTime? lastDate = null;
							int? origTotal = null;
							
							while (reader.Read())
							{
								string source = reader.GetString(0);
								DateTime date = reader.GetDateTime(1);
								int count = reader.GetInt32(2);
								
								// A Test total is logged only when it directly follows an Original
								// total for the same date. Dates present in only one table are
								// read but not printed. Example: Original 120 and Test 118 on the
								// same day log a difference of -2.
								if (lastDate != null && lastDate.Value == date && source == "Test" && origTotal != null)
								{
									// Nous avons le total original et le total test pour cette date
									AjouteDebugSQL($"Date: {date.ToString("yyyy-MM-dd")}, Original: {origTotal}, Test: {count}, " +
                                        $"Différence: {count - origTotal}");
									// Clearing origTotal stops that Original value from pairing
									// with any later row.
									origTotal = null;
								}
								else if (source == "Original")
								{
									lastDate = date;
									origTotal = count;
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				AjouteDebugSQL("CompareResults error=" + ex.Message);
			}
		}
		/// <summary>
		/// Runs the consolidation procedure once on the test table and logs its start, its end, or
		/// its error message.
		/// </summary>
		public void RunTestStoredProcedure()
		{
			SqlConnection myConnection = null;
			try
			{
				myConnection = new SqlConnection(myConnectionString);
				if (myConnection != null)
				{
					myConnection.Open();
					
					AjouteDebugSQL("Exécution de la procédure stockée de test...");
					
					using (SqlCommand myCommand = new SqlCommand("EXEC sp_ConcateneStatsDiffs_Test", myConnection))
					{
						// The timeout is in seconds. The procedure loops through a cursor over
						// every pair and four days, so it can run far longer than the default
						// command timeout.
						myCommand.CommandTimeout = 3600; // Timeout de 1 heure
						myCommand.ExecuteNonQuery();
					}
					
					AjouteDebugSQL("Procédure stockée de test terminée");
				}
			}
			catch (Exception ex)
			{
				AjouteDebugSQL("RunTestStoredProcedure error=" + ex.Message);
			}
		}

		/// <summary>
		/// Rebuilds statsDiffs_Test as a full copy of statsDiffs so the test procedure can run
		/// without touching the real data. Any existing copy is dropped first, so each call starts
		/// from the current contents of statsDiffs.
		/// </summary>
		public void CreateTestTable()
		{
			SqlConnection myConnection = null;
			try
			{
				myConnection = new SqlConnection(myConnectionString);
				if (myConnection != null)
				{
					myConnection.Open();
					
					// Vérifier si la table existe déjà et la supprimer si nécessaire
					bool tableExists = false;
					using (SqlCommand cmdCheck = new SqlCommand("SELECT OBJECT_ID('tvtoolsEVW.dbo.statsDiffs_Test')", myConnection))
					{
						object result = cmdCheck.ExecuteScalar();
						tableExists = (result != DBNull.Value);
					}
					
					if (tableExists)
					{
						using (SqlCommand cmdDrop = new SqlCommand("DROP TABLE [tvtoolsEVW].[dbo].[statsDiffs_Test]", myConnection))
						{
							cmdDrop.ExecuteNonQuery();
							AjouteDebugSQL("Table statsDiffs_Test supprimée");
						}
					}
					
					// Créer la table par copie structurelle
					string sqlCreate = @"
            SELECT *
            INTO [tvtoolsEVW].[dbo].[statsDiffs_Test]
            FROM [tvtoolsEVW].[dbo].[statsDiffs]
            WHERE 1 = 0";
					
					using (SqlCommand cmdCreate = new SqlCommand(sqlCreate, myConnection))
					{
						cmdCreate.ExecuteNonQuery();
						AjouteDebugSQL("Table statsDiffs_Test créée");
					}
					
					// Ajouter une clé primaire
					string sqlAddPK = @"
            IF NOT EXISTS (SELECT * FROM sys.key_constraints 
                           WHERE name = 'PK_statsDiffs_Test' 
                           AND parent_object_id = OBJECT_ID('tvtoolsEVW.dbo.statsDiffs_Test'))
            ALTER TABLE [tvtoolsEVW].[dbo].[statsDiffs_Test] 
            ADD CONSTRAINT PK_statsDiffs_Test PRIMARY KEY (compteur)";
					
					using (SqlCommand cmdAddPK = new SqlCommand(sqlAddPK, myConnection))
					{
						cmdAddPK.ExecuteNonQuery();
					}
					
					// Copier les données
					string sqlInsert = @"
            SET IDENTITY_INSERT [tvtoolsEVW].[dbo].[statsDiffs_Test] ON;
            
            INSERT INTO [tvtoolsEVW].[dbo].[statsDiffs_Test] 
                (compteur, diffId, mdbId, mdbType, lastModified)
            SELECT 
                compteur, diffId, mdbId, mdbType, lastModified 
            FROM [tvtoolsEVW].[dbo].[statsDiffs];
            
            SET IDENTITY_INSERT [tvtoolsEVW].[dbo].[statsDiffs_Test] OFF;";
					
					using (SqlCommand cmdInsert = new SqlCommand(sqlInsert, myConnection))
					{
						cmdInsert.ExecuteNonQuery();
						AjouteDebugSQL("Données copiées dans statsDiffs_Test");
					}
				}
			}
			catch (Exception ex)
			{
				AjouteDebugSQL("CreateTestTable error=" + ex.Message);
			}
		}

		/// <summary>
		/// Empties the DeviceStates table and then calls the token and registration-code cleanups.
		/// Those two calls run after the connection is released and whether or not the delete
		/// succeeded, because they are outside the try block.
		/// </summary>
		public void cleanDatabaseSQL()
		{
			SqlConnection myConnection = null;
			try
			{
				myConnection = new SqlConnection(myConnectionString);
				if (myConnection != null)
				{
					myConnection.Open();
					// The DELETE has no WHERE clause, so every device state row is removed.
					string requete = "DELETE FROM DeviceStates;";
					SqlCommand myCommand = new SqlCommand(requete);
					myCommand.Connection = myConnection;
					myCommand.ExecuteNonQuery();
					myCommand.Dispose();
				}
			}
			catch (Exception myErr)
			{
				AjouteDebugSQL("cleanDatabaseSQL error=" + myErr.Message);
			}
			finally
			{
				if (myConnection != null)
				{
					if (myConnection.State == ConnectionState.Open)
					{
						myConnection.Close();
					}
					myConnection.Dispose();
				}
			}

			CleanupExpiredTokens();
			CleanupExpiredRegistrationCodes();
		}
	}
}
