/*
 * Reads, writes and deletes schedule element items, applies batched edits, runs multi-criterion
 * searches and queues jobs, mostly in two variants: one over SqlClient (the ...SQL methods) and
 * one over SQL Server Compact (the ...CE methods). Overloads without a connection parameter open
 * their own connection, using myConnectionStringRead for pure reads and myConnectionString for the
 * rest, catch exceptions instead of throwing them, and release the connection in finally. The
 * overloads that take a ref connection reuse the caller's open connection and let exceptions reach
 * the caller. The SqlClient writes also add audit rows through logsInsertSQL, while the CE methods
 * shown here take no user ID. Searches build a list of row ids by combining each criterion's
 * result with AND or OR, then fill per-row sort columns from the criterion query itself or from a
 * follow-up lookup in the Rens tables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using System.Text;
namespace QuaviZo.sources {
	public partial class TVToolsLocalDatabase {
		/// <summary>
		/// Loads one schedule element by its CompteurSE, then its items ordered by order1, both
		/// over one read connection. If several element rows match, the last one read wins. When
		/// the element row is missing but items exist, an empty SElement is created, so a caller
		/// still gets an object holding the items. With no rows at all it returns null. On an
		/// exception the message goes to error and whatever was built so far is returned.
		/// </summary>
		public SElement getSElementSQL(int ID){
			SElement res=null;
			SqlConnection myConnection=null;
			try{
				myConnection=new SqlConnection(myConnectionStringRead);
				if (myConnection!=null){
					myConnection.Open();
					string queryRestore="SELECT * FROM ScheduleElements WHERE CompteurSE=@ID;";
					SqlCommand restorequery = new SqlCommand(queryRestore);
					restorequery.Connection = myConnection;
					restorequery.Parameters.Add("@id",SqlDbType.Int).Value=ID;

					SqlDataReader queryCommand = restorequery.ExecuteReader();
					while (queryCommand.Read()){
						res=readSElementSQL(queryCommand);

					}
					// Always call Close when done reading.
					queryCommand.Close();
					queryCommand.Dispose();
					restorequery.Dispose();

					// The first reader was closed above because SqlClient allows only one open
					// reader per connection unless multiple active result sets are enabled.
					queryRestore="SELECT * FROM ScheduleElementItems WHERE SEID=@SEID ORDER BY order1;";
					restorequery = new SqlCommand(queryRestore);
					restorequery.Connection = myConnection;
					restorequery.Parameters.Add("@SEID",SqlDbType.Int).Value=ID;
					queryCommand = restorequery.ExecuteReader();
					while (queryCommand.Read()){
						if (res==null){
							res=new SElement();
						}
						SEItem sei=readSEItemSQL(queryCommand);
						res._seil.Add(sei);
						// Each item overwrites CompteurSE with its SEID. All items share SEID=ID
						// because of the WHERE clause, so this only changes anything when no
						// element row was found.
						res.CompteurSE=sei.SEID;
					}
					// Always call Close when done reading.
					queryCommand.Close();
					queryCommand.Dispose();
					restorequery.Dispose();
				}
			}
			catch (Exception ex){
				// Ok c'est p-e mieux de l'ignorer ici
				error=ex.Message;
			}
			finally {

				// This runs whether the queries succeeded or threw, so the connection is released
				// in both cases.
				if (myConnection!=null) {
					if (myConnection.State==ConnectionState.Open)
						myConnection.Close();
					myConnection.Dispose();
				}
			}
			return res;
		}
		/// <summary>
		/// Returns null only when compteur is 0. Otherwise it returns a list ordered by order1,
		/// which is empty when the element has no items. Because the list is created before the
		/// try, a failure partway through returns the items read so far and leaves the message in
		/// error.
		/// </summary>
		public List<SEItem> readAllSEItemOfSElementSQL(int compteur){
			if (compteur==0)return null;
			List<SEItem> res=new List<SEItem>();
			SqlConnection myConnection=null;
			try{
				myConnection=new SqlConnection(myConnectionStringRead);
				if (myConnection!=null){
					myConnection.Open();
					int ID=compteur;
					String myQuery = "SELECT ScheduleElementItems.* FROM ScheduleElementItems "+
								 " WHERE (((ScheduleElementItems.SEID)=@SEID)) ORDER BY ScheduleElementItems.order1;";
					SqlCommand SelectCommand = new SqlCommand(myQuery);
					SelectCommand.Connection = myConnection;
					SelectCommand.Parameters.Add("@SEID",SqlDbType.Int).Value=ID;
					SqlDataReader myReader = SelectCommand.ExecuteReader();
					while (myReader.Read()){
						SEItem sei=readSEItemSQL(myReader);
						res.Add(sei);

					}
					// Always call Close when done reading.
					myReader.Close();
					myReader.Dispose();
					SelectCommand.Dispose();

				}
			}
			catch (Exception ex){
				// Ok c'est p-e mieux de l'ignorer ici
				error=ex.Message;
			}
			finally {

				if (myConnection!=null) {
					if (myConnection.State==ConnectionState.Open)
						myConnection.Close();
					myConnection.Dispose();
				}
			}
			return res;
		}
		/// <summary>
		/// Opens a write connection and inserts the item through the connection overload, which
		/// stores the new identity in sei.CompteurSEI. For a nonzero idUser it then writes a log
		/// row. The log step comes after the insert so that idElt is the fresh ID rather than 0.
		/// Exceptions are kept in error and written to the debug output, not rethrown.
		/// </summary>
		public void creeSEItemSQL(ref SEItem sei,int idUser){
			SqlConnection myConnection=null;
			try{
				myConnection=new SqlConnection(myConnectionString);
				if (myConnection!=null){
					myConnection.Open();
					creeSEItemSQL(ref myConnection,ref sei);
					if (idUser!=0){
						logs log=new logs();
						log.dt=DateTime.Now;
						log.idElt=sei.CompteurSEI;
						log.idUser=idUser;
						log.type=(int)logsType.typeAddElement;
						logsInsertSQL(myConnection,log);
					}
				}
			}
			catch (Exception ex){
				// Ok c'est p-e mieux de l'ignorer ici
				error=ex.Message;
				AjouteDebugSQL("updateLastModifScheduleGroupsSQL error:"+error);
			}
			finally {
				if (myConnection!=null) {
					if (myConnection.State==ConnectionState.Open)
						myConnection.Close();
					myConnection.Dispose();
				}
			}
		}
		/// <summary>
		/// Works like the insert wrapper: it opens a write connection, updates the row matched by
		/// sei.CompteurSEI and, for a nonzero idUser, logs with the type typeAddElement. Nothing
		/// reports whether a row was actually matched.
		/// </summary>
		public void updateSEItemSQL(ref SEItem sei,int idUser){
			SqlConnection myConnection=null;
			try{
				myConnection=new SqlConnection(myConnectionString);
				if (myConnection!=null){
					myConnection.Open();
					updateSEItemSQL(ref myConnection,ref sei);
					if (idUser!=0){
						logs log=new logs();
						log.dt=DateTime.Now;
						log.idElt=sei.CompteurSEI;
						log.idUser=idUser;
						log.type=(int)logsType.typeAddElement;
						logsInsertSQL(myConnection,log);
					}
				}
			}
			catch (Exception ex){
				// Ok c'est p-e mieux de l'ignorer ici
				error=ex.Message;
				AjouteDebugSQL("updateLastModifScheduleGroupsSQL error:"+error);
			}
			finally {
				if (myConnection!=null) {
					if (myConnection.State==ConnectionState.Open)
						myConnection.Close();
					myConnection.Dispose();
				}
			}
		}
		public void creeSEItemSQL(ref SqlConnection myConnection,ref SEItem sei){
			string queryString = "";
			queryString = "INSERT INTO ScheduleElementItems"+
				"([SEID],[MediaItemID]"+
				",[typeSEI]"+
				",[order1]"+
				",[condSEI]"+
				",[duration]"+
				",[FlagsWA]"+
				",[paramSEI])"+
				" VALUES "+
				"(@SEID,@MediaItemID,@typeSEI,@order,@condSEI,@duration"+
				",@FlagsWA,@paramSEI);";
			SqlCommand myQuery = new SqlCommand(queryString);
			// SqlClient binds parameters by name, so these Add calls need not follow the column
			// order. @order feeds the order1 column.
			myQuery.Parameters.Add("@SEID",SqlDbType.Int).Value=sei.SEID;
			myQuery.Parameters.Add("@MediaItemID",SqlDbType.Int).Value=sei.MediaItemID;
			myQuery.Parameters.Add("@typeSEI",SqlDbType.Int).Value=sei.typeSEI;
			myQuery.Parameters.Add("@order",SqlDbType.Int).Value=sei.order;
			myQuery.Parameters.Add("@duration",SqlDbType.Int).Value=sei._duration;
			myQuery.Parameters.Add("@FlagsWA",SqlDbType.Int).Value=sei._FlagsWA;
			// Size -1 declares nvarchar(max), so long text is not cut to a fixed length.
			myQuery.Parameters.Add("@condSEI",SqlDbType.NVarChar, -1).Value=(sei._condSEI==null)? "" : sei._condSEI;
			myQuery.Parameters.Add("@paramSEI",SqlDbType.NVarChar, -1).Value=(sei._paramSEI==null)? "" : sei._paramSEI;
			myQuery.Connection = myConnection;
			int numID;
			myQuery.ExecuteNonQuery();
			// The same command object is reused. Its parameters stay attached, but the new text
			// does not reference them.
			queryString = "Select @@Identity";
			myQuery.CommandText= queryString;
			// ExecuteScalar returns @@Identity as a decimal, hence Convert.ToInt32 rather than a
			// cast.
			numID = Convert.ToInt32(myQuery.ExecuteScalar());
			// Written back through ref so the caller's variable carries the new key, which the
			// logging wrappers then read.
			sei.CompteurSEI=numID;
			myQuery.Dispose();
		}
		/// <summary>
		/// Updates every editable column of the row whose key is CompteurSEI. SEID is not in the
		/// SET list, so an item cannot be moved to another element this way. If no row matches,
		/// nothing changes and no error is raised.
		/// </summary>
		public void updateSEItemSQL(ref SqlConnection myConnection,ref SEItem sei){
			string queryString = "";
			queryString = "UPDATE ScheduleElementItems "+
				" SET [MediaItemID]=@MediaItemID"+
				",[typeSEI]=@typeSEI"+
				",[order1]=@order"+
				",[condSEI]=@condSEI"+
				",[duration]=@duration"+
				",[FlagsWA]=@FlagsWA"+
				",[paramSEI]=@paramSEI"+
				" WHERE (([CompteurSEI])=@CompteurSEI);";
			SqlCommand myQuery = new SqlCommand(queryString);
			myQuery.Parameters.Add("@MediaItemID",SqlDbType.Int).Value=sei.MediaItemID;
			myQuery.Parameters.Add("@typeSEI",SqlDbType.Int).Value=sei.typeSEI;
			myQuery.Parameters.Add("@order",SqlDbType.Int).Value=sei.order;
			myQuery.Parameters.Add("@duration",SqlDbType.Int).Value=sei._duration;
			myQuery.Parameters.Add("@FlagsWA",SqlDbType.Int).Value=sei._FlagsWA;
			myQuery.Parameters.Add("@CompteurSEI",SqlDbType.Int).Value=sei.CompteurSEI;
			myQuery.Parameters.Add("@condSEI",SqlDbType.NVarChar, -1).Value=(sei._condSEI==null)? "" : sei._condSEI;
			myQuery.Parameters.Add("@paramSEI",SqlDbType.NVarChar, -1).Value=(sei._paramSEI==null)? "" : sei._paramSEI;
			myQuery.Connection = myConnection;
			myQuery.ExecuteNonQuery();
			myQuery.Dispose();
		}
		/// <summary>
		/// Inserts or updates one item on the caller's connection. CompteurSEI 0 means the item was
		/// never saved, so it is attached to SEID and inserted. A nonzero ID is looked up first: if
		/// the row is found it is updated, and if it is missing it is inserted. In both of those
		/// cases the SEID argument is ignored and sei.SEID is used as it is. Afterwards, for a
		/// nonzero idUser, a log row records the final ID with media and type; for example
		/// MediaItemID 12 and typeSEI 2 give Param1 mei=12,typeSEI=2. Exceptions are not caught
		/// here.
		/// </summary>
		public void updateSEItemOuCreeSQL(ref SqlConnection myConnection,ref SEItem sei,int SEID,int idUser){
			if (sei.CompteurSEI==0){
				sei.SEID=SEID;
				creeSEItemSQL(ref myConnection,ref sei);
			}
			else{
				string queryString = "SELECT ScheduleElementItems.* FROM ScheduleElementItems "+
					" WHERE (((ScheduleElementItems.CompteurSEI)=@CompteurSEI));";
				SqlCommand SelectCommand = new SqlCommand(queryString);
				SelectCommand.Connection = myConnection;
				SelectCommand.Parameters.Add("@CompteurSEI",SqlDbType.Int).Value=sei.CompteurSEI;
				SqlDataReader myReader = SelectCommand.ExecuteReader();
				if (myReader.Read()){
					// The reader is closed before the update because SqlClient rejects a second
					// command while a reader is still open on the connection.
					myReader.Close();
					myReader.Dispose();
					SelectCommand.Dispose();
					updateSEItemSQL(ref myConnection,ref sei);
				}
				else{
					// Create instead
					myReader.Close();
					myReader.Dispose();
					SelectCommand.Dispose();
					// The insert assigns a new identity that replaces the CompteurSEI the caller
					// sent.
					creeSEItemSQL(ref myConnection,ref sei);
				}
			}
			AjouteDebugSQL("updateSEItemOuCreeSQL:"+sei.CompteurSEI.ToString());
			if (idUser!=0){
				logs log=new logs();
				log.dt=DateTime.Now;
				log.idElt=sei.CompteurSEI;
				log.idUser=idUser;
				log.type=(int)logsType.typeCreateElement;
				log.Param1="mei="+sei.MediaItemID.ToString()+
					",typeSEI="+sei.typeSEI.ToString()
					;
				logsInsertSQL(myConnection,log);
			}

		}
		/// <summary>
		/// Deletes one item by ID on the caller's connection, then always writes a delete log row,
		/// even when idUser is 0 or no row was deleted. The other log steps in this class check
		/// idUser first.
		/// </summary>
		public void detruitSEItemSQL(ref SqlConnection myConnection,int compteurSEI,int idUser){
			AjouteDebugSQL("doit detruire SEItem Compteur2:"+compteurSEI.ToString());
			string queryString="DELETE FROM ScheduleElementItems WHERE ((CompteurSEI)=@compteurSEI);";
			SqlCommand updateCommand=new SqlCommand(queryString);
			updateCommand.Connection = myConnection;
			updateCommand.Parameters.Add("@compteurSEI",SqlDbType.Int).Value=compteurSEI;
			updateCommand.ExecuteNonQuery();
			updateCommand.Dispose();
			logs log=new logs();
			log.dt=DateTime.Now;
			log.idElt=compteurSEI;
			log.idUser=idUser;
			log.type=(int)logsType.typeDeleteElement;
			logsInsertSQL(myConnection,log);
		}
		/// <summary>
		/// Opens a write connection for a single delete. Failures are stored in error and written
		/// to the debug output, not thrown.
		/// </summary>
		public void detruitSEItemSQL(int compteurSEI,int idUser){
			SqlConnection myConnection=null;
			try{
				myConnection=new SqlConnection(myConnectionString);
				if (myConnection!=null){
					myConnection.Open();
					detruitSEItemSQL(ref myConnection,compteurSEI,idUser);
				}
			}
			catch (Exception ex){
				error=ex.Message;
				AjouteDebugSQL("detruitSEItemSQLs: error:"+error);
			}
			finally {
				if (myConnection!=null) {
					if (myConnection.State==ConnectionState.Open)
						myConnection.Close();
					myConnection.Dispose();
				}
			}
		}
		/// <summary>
		/// Applies a batch of edits on one write connection in a fixed order. It saves schedules
		/// with their nested elements and items, then loose elements with their items, then loose
		/// items. Only after that does it delete elements, items and schedules, so anything both
		/// saved and listed for deletion ends up deleted. No transaction wraps the steps: an
		/// exception stops the batch, the earlier writes stay committed, and the message goes to
		/// error.
		/// </summary>
		public void effectueModifsSQL(valiseAModif vAM,int idUser){
			AjouteDebugSQL("effectueModifs");
			SqlConnection myConnection=null;
			try{
				myConnection=new SqlConnection(myConnectionString);
				if (myConnection!=null){
					myConnection.Open();
					List<Schedule> sl=vAM.sl;
					if (sl!=null && sl.Count>0){
						for (int i=0;i<sl.Count;i++){
							Schedule s=sl[i];
							if (s!=null){
								// The schedule is saved before its elements, which then receive
								// s.CompteurS as read after this call. In the same way, each
								// element's CompteurSE is read after it is saved and passed to its
								// items.
								updateScheduleOuCreeSQL(ref myConnection,ref s,idUser);
								if (s.sel!=null && s.sel.Count>0){
									for (int j=0;j<s.sel.Count;j++){
										SElement se=s.sel[j];
										updateSElementOuCreeSQL(ref myConnection,ref se,s.CompteurS,idUser);
										if (se._seil!=null && se._seil.Count>0){
											for (int k=0;k<se._seil.Count;k++){
												SEItem sei=se._seil[k];
												// Items with lie set are never written by this
												// batch, in any of the three passes.
												if (!sei.lie)
													updateSEItemOuCreeSQL(ref myConnection,ref sei,se.CompteurSE,idUser);
											}
										}
									}
								}
							}

						}
					}
					List<SElement> sel=vAM.se;
					if (sel!=null && sel.Count>0){
						for (int i=0;i<sel.Count;i++){
							SElement se=sel[i];
							// A loose element is saved under the ScheduleID it already carries.
							updateSElementOuCreeSQL(ref myConnection,ref se,se.ScheduleID,idUser);
							if (se._seil!=null && se._seil.Count>0){
								for (int k=0;k<se._seil.Count;k++){
									SEItem sei=se._seil[k];
									if (!sei.lie)
										updateSEItemOuCreeSQL(ref myConnection,ref sei,se.CompteurSE,idUser);
								}
							}
							// Marks the owning schedule as modified now, once per loose element.
							// The nested pass above does not do this.
							updateScheduleLastModifiedSQL(ref myConnection,se.ScheduleID,DateTime.Now);
						}
					}
					List<SEItem> sei2=vAM.sei;
					if (sei2!=null && sei2.Count>0){
						for (int i=0;i<sei2.Count;i++){
							SEItem sei=sei2[i];
							if (!sei.lie)
								updateSEItemOuCreeSQL(ref myConnection,ref sei,sei.SEID,idUser);
						}
					}
					if (vAM.SElementAVirer!=null && vAM.SElementAVirer.Count>0){
						for (int i=0;i<vAM.SElementAVirer.Count;i++){
							detruitSElementSQL(ref myConnection,vAM.SElementAVirer[i],idUser);
						}
					}
					if (vAM.SEItemAVirer!=null && vAM.SEItemAVirer.Count>0){
						for (int i=0;i<vAM.SEItemAVirer.Count;i++){
							detruitSEItemSQL(ref myConnection,vAM.SEItemAVirer[i],idUser);
						}
					}
					if (vAM.ScheduleAVirer!=null && vAM.ScheduleAVirer.Count>0){
						for (int i=0;i<vAM.ScheduleAVirer.Count;i++){
							detruitScheduleSQL(ref myConnection,vAM.ScheduleAVirer[i],idUser,0);
						}
					}
				}
			}
			catch (Exception ex){
				error=ex.Message;
				AjouteDebugSQL("effectueModifsCE: error:"+error);
			}
			finally {
				if (myConnection!=null) {
					if (myConnection.State==ConnectionState.Open)
						myConnection.Close();
					myConnection.Dispose();
				}
			}
			AjouteDebugSQL("effectueModifs fin");
		}
		/// <summary>
		/// Opens a write connection to delete one schedule through the connection overload. Errors
		/// go to error and to the debug output.
		/// </summary>
		public void detruitScheduleSQL(int scheduleID,int idUser){
			SqlConnection myConnection=null;
			try{
				myConnection=new SqlConnection(myConnectionString);
				if (myConnection!=null){
					myConnection.Open();
					detruitScheduleSQL(ref myConnection,scheduleID,idUser,0);
				}
			}
			catch (Exception ex){
				error=ex.Message;
				AjouteDebugSQL("detruitScheduleSQL: error:"+error);
			}
			finally {
				if (myConnection!=null) {
					if (myConnection.State==ConnectionState.Open)
						myConnection.Close();
					myConnection.Dispose();
				}
			}
			AjouteDebugSQL("detruitScheduleSQL fin");
		}
		/// <summary>
		/// Counts the rows of Companies and resets the database for myCompanyID only when there are
		/// at least two. With zero or one company, or when the query fails before two rows are
		/// counted, it returns false and writes nothing. The catch is empty, so such a failure is
		/// reported only through the false result. resetDatabaseSQL runs after this connection has
		/// been released.
		/// </summary>
		public bool deleteDatabaseSQL(int myCompanyID){
			SqlConnection myConnection=null;
			int numCompanies=0;
			try{
				myConnection=new SqlConnection(myConnectionString);
				if (myConnection!=null){
					myConnection.Open();
					string queryCompanies="SELECT * FROM Companies;";
					SqlCommand queryCompaniescommand = new SqlCommand(queryCompanies);
					queryCompaniescommand.Connection = myConnection;
					// CommandBehavior.CloseConnection makes closing the reader also close the
					// connection, which is why the finally block checks State before calling
					// Close.
					SqlDataReader queryCommand = queryCompaniescommand.ExecuteReader(CommandBehavior.CloseConnection);
					while (queryCommand.Read()){
						numCompanies++;
					}
					// Always call Close when done reading.
					queryCommand.Close();
					queryCommand.Dispose();
					queryCompaniescommand.Dispose();
				}

			}
			catch {}
			finally {
				if (myConnection!=null) {
					if (myConnection.State==ConnectionState.Open)
						myConnection.Close();
					myConnection.Dispose();
				}
			}
			if (numCompanies<2) {
				return false;
			} else {
				resetDatabaseSQL(myCompanyID);
				return true;
			}
		}
		/// <summary>
		/// Fills one sort column of a search result from the Rens table that matches the criterion
		/// type, keyed by field number and the row's id. Only the first matching row is read. With
		/// no row, the column keeps its old value, which is null for a fresh result. A database
		/// NULL still stores a column object with default values. A type outside the four handled
		/// returns the source untouched. The object is changed in place and returned, and its
		/// columns array must have a slot at colonne.
		/// </summary>
		public RechercheElementRes DoSearchCompleterSQL(ref SqlConnection myConnection,RechercheElementRes source,RechercheElementInfoT search
		                              ,int colonne){
			RechercheElementRes res=source;
			string myQuery="";
			switch (search.type){
				case (int)RechercheElementType.reElementNombre:
				myQuery="SELECT RensNum.[val] "+
					" FROM RensNum "+
					" WHERE (((RensNum.[numeroChamp])=@numeroChamp) AND ((RensNum.[numId])=@numId))";
				break;
				case (int)RechercheElementType.reElementString:
				myQuery="SELECT RensString.[datas] "+
					" FROM RensString "+
					" WHERE (((RensString.[numeroChamp])=@numeroChamp) AND ((RensString.[numId])=@numId))";
				break;
				case (int)RechercheElementType.reElementMemo:
				myQuery="SELECT RensMemo.[val] "+
					" FROM RensMemo "+
					" WHERE (((RensMemo.[numeroChamp])=@numeroChamp) AND ((RensMemo.[numId])=@numId))";
				break;
				case (int)RechercheElementType.reElementDate:
				myQuery="SELECT RensDate.[val] "+
					" FROM RensDate "+
					" WHERE (((RensDate.[numeroChamp])=@numeroChamp) AND ((RensDate.[numId])=@numId))";
				break;
				default:return res;
			}
			SqlCommand SelectCommand=new SqlCommand(myQuery);
			SelectCommand.Connection = myConnection;
			SelectCommand.Parameters.Add("@numeroChamp",SqlDbType.Int).Value=search.numeroChamp;
			SelectCommand.Parameters.Add("@numId",SqlDbType.Int).Value=source.id;
			// Runs on the caller's connection and leaves it open. The reader is closed before
			// returning so the next lookup can use the same connection.
			SqlDataReader myReader = SelectCommand.ExecuteReader();
			if (myReader.Read())
			{
				RechercheElementResColumn cr=new RechercheElementResColumn();
				cr.id=res.id;
				switch (search.type){
					case (int)RechercheElementType.reElementNombre:
					if (!myReader.IsDBNull(0))
						cr.valNum=myReader.GetInt32(0);
					break;
					case (int)RechercheElementType.reElementString:
					// String and memo values are both read as text from column 0.
					case (int)RechercheElementType.reElementMemo:
					if (!myReader.IsDBNull(0))
						cr.valString=myReader.GetString(0);
					break;
					case (int)RechercheElementType.reElementDate:
					if (!myReader.IsDBNull(0))
						cr.valDate=myReader.GetDateTime(0);
					break;
				}
				res.columns[colonne]=cr;

			}
			// Always call Close when done reading.
			myReader.Close();
			myReader.Dispose();

			SelectCommand.Dispose();

			return res;

		}
		/// <summary>
		/// Runs each criterion that has query text. Column 0 must hold a row id, and when the
		/// criterion sorts, column 1 holds its sort value. The id lists are combined from left to
		/// right: andOr 0 intersects, and any other value appends ids not yet present. For example,
		/// A (AND) returns 3,5,7, B (AND) returns 5,7,9 and C (OR) returns 1,5; the running list
		/// goes 3,5,7, then 5,7, then 5,7,1. The result is null when an AND criterion returns no
		/// rows, when no ids remain, or when an exception occurs.
		/// </summary>
		public List<RechercheElementRes> DoSearchSQL(List<RechercheElementInfoT> myQueryL){
			string myQuery="";
			List<int> res=null;
			RechercheElementRes ree=new RechercheElementRes();
			Dictionary<int,RechercheElementRes> reel=new Dictionary<int, RechercheElementRes>();
			List<RechercheElementRes> resComplet=null;
			SqlConnection myConnection=null;
			try{
				myConnection=new SqlConnection(myConnectionStringRead);
				if (myConnection!=null){
					myConnection.Open();
					for (int i=0;i<myQueryL.Count;i++){
						if (myQueryL[i].myQuery!=""){
							myQuery=myQueryL[i].myQuery;
							SqlCommand SelectCommand=new SqlCommand(myQuery);
							SelectCommand.Connection = myConnection;
							SqlDataReader myReader = SelectCommand.ExecuteReader();
							List<int> res1=new List<int>();
							while (myReader.Read())
							{
								bool found=false;
								int myCompteur=0;
								// A row whose id is NULL is skipped entirely, including its sort
								// value.
								if (!myReader.IsDBNull(0)){
									myCompteur=myReader.GetInt32(0);
									res1.Add(myCompteur);
									found=true;
								}
								if (found && myQueryL[i].sort!=0){
									int type=myQueryL[i].type;
									RechercheElementResColumn cr=new RechercheElementResColumn();
									cr.id=myCompteur;
									switch (type){
										case (int)RechercheElementType.reElementNombre:
										if (!myReader.IsDBNull(1))
											cr.valNum=myReader.GetInt32(1);
										break;
										case (int)RechercheElementType.reElementString:
										case (int)RechercheElementType.reElementMemo:
										if (!myReader.IsDBNull(1))
											cr.valString=myReader.GetString(1);
										break;
										case (int)RechercheElementType.reElementDate:
										if (!myReader.IsDBNull(1))
											cr.valDate=myReader.GetDateTime(1);
										break;
									}
									// Sort values are kept per id across all criteria in reel,
									// each in the slot of its criterion index i, so one result row
									// can carry values from several queries.
									if (reel.ContainsKey(myCompteur)){
										RechercheElementRes re=reel[myCompteur];
										re.columns[i]=cr;
									}
									else{
										RechercheElementRes re=new RechercheElementRes();
										// The array has one slot per criterion, including criteria
										// without a query, so DoSearchCompleterSQL can fill those
										// slots later.
										re.columns=new RechercheElementResColumn[myQueryL.Count];
										re.id=myCompteur;
										re.columns[i]=cr;
										reel.Add(myCompteur,re);
									}
								}
							}
							// Always call Close when done reading.
							myReader.Close();
							myReader.Dispose();
							SelectCommand.Dispose();
							if (myQueryL[i].andOr==0){
								if (res1.Count==0){
									// An empty AND result empties the whole search, so the
									// remaining criteria are not run.
									res=null;
									break;
								}
								else{
									// The first non-empty list is copied as it is, duplicates
									// included. Later AND steps keep only the ids also found in
									// res1.
									if (res==null){
										res=new List<int>();
										res.AddRange(res1);
									}
									else
										res.RemoveAll(elem => !res1.Contains(elem));
								}
							}
							else{
								// An OR criterion with no rows leaves the running list unchanged.
								if (res1.Count>0){
									if (res==null){
										res=new List<int>();
										res.AddRange(res1);
									}
									else{
										// New ids are appended in res1 order after the existing
										// ones, so earlier criteria set the leading order of the
										// results.
										List<int> res12=res1.FindAll(elem => !res.Contains(elem));
										foreach(int i12 in res12){ res.Add(i12); }
									}
								}
							}
						}
					}
					// The output follows the order of res. An id that never received a sort value
					// still gets a result with a full-length, empty columns array.
					if (res!=null && res.Count>0){
						resComplet=new List<RechercheElementRes>();
						for (int i=0;i<res.Count;i++){
							if (reel.ContainsKey(res[i]))
								resComplet.Add(reel[res[i]]);
							else{
								RechercheElementRes re2=new RechercheElementRes();
								re2.id=res[i];
								re2.columns=new RechercheElementResColumn[myQueryL.Count];
								resComplet.Add(re2);
							}
						}
						for (int i=0;i<myQueryL.Count;i++){
							// Criteria with no query but with sort and type set act as extra sort
							// columns. Their value is looked up for each result row, one query per
							// row, on the still-open connection.
							if (myQueryL[i].myQuery=="" && myQueryL[i].sort!=0 && myQueryL[i].type!=0){
								for (int j=0;j<resComplet.Count;j++){
									resComplet[j]=DoSearchCompleterSQL(ref myConnection,resComplet[j],myQueryL[i],i);
								}
							}
						}
					}
				}
			}
			catch (Exception ex){
				error=ex.Message;
				AjouteDebugSQL("DoSearchCE: error:"+error);
			}
			finally {
				if (myConnection!=null) {
					if (myConnection.State==ConnectionState.Open)
						myConnection.Close();
					myConnection.Dispose();
				}
			}

			return resComplet;
		}
		/// <summary>
		/// Runs a raw query string and collects the non-NULL ints from its first column in reader
		/// order. It returns null, not an empty list, for a null or empty query, for a query that
		/// yields no such value, and for an exception before the first value. An exception after
		/// that returns the values read so far.
		/// </summary>
		public List<int> DoSearchQuerySQL(string myQuery){
			List<int> resultat=null;
			if (myQuery==null || myQuery=="")return null;
			SqlConnection myConnection=null;
			try{
				myConnection=new SqlConnection(myConnectionStringRead);
				if (myConnection!=null){
					myConnection.Open();
					SqlCommand SelectCommand=new SqlCommand(myQuery);
					SelectCommand.Connection = myConnection;
					SqlDataReader myReader = SelectCommand.ExecuteReader();
					while (myReader.Read())
					{
						int myCompteur=0;
						if (!myReader.IsDBNull(0)){
							myCompteur=myReader.GetInt32(0);
							if (resultat==null)
								resultat=new List<int>();
							resultat.Add(myCompteur);
						}
					}
					// Always call Close when done reading.
					myReader.Close();
					myReader.Dispose();
					SelectCommand.Dispose();
				}
			}
			catch (Exception ex){
				error=ex.Message;
				AjouteDebugSQL(error);
			}
			finally {
				if (myConnection!=null) {
					if (myConnection.State==ConnectionState.Open)
						myConnection.Close();
					myConnection.Dispose();
				}
			}
			return resultat;
		}
		//--- jobs -----
		public void deleteJobSQL(int numID){
			// Removes every jobs row with this numID, whatever its type or state. Failures reach
			// only the debug output and do not set error.
			SqlConnection myConnection=null;
			try{
				myConnection=new SqlConnection(myConnectionString);
				if (myConnection!=null){
					myConnection.Open();
					string myQuery="";
					myQuery="DELETE FROM Jobs WHERE numID=@numID;";
					SqlCommand myQueryCommand=new SqlCommand(myQuery);
					myQueryCommand.Connection = myConnection;
					myQueryCommand.Parameters.Add("@numID",SqlDbType.Int).Value=numID;
					myQueryCommand.ExecuteNonQuery();
					myQueryCommand.Dispose();
				}
			}
			catch (Exception ex){
				AjouteDebugSQL("deleteJobSQL error:"+ex.Message);
			}
			finally {
				if (myConnection!=null) {
					if (myConnection.State==ConnectionState.Open)
						myConnection.Close();
					myConnection.Dispose();
				}
			}
		}
		/// <summary>
		/// Queues a job for numID unless an unfinished job (typeJob 1, doneJob 0) with that numID
		/// already exists. The duplicate check always looks at type 1, even when typeJob asks for
		/// another type. A typeJob of 0 stores 1. Null file names are stored as empty strings.
		/// Failures reach only the debug output, not error.
		/// </summary>
		public void createNewJobSQL(int numID,string filename,int mustVLC,string serverFileName,int dirPictures,int typeJob=0){
			SqlConnection myConnection=null;
			try{
				myConnection=new SqlConnection(myConnectionString);
				if (myConnection!=null){
					myConnection.Open();
					string myQuery="";
					SqlCommand myQueryCommand;
					bool doit=true;
					myQuery="SELECT jobs.[numID] "+
						" FROM jobs WHERE ( ((jobs.[typeJob])=1) "+
						" AND ((jobs.[doneJob])=0) AND ((jobs.[numID])=@numID) );";
					AjouteDebugSQL("createNewJob myQuery: "+myQuery);
					myQueryCommand=new SqlCommand(myQuery);
					myQueryCommand.Connection = myConnection;
					myQueryCommand.Parameters.Add("@numID",SqlDbType.Int).Value=numID;
					SqlDataReader dataReader=myQueryCommand.ExecuteReader();
					if (dataReader.Read()){
						AjouteDebugSQL("createNewJob: Job is allready there for this ID!");
						doit=false;
					}
					dataReader.Close();
					dataReader.Dispose();
					myQueryCommand.Dispose();
					AjouteDebugSQL("createNewJob doit: "+doit.ToString());
					if (doit)
					{
						myQuery="INSERT INTO jobs"+
							"([typeJob],[doneJob],[numID],[v2],[v3],[creationDate],[s1],[s2])"+
							" VALUES "+
							"(@typeJob,@doneJob,@numID,@v2,@v3,@maDate,@s1,@s2);";
						
						AjouteDebugSQL(myQuery);
						myQueryCommand=new SqlCommand(myQuery);
						myQueryCommand.Parameters.Add("@typeJob",SqlDbType.Int).Value=(typeJob==0) ? (int)1 : typeJob;
						myQueryCommand.Parameters.Add("@doneJob",SqlDbType.Int).Value=0;
						myQueryCommand.Parameters.Add("@numID",SqlDbType.Int).Value=numID;
						// v2 receives mustVLC as a bit, and v3 receives dirPictures.
						myQueryCommand.Parameters.Add("@v2",SqlDbType.Bit).Value=mustVLC;
						myQueryCommand.Parameters.Add("@v3",SqlDbType.Int).Value=dirPictures;
						myQueryCommand.Parameters.Add("@maDate",SqlDbType.DateTime).Value=DateTime.Now;
						myQueryCommand.Parameters.Add("@s1",SqlDbType.NVarChar, -1).Value=(filename==null)? "" : filename;
						myQueryCommand.Parameters.Add("@s2",SqlDbType.NVarChar, -1).Value=(serverFileName==null)? "" : serverFileName;
						myQueryCommand.Connection = myConnection;
						myQueryCommand.ExecuteNonQuery();
						myQueryCommand.Dispose();
					}
				}
			}
			catch (Exception ex){
				AjouteDebugSQL("createNewJob error:"+ex.Message);
			}
			finally {
				if (myConnection!=null) {
					if (myConnection.State==ConnectionState.Open)
						myConnection.Close();
					myConnection.Dispose();
				}
			}
		}
		/// <summary>
		/// SQL Server Compact counterpart of effectueModifsSQL. It keeps the same order of saves
		/// and deletions and the same skipping of items with lie set. It takes no user ID, writes
		/// no log rows, and does not update the last-modified time for loose elements. When
		/// TVT.traceDuration is set, the elapsed time is written to the debug output after the
		/// connection is released.
		/// </summary>
		public void effectueModifsCE(valiseAModif vAM){
			TVT.AjouteDebug("effectueModifs");
			SqlCeConnection myConnection=null;
			// Masking with Int32.MaxValue keeps each tick reading non-negative once TickCount
			// itself turns negative.
			int t=Environment.TickCount & Int32.MaxValue;
			try{
				myConnection=new SqlCeConnection(myConnectionString);
				if (myConnection!=null){
					myConnection.Open();
					List<Schedule> sl=vAM.sl;
					if (sl!=null && sl.Count>0){
						for (int i=0;i<sl.Count;i++){
							Schedule s=sl[i];
							if (s!=null){
								updateScheduleOuCreeCE(ref myConnection,ref s);
								if (s.sel!=null && s.sel.Count>0){
									for (int j=0;j<s.sel.Count;j++){
										SElement se=s.sel[j];
										updateSElementOuCreeCE(ref myConnection,ref se,s.CompteurS);
										if (se._seil!=null && se._seil.Count>0){
											for (int k=0;k<se._seil.Count;k++){
												SEItem sei=se._seil[k];
												if (!sei.lie)
													updateSEItemOuCreeCE(ref myConnection,ref sei,se.CompteurSE);
											}
										}
									}
								}
							}
						}
					}
					List<SElement> sel=vAM.se;
					if (sel!=null && sel.Count>0){
						for (int i=0;i<sel.Count;i++){
							SElement se=sel[i];
							updateSElementOuCreeCE(ref myConnection,ref se,se.ScheduleID);
							if (se._seil!=null && se._seil.Count>0){
								for (int k=0;k<se._seil.Count;k++){
									SEItem sei=se._seil[k];
									if (!sei.lie)
										updateSEItemOuCreeCE(ref myConnection,ref sei,se.CompteurSE);
								}
							}
						}
					}
					List<SEItem> sei2=vAM.sei;
					if (sei2!=null && sei2.Count>0){
						for (int i=0;i<sei2.Count;i++){
							SEItem sei=sei2[i];
							if (!sei.lie)
								updateSEItemOuCreeCE(ref myConnection,ref sei,sei.SEID);
						}
					}
					if (vAM.SElementAVirer!=null && vAM.SElementAVirer.Count>0){
						for (int i=0;i<vAM.SElementAVirer.Count;i++){
							detruitSElementCE(ref myConnection,vAM.SElementAVirer[i]);
						}
					}
					if (vAM.SEItemAVirer!=null && vAM.SEItemAVirer.Count>0){
						for (int i=0;i<vAM.SEItemAVirer.Count;i++){
							detruitSEItemCE(ref myConnection,vAM.SEItemAVirer[i]);
						}
					}
					if (vAM.ScheduleAVirer!=null && vAM.ScheduleAVirer.Count>0){
						for (int i=0;i<vAM.ScheduleAVirer.Count;i++){
							detruitScheduleCE(ref myConnection,vAM.ScheduleAVirer[i]);
						}
					}
				}
			}
			catch (Exception ex){
				error=ex.Message;
				TVT.AjouteDebug("effectueModifsCE: error:"+error);
			}
			finally {
				if (myConnection!=null) {
					if (myConnection.State==ConnectionState.Open)
						myConnection.Close();
					myConnection.Dispose();
				}
			}
			if (TVT.traceDuration){
				int t1=(Environment.TickCount & Int32.MaxValue)-t;
				TVT.AjouteDebug("effectueModifs: duration of SQL: "+t1.ToString()+"ms");
			}
			TVT.AjouteDebug("effectueModifs fin");
		}
		/// <summary>
		/// Uses the same rule as deleteDatabaseSQL: only with two or more Companies rows is
		/// resetDatabaseCE called and true returned. Here the reader is opened without
		/// CloseConnection, and a failure is recorded in error.
		/// </summary>
		public bool deleteDatabaseCE(int myCompanyID){
			SqlCeConnection myConnection=null;
			int numCompanies=0;
			try{
				myConnection=new SqlCeConnection(myConnectionString);
				if (myConnection!=null){
					myConnection.Open();
					string queryCompanies="SELECT * FROM Companies;";
					SqlCeCommand queryCompaniescommand = new SqlCeCommand(queryCompanies);
					queryCompaniescommand.Connection = myConnection;
					SqlCeDataReader queryCommand = queryCompaniescommand.ExecuteReader();
					while (queryCommand.Read()){
						numCompanies++;
					}
					queryCommand.Close();
					queryCommand.Dispose();
					queryCompaniescommand.Dispose();
				}
			}
			catch (Exception ex){
				error=ex.Message;
				TVT.AjouteDebug("deleteDatabaseCE: error:"+error);
			}
			finally {
				if (myConnection!=null) {
					if (myConnection.State==ConnectionState.Open)
						myConnection.Close();
					myConnection.Dispose();
				}
			}
			if (numCompanies<2) {
				return false;
			} else {
				resetDatabaseCE(myCompanyID);
				return true;
			}
		}
		/// <summary>
		/// CE counterpart of DoSearchCompleterSQL. The field number and id are ints written
		/// straight into the SQL text, so the command has no parameters; for example, numeroChamp 4
		/// and id 17 against RensNum give a WHERE on numeroChamp=4 and numId=17. The reading rules
		/// are the same: only the first row is read, string and memo values are read as text, and
		/// the result is left untouched when there is no row or the type is unknown.
		/// </summary>
		public RechercheElementRes DoSearchCompleterCE(ref SqlCeConnection myConnection,RechercheElementRes source,RechercheElementInfoT search
		                              ,int colonne){
			RechercheElementRes res=source;
			string myQuery="";
			switch (search.type){
				case (int)RechercheElementType.reElementNombre:
				myQuery="SELECT RensNum.[val] "+
					" FROM RensNum "+
					" WHERE (((RensNum.[numeroChamp])="+search.numeroChamp.ToString()+") AND ((RensNum.[numId])="+source.id.ToString()+"))";
				break;
				case (int)RechercheElementType.reElementString:
				myQuery="SELECT RensString.[datas] "+
					" FROM RensString "+
					" WHERE (((RensString.[numeroChamp])="+search.numeroChamp.ToString()+") AND ((RensString.[numId])="+source.id.ToString()+"))";
				break;
				case (int)RechercheElementType.reElementMemo:
				myQuery="SELECT RensMemo.[val] "+
					" FROM RensMemo "+
					" WHERE (((RensMemo.[numeroChamp])="+search.numeroChamp.ToString()+") AND ((RensMemo.[numId])="+source.id.ToString()+"))";
				break;
				case (int)RechercheElementType.reElementDate:
				myQuery="SELECT RensDate.[val] "+
					" FROM RensDate "+
					" WHERE (((RensDate.[numeroChamp])="+search.numeroChamp.ToString()+") AND ((RensDate.[numId])="+source.id.ToString()+"))";
				break;
				default:return res;
			}
			SqlCeCommand SelectCommand=new SqlCeCommand(myQuery);
			SelectCommand.Connection = myConnection;
			SqlCeDataReader myReader = SelectCommand.ExecuteReader();
			if (myReader.Read())
			{
				RechercheElementResColumn cr=new RechercheElementResColumn();
				cr.id=res.id;
				switch (search.type){
					case (int)RechercheElementType.reElementNombre:
					if (!myReader.IsDBNull(0))
						cr.valNum=myReader.GetInt32(0);
					break;
					case (int)RechercheElementType.reElementString:
					case (int)RechercheElementType.reElementMemo:
					if (!myReader.IsDBNull(0))
						cr.valString=myReader.GetString(0);
					break;
					case (int)RechercheElementType.reElementDate:
					if (!myReader.IsDBNull(0))
						cr.valDate=myReader.GetDateTime(0);
					break;
				}
				res.columns[colonne]=cr;
			}
			myReader.Close();
			myReader.Dispose();
			SelectCommand.Dispose();
			return res;
		}
		/// <summary>
		/// CE counterpart of DoSearchSQL with the same criterion handling. AND intersects and ends
		/// with null on an empty list, OR appends new ids, and query-less sort criteria are filled
		/// afterwards through DoSearchCompleterCE. It also traces the duration when
		/// TVT.traceDuration is set.
		/// </summary>
		public List<RechercheElementRes> DoSearchCE(List<RechercheElementInfoT> myQueryL){
			string myQuery="";
			List<int> res=null;
			Dictionary<int,RechercheElementRes> reel=new Dictionary<int, RechercheElementRes>();
			List<RechercheElementRes> resComplet=null;
			SqlCeConnection myConnection=null;
			int t=Environment.TickCount & Int32.MaxValue;
			try{
				myConnection=new SqlCeConnection(myConnectionStringRead);
				if (myConnection!=null){
					myConnection.Open();
					for (int i=0;i<myQueryL.Count;i++){
						if (myQueryL[i].myQuery!=""){
							myQuery=myQueryL[i].myQuery;
							SqlCeCommand SelectCommand=new SqlCeCommand(myQuery);
							SelectCommand.Connection = myConnection;
							SqlCeDataReader myReader = SelectCommand.ExecuteReader();
							List<int> res1=new List<int>();
							while (myReader.Read())
							{
								bool found=false;
								int myCompteur=0;
								if (!myReader.IsDBNull(0)){
									myCompteur=myReader.GetInt32(0);
									res1.Add(myCompteur);
									found=true;
								}
								if (found && myQueryL[i].sort!=0){
									int type=myQueryL[i].type;
									RechercheElementResColumn cr=new RechercheElementResColumn();
									cr.id=myCompteur;
									switch (type){
										case (int)RechercheElementType.reElementNombre:
										if (!myReader.IsDBNull(1))
											cr.valNum=myReader.GetInt32(1);
										break;
										case (int)RechercheElementType.reElementString:
										case (int)RechercheElementType.reElementMemo:
										if (!myReader.IsDBNull(1))
											cr.valString=myReader.GetString(1);
										break;
										case (int)RechercheElementType.reElementDate:
										if (!myReader.IsDBNull(1))
											cr.valDate=myReader.GetDateTime(1);
										break;
									}
									if (reel.ContainsKey(myCompteur)){
										RechercheElementRes re=reel[myCompteur];
										re.columns[i]=cr;
									}
									else{
										RechercheElementRes re=new RechercheElementRes();
										re.columns=new RechercheElementResColumn[myQueryL.Count];
										re.id=myCompteur;
										re.columns[i]=cr;
										reel.Add(myCompteur,re);
									}
								}
							}
							myReader.Close();
							myReader.Dispose();
							SelectCommand.Dispose();
							if (myQueryL[i].andOr==0){
								if (res1.Count==0){
									res=null;
									break;
								}
								else{
									if (res==null){
										res=new List<int>();
										res.AddRange(res1);
									}
									else
										res.RemoveAll(elem => !res1.Contains(elem));
								}
							}
							else{
								if (res1.Count>0){
									if (res==null){
										res=new List<int>();
										res.AddRange(res1);
									}
									else{
										List<int> res12=res1.FindAll(elem => !res.Contains(elem));
										foreach(int i12 in res12){ res.Add(i12); }
									}
								}
							}
						}
					}
					if (res!=null && res.Count>0){
						resComplet=new List<RechercheElementRes>();
						for (int i=0;i<res.Count;i++){
							if (reel.ContainsKey(res[i]))
								resComplet.Add(reel[res[i]]);
							else{
								RechercheElementRes re2=new RechercheElementRes();
								re2.id=res[i];
								re2.columns=new RechercheElementResColumn[myQueryL.Count];
								resComplet.Add(re2);
							}
						}
						for (int i=0;i<myQueryL.Count;i++){
							if (myQueryL[i].myQuery=="" && myQueryL[i].sort!=0 && myQueryL[i].type!=0){
								for (int j=0;j<resComplet.Count;j++){
									resComplet[j]=DoSearchCompleterCE(ref myConnection,resComplet[j],myQueryL[i],i);
								}
							}
						}
					}
				}
			}
			catch (Exception ex){
				error=ex.Message;
				TVT.AjouteDebug("DoSearchCE: error:"+error);
			}
			finally {
				if (myConnection!=null) {
					if (myConnection.State==ConnectionState.Open)
						myConnection.Close();
					myConnection.Dispose();
				}
			}
			if (TVT.traceDuration){
				int t1=(Environment.TickCount & Int32.MaxValue)-t;
				TVT.AjouteDebug("DoSearch: duration of SQL:"+t1.ToString()+"ms");
			}
			return resComplet;
		}
		/// <summary>
		/// CE counterpart of DoSearchQuerySQL, with the same rule of returning null rather than an
		/// empty list.
		/// </summary>
		public List<int> DoSearchQueryCE(string myQuery){
			List<int> resultat=null;
			if (myQuery==null || myQuery=="")return null;
			SqlCeConnection myConnection=null;
			try{
				myConnection=new SqlCeConnection(myConnectionStringRead);
				if (myConnection!=null){
					myConnection.Open();
					SqlCeCommand SelectCommand=new SqlCeCommand(myQuery);
					SelectCommand.Connection = myConnection;
					SqlCeDataReader myReader = SelectCommand.ExecuteReader();
					while (myReader.Read())
					{
						int myCompteur=0;
						if (!myReader.IsDBNull(0)){
							myCompteur=myReader.GetInt32(0);
							if (resultat==null)
								resultat=new List<int>();
							resultat.Add(myCompteur);
						}
					}
					myReader.Close();
					myReader.Dispose();
					SelectCommand.Dispose();
				}
			}
			catch (Exception ex){
				error=ex.Message;
				TVT.AjouteDebug(error);
			}
			finally {
				if (myConnection!=null) {
					if (myConnection.State==ConnectionState.Open)
						myConnection.Close();
					myConnection.Dispose();
				}
			}
			return resultat;
		}
		/// <summary>
		/// CE version of job queueing, always for type 1, with the same duplicate check. The fixed
		/// values go into the SQL text as quoted literals, and the creation time is text at minute
		/// precision, so seconds are not stored. Only the two file names are parameters, declared
		/// with size 255. Errors set error and go to the debug output, and the elapsed time is
		/// traced when TVT.traceDuration is set.
		/// </summary>
		public void createNewJobCE(int numID,string filename,int mustVLC,string serverFileName,int dirPictures){
			SqlCeConnection myConnection=null;
			int t=Environment.TickCount & Int32.MaxValue;
			try{
				myConnection=new SqlCeConnection(myConnectionString);
				if (myConnection!=null){
					myConnection.Open();
					string myQuery="";
					SqlCeCommand myQueryCommand;
					bool doit=true;
					myQuery="SELECT jobs.[numID] "+
						" FROM jobs WHERE ( ((jobs.[typeJob])=1) "+
						" AND ((jobs.[doneJob])=0) AND ((jobs.[numID])="+numID.ToString()+") );";
					TVT.AjouteDebug("createNewJob myQuery: "+myQuery);
					myQueryCommand=new SqlCeCommand(myQuery);
					myQueryCommand.Connection = myConnection;
					SqlCeDataReader dataReader=myQueryCommand.ExecuteReader();
					if (dataReader.Read()){
						TVT.AjouteDebug("createNewJob: Job is allready there for this ID!");
						doit=false;
					}
					dataReader.Close();
					dataReader.Dispose();
					myQueryCommand.Dispose();
					TVT.AjouteDebug("createNewJob doit: "+doit.ToString());
					if (doit)
					{
						string newdate=DateTime.Now.ToString("yyyy-MM-dd HH:mm");
						myQuery="INSERT INTO jobs"+
							"([typeJob],[doneJob],[numID],[v2],[v3],[creationDate],[s1],[s2])"+
							" VALUES ("+
							"'1',"+
							"'0',"+
							"'"+numID.ToString()+"',"+
							"'"+mustVLC.ToString()+"',"+
							"'"+dirPictures.ToString()+"',"+
							"'"+newdate+"',"+
							"?,"+
							"?);";
						TVT.AjouteDebug(myQuery);
						myQueryCommand=new SqlCeCommand(myQuery);
						myQueryCommand.Parameters.Add("@s1",SqlDbType.NVarChar, 255).Value=(filename==null)? "" : filename;
						myQueryCommand.Parameters.Add("@s2",SqlDbType.NVarChar, 255).Value=(serverFileName==null)? "" : serverFileName;
						myQueryCommand.Connection = myConnection;
						myQueryCommand.ExecuteNonQuery();
						myQueryCommand.Dispose();
					}
				}
			}
			catch (Exception ex){
				error=ex.Message;
				TVT.AjouteDebug("createNewJob error:"+ex.Message);
			}
			finally {
				if (myConnection!=null) {
					if (myConnection.State==ConnectionState.Open)
						myConnection.Close();
					myConnection.Dispose();
				}
			}
			if (TVT.traceDuration){
				int t1=(Environment.TickCount & Int32.MaxValue)-t;
				TVT.AjouteDebug("createNewJob: duration of SQL: "+t1.ToString()+"ms");
			}
		}
	}
	/// <summary>
	/// Log type codes stored in logs.type. typeAddElement and typeCreateElement share the value 3,
	/// so rows written with either name carry the same code.
	/// </summary>
	public enum logsType {
		typeAddElement=3,
		typeCreateElement=3,
		typeDeleteElement=5
	}
	/// <summary>
	/// Criterion type codes compared with RechercheElementInfoT.type in the search methods. String
	/// and Memo are read the same way. Any other value falls to the default branch, which leaves
	/// the column empty, and a type of 0 keeps a query-less criterion from being looked up at all.
	/// </summary>
	public enum RechercheElementType {
		reElementNombre=1,
		reElementString=2,
		reElementDate=3,
		reElementMemo=6
	}
}
