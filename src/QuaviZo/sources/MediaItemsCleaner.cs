/*
 * Finds MediaItems rows at level 0 that share a type with another such row and builds a SQL script
 * that merges them into one root per type, which it can also run against the database.
 * FindDuplicateRoots reads the roots of each type and, for each duplicate, the rows whose level
 * equals that root's compteur, and records every step in a shared text log. GenerateCleanupScript
 * calls FindDuplicateRoots again, so the log is rebuilt on each script generation. ExecuteCleanup
 * generates the script, sends it as one batch and reports success as a boolean, with details left
 * in the log.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace QuaviZo.sources
{
    public class MediaItemsCleaner
    {
        /// <summary>
        /// Every query opens its own connection from this string, so no connection is held between
        /// calls.
        /// </summary>
        private readonly string _connectionString;
        /// <summary>
        /// Log text in French, read through GetLog; it is cleared at the start of each
        /// FindDuplicateRoots run, so it only covers the latest search plus any execution result.
        /// </summary>
        private readonly StringBuilder _log = new StringBuilder();

        public MediaItemsCleaner(string connectionString)
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// Returns, per root type, the roots after the first one in compteur order, each with its
        /// direct children loaded; types with fewer than two roots are absent from the result.
        /// </summary>
        public Dictionary<int, List<MediaItemInfo>> FindDuplicateRoots()
        {
            _log.Clear();
            _log.AppendLine("=== Recherche des racines dupliquées dans MediaItems ===");

            var duplicateRoots = new Dictionary<int, List<MediaItemInfo>>();

            // Types de racines dont nous voulons vérifier les doublons
            int[] rootTypesToCheck = { 0, 1, 2, 3, 4, 5 };

            foreach (int rootType in rootTypesToCheck)
            {
                _log.AppendLine($"\r\n--- Analyse du type {rootType} ---");

                // Récupérer toutes les racines de ce type (level = 0)
                var rootsOfType = GetRootsByType(rootType);

                // Zero or one root of a type means nothing to merge, so the type gets no
                // dictionary entry.
                if (rootsOfType.Count <= 1)
                {
                    _log.AppendLine($"Aucune racine dupliquée trouvée pour le type {rootType}");
                    continue;
                }

                // La première racine (plus petit compteur) est considérée comme légitime
                var legitimateRoot = rootsOfType.First();
                _log.AppendLine($"Racine légitime: {legitimateRoot}");

                var duplicates = new List<MediaItemInfo>();

                // Les autres sont considérées comme des doublons
                for (int i = 1; i < rootsOfType.Count; i++)
                {
                    duplicates.Add(rootsOfType[i]);
                    _log.AppendLine($"Racine dupliquée: {rootsOfType[i]}");

                    // Vérifier les enfants de cette racine
                    rootsOfType[i].Children = GetChildrenForRoot(rootsOfType[i].Compteur);
                    _log.AppendLine($"  -> {rootsOfType[i].Children.Count} enfants trouvés");

                    foreach (var child in rootsOfType[i].Children)
                    {
                        _log.AppendLine($"    * {child}");
                    }
                }

                if (duplicates.Count > 0)
                {
                    duplicateRoots.Add(rootType, duplicates);
                }
            }

            return duplicateRoots;
        }

        /// <summary>
        /// Reads every row of the given type with level 0, sorted by compteur so that index 0 is
        /// the one to keep; null name or title stay null and a null dirType becomes 0.
        /// </summary>
        private List<MediaItemInfo> GetRootsByType(int rootType)
        {
            var roots = new List<MediaItemInfo>();

            using (var connection = new SqlConnection(_connectionString))
            {
                connection.Open();

                string query = @"
                SELECT compteur, type, level, name, title, dirType
                FROM MediaItems
                WHERE type = @RootType AND level = 0
                ORDER BY compteur ASC";

                using (var command = new SqlCommand(query, connection))
                {
                    command.Parameters.AddWithValue("@RootType", rootType);
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            roots.Add(new MediaItemInfo
                            {
                                Compteur = reader.GetInt32(0),
                                Type = reader.GetInt32(1),
                                Level = reader.GetInt32(2),
                                Name = reader.IsDBNull(3) ? null : reader.GetString(3),
                                Title = reader.IsDBNull(4) ? null : reader.GetString(4),
                                DirType = reader.IsDBNull(5) ? 0 : reader.GetInt32(5)
                            });
                        }
                    }
                }
            }

            return roots;
        }

        /// <summary>
        /// Returns rows whose level equals the given compteur, one level deep only; the returned
        /// items have no children loaded.
        /// </summary>
        private List<MediaItemInfo> GetChildrenForRoot(int rootId)
        {
            var children = new List<MediaItemInfo>();

            using (var connection = new SqlConnection(_connectionString))
            {
                connection.Open();

                string query = @"
                SELECT compteur, type, level, name, title, dirType
                FROM MediaItems
                WHERE level = @RootId
                ORDER BY compteur ASC";

                using (var command = new SqlCommand(query, connection))
                {
                    command.Parameters.AddWithValue("@RootId", rootId);
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            children.Add(new MediaItemInfo
                            {
                                Compteur = reader.GetInt32(0),
                                Type = reader.GetInt32(1),
                                Level = reader.GetInt32(2),
                                Name = reader.IsDBNull(3) ? null : reader.GetString(3),
                                Title = reader.IsDBNull(4) ? null : reader.GetString(4),
                                DirType = reader.IsDBNull(5) ? 0 : reader.GetInt32(5)
                            });
                        }
                    }
                }
            }

            return children;
        }

        /// <summary>
        /// Builds the script as plain text in a single transaction; values are inserted by string
        /// interpolation, and a type with no duplicates writes nothing between the header and the
        /// footer.
        /// </summary>
        public string GenerateCleanupScript()
        {
            var duplicateRoots = FindDuplicateRoots();
            var script = new StringBuilder();

            script.AppendLine("-- Script de nettoyage des racines dupliquées");
            script.AppendLine("-- ATTENTION: Sauvegardez votre base de données avant d'exécuter ce script");
            script.AppendLine("BEGIN TRANSACTION;");
            script.AppendLine();

            foreach (var kvp in duplicateRoots)
            {
                int rootType = kvp.Key;
                var duplicates = kvp.Value;

                script.AppendLine($"-- Traitement des racines dupliquées de type {rootType}");

                // Trouver la racine légitime (celle avec le plus petit compteur)
                var legitimateRootId = GetLegitimateRootId(rootType);

                script.AppendLine($"-- Racine légitime pour type {rootType}: ID={legitimateRootId}");

                foreach (var duplicate in duplicates)
                {
                    script.AppendLine($"-- Traitement de la racine dupliquée: {duplicate}");
                    script.AppendLine($"-- Cette racine a {duplicate.Children.Count} enfants");

                    // Children are moved before the delete. With kept root 5 and duplicate 9, rows
                    // at level 9 become level 5, and then row 9 is removed.
                    if (duplicate.Children.Count > 0)
                    {
                        // Réaffecter les enfants à la racine légitime
                        var childIds = string.Join(", ", GetAllChildIds(duplicate.Children));
                        script.AppendLine($"-- Mise à jour des enfants: {childIds}");
                        script.AppendLine($"UPDATE MediaItems");
                        script.AppendLine($"SET level = {legitimateRootId}");
                        script.AppendLine($"WHERE level = {duplicate.Compteur};");
                        script.AppendLine();
                    }

                    // Supprimer la racine dupliquée
                    script.AppendLine($"-- Suppression de la racine dupliquée");
                    script.AppendLine($"DELETE FROM MediaItems WHERE compteur = {duplicate.Compteur};");
                    script.AppendLine();
                }
            }

            script.AppendLine("-- Fin du nettoyage");
            script.AppendLine("COMMIT;");
            script.AppendLine("-- Pour annuler les changements, utilisez ROLLBACK à la place de COMMIT");

            return script.ToString();
        }

        /// <summary>
        /// Picks the smallest compteur among level-0 rows of the type, the same row
        /// FindDuplicateRoots treats as legitimate.
        /// </summary>
        private int GetLegitimateRootId(int rootType)
        {
            using (var connection = new SqlConnection(_connectionString))
            {
                connection.Open();

                string query = @"
                SELECT TOP 1 compteur
                FROM MediaItems
                WHERE type = @RootType AND level = 0
                ORDER BY compteur ASC";

                using (var command = new SqlCommand(query, connection))
                {
                    command.Parameters.AddWithValue("@RootType", rootType);
                    var result = command.ExecuteScalar();
                    if (result != null && result != DBNull.Value)
                    {
                        return Convert.ToInt32(result);
                    }
                }
            }

            // Aucune racine légitime trouvée : valeur par défaut
            return -1;
        }

        /// <summary>
        /// Flattens a tree of items depth-first, parent before its descendants; for child 12
        /// holding child 30, then child 13, the result is 12, 30, 13.
        /// </summary>
        private List<int> GetAllChildIds(List<MediaItemInfo> children)
        {
            var ids = new List<int>();
            foreach (var child in children)
            {
                ids.Add(child.Compteur);
                ids.AddRange(GetAllChildIds(child.Children));
            }
            return ids;
        }

        public string GetLog()
        {
            return _log.ToString();
        }

        /// <summary>
        /// Runs the whole generated script, including its BEGIN TRANSACTION and COMMIT, as one
        /// batch; any exception is caught, its message is logged and false is returned.
        /// </summary>
        public bool ExecuteCleanup()
        {
            string script = GenerateCleanupScript();

            try
            {
                using (var connection = new SqlConnection(_connectionString))
                {
                    connection.Open();
                    using (var command = new SqlCommand(script, connection))
                    {
                        command.ExecuteNonQuery();
                    }
                }
                // This line is added to the log FindDuplicateRoots just refilled, so GetLog
                // afterwards shows both the analysis and the outcome.
                _log.AppendLine("Nettoyage exécuté avec succès!");
                return true;
            }
            catch (Exception ex)
            {
                _log.AppendLine($"Erreur lors de l'exécution du nettoyage: {ex.Message}");
                return false;
            }
        }
    }
}
