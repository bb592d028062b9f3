/*
 * Loads support requests (Demandes rows) from SQL Server into TVToolsDemande objects, with a total
 * row count, for one of several query modes. getTVToolsDemandeSQL builds a WHERE clause from the
 * mode and id, optionally parses a JSON filter and hands it to ConvertFilterToSql, and counts
 * matching rows. It then runs a separate SELECT with sorting and OFFSET/FETCH paging, and in mode
 * 1 it appends child requests after the parent. DetectStatusFilter decides whether the default
 * Status exclusion is skipped, and IsValidColumnName gates the sort column before it is pasted
 * into SQL.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;
using System.Data.Common;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;

namespace QuaviZo.sources
{
    public partial class TVToolsLocalDatabase
    {

        // Variables pour SQL Server



        /// <summary>
        /// GROS changement sur cette fonction pour ajouter le support des filtres Syncfusion
        /// </summary>
        public List<TVToolsDemande> getTVToolsDemandeSQL(
            int id,
            out int totalCount,
            string filter = "",
            int mode = 0,
            bool closed = true,
            int pageSize = 0,
            int pageNumber = 0,
            bool skipContent = false,
            string sortField = "",
            string sortDirection = "",
            string filterExpression = "")
        {
            // The out count and the list start empty so that, if any step throws, the caller still
            // gets totalCount 0 (or the count already read) and whatever rows were read before the
            // failure.
            totalCount = 0;
            List<TVToolsDemande> dmds = new List<TVToolsDemande>();
            SqlConnection cnn = null;

            try
            {
                cnn = new SqlConnection(myConnectionStringRead);
                if (cnn != null)
                {
                    cnn.Open();

                    // Construction de la condition WHERE selon le mode
                    string whereClause = "";
                    bool hasParameters = false;

                    // Modes 1 and 3 select by compteur, 2 by CreatedId, 4 by demandId; every other
                    // value, including 5, falls to the default that keeps only rows with
                    // demandParentId 0.
                    switch (mode)
                    {
                        case 1: // Single ticket
                            whereClause = "WHERE Demandes.compteur=@id";
                            hasParameters = true;
                            break;
                        case 2: // Mes tickets
                            // In mode 2, closed=false keeps rows of every Status, while
                            // closed=true drops Status 3.
                            if (!closed)
                            {
                                whereClause = "WHERE Demandes.CreatedId=@id AND Demandes.demandParentId=0";
                            }
                            else
                            {
                                whereClause = "WHERE Demandes.CreatedId=@id AND Demandes.Status<>3 AND Demandes.demandParentId=0";
                            }
                            hasParameters = true;
                            break;
                        // Same filter as mode 1, but mode 1 also appends children later and mode 3
                        // does not.
                        case 3: // Single ticket (nouveau mode pour tickets parents uniquement)
                            whereClause = "WHERE Demandes.compteur=@id";
                            hasParameters = true;
                            break;
                        case 4: // TicketID
                            whereClause = "WHERE Demandes.demandId=@id";
                            hasParameters = true;
                            break;
                        default: // All tickets
                            whereClause = "WHERE Demandes.demandParentId = 0";
                            break;
                    }

                    // NOUVEAU : Support du filtre Syncfusion
                    SqlCommand sqlCmd = new SqlCommand();
                    // sqlCmd is used for the count query and also collects every parameter; those
                    // parameters are later copied into the main query command.
                    sqlCmd.Connection = cnn;

                    // Ajouter le paramètre @id si nécessaire
                    if (hasParameters)
                    {
                        // Only modes whose WHERE text contains @id get the parameter, so the
                        // default mode sends no @id.
                        sqlCmd.Parameters.Add("@id", SqlDbType.Int).Value = id;
                    }
                   
                    // Appliquer les filtres Syncfusion
                    bool hasCustomStatusFilter = false;
                    // The JSON filter is ignored in the single-row modes 1, 3 and 4, so it applies
                    // to mode 0, mode 2 and any other mode value.
                    if (!string.IsNullOrEmpty(filterExpression) && mode != 1 && mode != 3 && mode != 4)
                    {
                        try
                        {
                            var filterObj = JsonConvert.DeserializeObject<dynamic>(filterExpression);

                            // Detection runs before conversion, so if ConvertFilterToSql then
                            // throws, hasCustomStatusFilter can stay true while no filter SQL is
                            // added, and mode 0 then also skips its Status exclusion.
                            hasCustomStatusFilter = DetectStatusFilter(filterObj);

                            // ConvertFilterToSql receives sqlCmd, so any parameters it adds there
                            // reach the main query through the copy loop below; its returned text
                            // is joined with AND after the mode clause.
                            string filterSql = ConvertFilterToSql(filterObj, sqlCmd);

                            if (!string.IsNullOrEmpty(filterSql))
                            {
                                whereClause += $" AND {filterSql}";
                            }
                        }
                        catch (Exception ex)
                        {
                            // A bad filter is only logged; the query continues with the mode
                            // clause alone.
                            AjouteDebugSQL("Erreur lors du parsing des filtres: " + ex.Message);
                            AjouteDebugSQL("StackTrace: " + ex.StackTrace);
                            // Continuer sans filtre si erreur
                        }
                    }

                    // Par défaut, exclure les tickets fermés seulement si pas de filtre custom
                    if (mode == 0 && !hasCustomStatusFilter)
                    {
                        // Only mode 0 gets this default, and only when the filter has no Status
                        // condition, so a user filter on Status can include Status 3 rows.
                        if (closed)
                        {
                            // En mode 0, on peut exclure les fermés par défaut si closed=true
                            whereClause += " AND Demandes.Status<>3";
                        }
                    }

                    // Construction de la requête de comptage
                    string countQuery;
                    // Both branches build the same COUNT over the same WHERE clause; the count
                    // ignores paging and sorting, and it does not include the children appended in
                    // mode 1.
                    switch (mode)
                    {
                        case 1: // Single ticket
                        case 3: // Single ticket avec parent
                        case 4: // TicketID
                        case 5: // bcType
                            countQuery = $"SELECT COUNT(*) FROM Demandes {whereClause}";
                            sqlCmd.CommandText = countQuery;
                            totalCount = (int)sqlCmd.ExecuteScalar();
                            break;
                        default:
                            countQuery = $"SELECT COUNT(*) FROM Demandes {whereClause}";
                            sqlCmd.CommandText = countQuery;
                            totalCount = (int)sqlCmd.ExecuteScalar();
                            break;
                    }

                    // Construction de la requête principale avec pagination
                    string selectedFields = !skipContent ?
                        "*" : "compteur, userLevelId, demandParentId, Created, CreatedId, CreatedName, LastUpdated, LastUpdatedId, LastUpdatedName, Status, AssigneeId, AssigneeName, Priority, AuthorId, AuthorName, Title, Extra, StoreName, CategoryId, CategoryName, TicketID";

                    // Construction de l'ORDER BY
                    string orderByClause = "";
                    // Mode 4 always sorts by Created DESC and ignores sortField.
                    if (mode == 4) // TicketID
                    {
                        orderByClause = "ORDER BY Demandes.Created DESC";
                    }
                    else
                    {
                        orderByClause = "ORDER BY Demandes.Created DESC"; // Défaut

                        // sortField is interpolated directly into the SQL text, so it is only used
                        // when it matches the whitelist exactly, case included; for example
                        // "status" fails and the order stays Created DESC.
                        if (!string.IsNullOrEmpty(sortField) && mode != 1 && mode != 3 && IsValidColumnName(sortField))
                        {
                            // Any direction other than "desc", in any letter case, becomes ASC.
                            string direction = sortDirection.ToLower() == "desc" ? "DESC" : "ASC";
                            orderByClause = $"ORDER BY Demandes.{sortField} {direction}";
                        }
                    }

                    // Logique de pagination
                    string paginationClause = "";
                    bool needsPagination = false;
                    int offset = 0;

                    // Paging needs both values above zero and is off in modes 1, 3 and 5. For
                    // example, pageNumber 3 with pageSize 20 gives offset (3 - 1) * 20 = 40, which
                    // skips 40 rows and returns rows 41 to 60.
                    if (pageSize > 0 && pageNumber > 0 && mode != 1 && mode != 3 && mode != 5)
                    {
                        // Pagination normale avec OFFSET/FETCH
                        offset = (pageNumber - 1) * pageSize;
                        // SQL Server accepts OFFSET/FETCH only after an ORDER BY, which
                        // orderByClause always supplies.
                        paginationClause = $" OFFSET @offset ROWS FETCH NEXT @pageSize ROWS ONLY";
                        needsPagination = true;
                    }

                    string sqlQuery = $"SELECT {selectedFields} FROM Demandes {whereClause} {orderByClause} {paginationClause}";
                    // A second command is built for the row query, so the parameters from sqlCmd
                    // are copied by name and value.
                    SqlCommand tmpCmd = new SqlCommand(sqlQuery, cnn);

                    // Copier les paramètres du filtre
                    foreach (SqlParameter param in sqlCmd.Parameters)
                    {
                        tmpCmd.Parameters.AddWithValue(param.ParameterName, param.Value);
                    }

                    // Ajouter les paramètres de pagination
                    if (needsPagination)
                    {
                        // The paging values are passed as parameters rather than as literal text
                        // in the query.
                        tmpCmd.Parameters.Add("@offset", SqlDbType.Int).Value = offset;
                        tmpCmd.Parameters.Add("@pageSize", SqlDbType.Int).Value = pageSize;
                    }

                    // Exécution de la requête
                    using (SqlDataReader rd = tmpCmd.ExecuteReader())
                    {
                        while (rd.Read())
                        {
                            TVToolsDemande dmd = new TVToolsDemande();
                            int offsetskip = 0;
                            // Columns are read by position, so the Demandes column order must
                            // match these indexes: 0 to 15 are read the same way with or without
                            // skipContent, and each is left at its default when NULL.
                            if (!rd.IsDBNull(0)) dmd.compteur = rd.GetInt32(0);
                            if (!rd.IsDBNull(1)) dmd.userLevelId = rd.GetInt32(1);
                            if (!rd.IsDBNull(2)) dmd.demandParentId = rd.GetInt32(2);
                            if (!rd.IsDBNull(3)) dmd.Created = rd.GetDateTime(3);
                            if (!rd.IsDBNull(4)) dmd.CreatedId = rd.GetInt32(4);
                            if (!rd.IsDBNull(5)) dmd.CreatedName = rd.GetString(5);
                            if (!rd.IsDBNull(6)) dmd.LastUpdated = rd.GetDateTime(6);
                            if (!rd.IsDBNull(7)) dmd.LastUpdatedId = rd.GetInt32(7);
                            if (!rd.IsDBNull(8)) dmd.LastUpdatedName = rd.GetString(8);
                            if (!rd.IsDBNull(9)) dmd.Status = rd.GetInt32(9);
                            if (!rd.IsDBNull(10)) dmd.AssigneeId = rd.GetInt32(10);
                            if (!rd.IsDBNull(11)) dmd.AssigneeName = rd.GetString(11);
                            if (!rd.IsDBNull(12)) dmd.Priority = rd.GetInt32(12);
                            if (!rd.IsDBNull(13)) dmd.AuthorId = rd.GetInt32(13);
                            if (!rd.IsDBNull(14)) dmd.AuthorName = rd.GetString(14);
                            if (!rd.IsDBNull(15)) dmd.Title = rd.GetString(15);
                            // With "*", index 16 is read as the content column. With skipContent,
                            // the explicit field list has no content column, so the later columns
                            // move down one place.
                            if (!skipContent && rd.FieldCount > 16)
                            {
                                if (!rd.IsDBNull(16)) dmd.ContentForFrontEnd = rd.GetString(16);
                            }
                            else
                            {
                                dmd.ContentForFrontEnd = null;
                                // Example: with skipContent the list has 21 columns, so Extra is
                                // read at 17 - 1 = 16 and TicketID at 21 - 1 = 20, which is still
                                // below FieldCount 21.
                                offsetskip = -1;
                            }

                            // Each FieldCount guard lets a table with fewer columns load without
                            // an index error; the missing properties keep their defaults.
                            if (rd.FieldCount > 17 + offsetskip) {
                            if (!rd.IsDBNull(17 + offsetskip)) dmd.Extra = rd.GetString(17 + offsetskip); }
                            if (rd.FieldCount > 18 + offsetskip)
                            {
                                if (!rd.IsDBNull(18 + offsetskip)) dmd.StoreName = rd.GetString(18 + offsetskip);
                            }
                            if (rd.FieldCount > 19 + offsetskip)
                            {
                                if (!rd.IsDBNull(19  + offsetskip)) dmd.CategoryId = rd.GetInt32(19 + offsetskip);
                            }
                            if (rd.FieldCount > 20 + offsetskip)
                            {
                                if (!rd.IsDBNull(20 + offsetskip)) dmd.CategoryName = rd.GetString(20 + offsetskip);
                            }
                            if (rd.FieldCount > 21+ offsetskip)
                            {
                                if (!rd.IsDBNull(21+ offsetskip)) dmd.TicketID = rd.GetInt32(21 + offsetskip);
                            }
                            
                            // Rows are added in the order the reader returns them, which is the
                            // ORDER BY order.
                            dmds.Add(dmd);
                        }
                    }

                    // Gestion spéciale pour le mode 1 (charger les enfants)
                    if (mode == 1 && dmds.Count > 0)
                    {
                        // Mode 1 loads children only when the parent row was found; they are
                        // queried by demandParentId equal to the same id and use the same field
                        // list.
                        string childQuery = $"SELECT {selectedFields} FROM Demandes WHERE Demandes.demandParentId=@parentId ORDER BY Demandes.Created DESC";
                        SqlCommand childCmd = new SqlCommand(childQuery, cnn);
                        // The parent's compteur is the id that was passed in, so the child query
                        // reuses id directly.
                        childCmd.Parameters.Add("@parentId", SqlDbType.Int).Value = id;

                        using (SqlDataReader rdChild = childCmd.ExecuteReader())
                        {
                            while (rdChild.Read())
                            {
                                TVToolsDemande dmd = new TVToolsDemande();
                                int offsetskip = 0;
                                if (!rdChild.IsDBNull(0)) dmd.compteur = rdChild.GetInt32(0);
                                if (!rdChild.IsDBNull(1)) dmd.userLevelId = rdChild.GetInt32(1);
                                if (!rdChild.IsDBNull(2)) dmd.demandParentId = rdChild.GetInt32(2);
                                if (!rdChild.IsDBNull(3)) dmd.Created = rdChild.GetDateTime(3);
                                if (!rdChild.IsDBNull(4)) dmd.CreatedId = rdChild.GetInt32(4);
                                if (!rdChild.IsDBNull(5)) dmd.CreatedName = rdChild.GetString(5);
                                if (!rdChild.IsDBNull(6)) dmd.LastUpdated = rdChild.GetDateTime(6);
                                if (!rdChild.IsDBNull(7)) dmd.LastUpdatedId = rdChild.GetInt32(7);
                                if (!rdChild.IsDBNull(8)) dmd.LastUpdatedName = rdChild.GetString(8);
                                if (!rdChild.IsDBNull(9)) dmd.Status = rdChild.GetInt32(9);
                                if (!rdChild.IsDBNull(10)) dmd.AssigneeId = rdChild.GetInt32(10);
                                if (!rdChild.IsDBNull(11)) dmd.AssigneeName = rdChild.GetString(11);
                                if (!rdChild.IsDBNull(12)) dmd.Priority = rdChild.GetInt32(12);
                                if (!rdChild.IsDBNull(13)) dmd.AuthorId = rdChild.GetInt32(13);
                                if (!rdChild.IsDBNull(14)) dmd.AuthorName = rdChild.GetString(14);
                                if (!rdChild.IsDBNull(15)) dmd.Title = rdChild.GetString(15);
                                // Child rows repeat the parent-row reading with the same
                                // offsetskip shift, but only up to Extra; StoreName, category and
                                // TicketID stay at their defaults for children.
                                if (!skipContent && rdChild.FieldCount > 16)
                                {
                                    if (!rdChild.IsDBNull(16)) dmd.ContentForFrontEnd = rdChild.GetString(16);
                                }
                                else
                                {
                                    dmd.ContentForFrontEnd = null;
                                    offsetskip = -1;
                                }
                                if (rdChild.FieldCount > 17 + offsetskip)
                                { 
                                    if (!rdChild.IsDBNull(17 + offsetskip)) dmd.Extra = rdChild.GetString(17 + offsetskip); 
                                }
                                // Children are appended after the parent in the same list, newest
                                // first, so the caller cannot tell them apart by position except
                                // through demandParentId.
                                dmds.Add(dmd);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure inside the method ends here and is only logged; no exception
                // reaches the caller.
                AjouteDebugSQL("getTVToolsDemandeSQL exception:" + ex.Message);
            }
            finally
            {
                // The connection is closed and disposed on every path, including when Open itself
                // throws.
                if (cnn != null)
                {
                    if (cnn.State == ConnectionState.Open)
                    {
                        cnn.Close();
                    }
                    cnn.Dispose();
                }
            }

            // The list is returned after the finally block has run, so the connection is already
            // disposed when the caller receives the rows.
            return dmds;
        }

        // MÉTHODE : Détecter si le filtre contient déjà un status hardcodé
        private bool DetectStatusFilter(dynamic filterObj)
        {
            // Returns true when the parsed filter has a condition on Status at the top level or
            // inside and/or groups. Any error during the check counts as "no Status filter".
            try
            {
                // Si c'est un filtre null, pas de filtre custom
                if (filterObj == null)
                    return false;

                // Cas 1: Filtre simple ["Status", "operator", value]
                if (filterObj is System.Collections.IList filterArray)
                {
                    // Vérifier si c'est un filtre simple sur Status
                    if (filterArray.Count == 3 && filterArray[0] != null &&
                        string.Equals(filterArray[0].ToString(), "Status", StringComparison.OrdinalIgnoreCase))
                    {
                        // Example: ["Status","equal",3] has three items with "Status" first
                        // (matched ignoring case), so it is detected here.
                        AjouteDebugSQL($"Filtre simple sur Status détecté: {JsonConvert.SerializeObject(filterObj)}");
                        return true;
                    }

                    // Cas 2: Filtre composé (AND/OR)
                    // Chercher récursivement dans tous les éléments
                    if (filterArray.Count >= 2)
                    {
                        // Pour les opérateurs and/or, vérifier chaque condition
                        string operatorCheck = filterArray[0]?.ToString()?.ToLowerInvariant();
                        // Handles the prefix form, such as ["and", condA, condB], where each item
                        // after index 0 is checked recursively.
                        if (operatorCheck == "and" || operatorCheck == "or")
                        {
                            // Vérifier chaque élément du tableau (à partir de l'index 1)
                            for (int i = 1; i < filterArray.Count; i++)
                            {
                                // The first nested match stops the search.
                                if (DetectStatusFilter(filterArray[i]))
                                {
                                    return true;
                                }
                            }
                        }

                        // Vérifier aussi les conditions de niveau 2 (opérateur au milieu)
                        if (filterArray.Count == 3 &&
                            (filterArray[1]?.ToString()?.ToLowerInvariant() == "and" ||
                             filterArray[1]?.ToString()?.ToLowerInvariant() == "or"))
                        {
                            // Handles the infix form, such as
                            // [["Title","contains","x"],"and",["Status","equal",1]]; the right
                            // side is checked recursively and returns true.
                            return DetectStatusFilter(filterArray[0]) || DetectStatusFilter(filterArray[2]);
                        }
                    }
                }

                // Non-list values, such as a single JSON object, and lists that match no pattern
                // are treated as having no Status filter.
                return false;
            }
            catch (Exception ex)
            {
                // A failure here leaves the default Status exclusion active in mode 0.
                AjouteDebugSQL("Erreur dans DetectStatusFilter: " + ex.Message);
                return false;
            }
        }

        // MÉTHODE : Validation des noms de colonnes pour éviter l'injection SQL
        private bool IsValidColumnName(string columnName)
        {
            // The same 21 names as the skipContent field list; any name outside it cannot be used
            // as a sort column.
            string[] validColumns = {
                "compteur", "userLevelId", "demandParentId", "Created", "CreatedId", "CreatedName",
                "LastUpdated", "LastUpdatedId", "LastUpdatedName", "Status", "AssigneeId", "AssigneeName",
                "Priority", "AuthorId", "AuthorName", "Title", "Extra", "StoreName", "CategoryId", "CategoryName", "TicketID"
            };

            // The match is exact and case-sensitive, so a null or empty name returns false.
            return validColumns.Contains(columnName);
        }
    }
}
