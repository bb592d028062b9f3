/*
 * Command-line program that loads the full data set from a local compact database in a given
 * directory and prints the size of each loaded list. Start builds the masterTVTClass context and
 * creates TVTools.sdf from its script when the file is absent. It then updates the database
 * definition, loads the data, and builds the two lookup dictionaries before MetRensListeDansChamps
 * is called. creeBaseCE is shared with the EveryWhere example, which uses it for its own database.
 * Main returns 2 when the local database object holds an error after loading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data.SqlServerCe;
using QuaviZo.sources;

namespace QuaviZo
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("usage: QuaviZo.exe <data directory>");
                return 1;
            }
            // Start does all of the loading; Main only reads the resulting lists.
            masterTVTClass TVT = Start(args[0]);
            tvtClass tvt = TVT.tvt;
            List<string> roots = new List<string>();
            // Root folders are the media items with level 0. Their titles are printed in list
            // order.
            foreach (MediaItems mi in tvt.list_mil)
            {
                if (mi.level == 0) roots.Add(mi.title);
            }
            Console.WriteLine("company levels: " + tvt.list_cll.Count);
            Console.WriteLine("schedule levels: " + tvt.list_sll.Count);
            Console.WriteLine("schedule groups: " + tvt.list_sgl.Count);
            Console.WriteLine("media items: " + tvt.list_mil.Count + " (root folders: " + string.Join(", ", roots) + ")");
            Console.WriteLine("users: " + tvt.TVTUserL.Count);
            Console.WriteLine("user groups: " + tvt.TVTUserGroupL.Count);
            Console.WriteLine("info fields: " + tvt.m_nomsChamps.Count);
            Console.WriteLine("categories: " + tvt.m_rensCategory.Count);
            Console.WriteLine("lists: " + tvt.m_RensListeDef.Count);
            Console.WriteLine("dashboards: " + tvt.list_tvapl.Count);
            Console.WriteLine("messages: " + tvt.list_tvmpl.Count);
            Console.WriteLine("languages: " + tvt.list_langues.ldi.Count);
            // Only the error left on tvtEVW is checked. The counts are printed before this check,
            // so they appear even when it fails.
            if (!string.IsNullOrEmpty(TVT.tvtEVW.error))
            {
                Console.WriteLine("error: " + TVT.tvtEVW.error);
                return 2;
            }
            return 0;
        }

        // crée le contexte sur le répertoire de données, la base CE si elle n'existe pas, puis charge les données
        public static masterTVTClass Start(string dataDirectory)
        {
            // le code joint les chemins avec '\\' : le répertoire finit par le séparateur du système pour que ces noms y restent
            masterTVTClass TVT = new masterTVTClass(dataDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, 0, true);
            // typeDB and extDB must be set before the path is built, because the file name takes
            // its extension from extDB.
            TVT.typeDB = masterTVTClass.DBCE;
            TVT.extDB = "sdf";
            string dataSource = TVT.TVToolsLocalDirectory + "\\TVTools." + TVT.extDB;
            // Existence is tested before the database object is created, so the creation script
            // runs only for a file that was missing at start.
            bool nouvelle = !File.Exists(dataSource);
            TVT.tvtEVW = new TVToolsLocalDatabase(TVT, dataSource, "QuaviZo");
            if (nouvelle) creeBaseCE(TVT.tvtEVW.myConnectionString, "TVToolsLocalDatabaseCE.sql");
            // This runs on every start, for new and existing databases alike, after any creation.
            TVT.tvtEVW.updateDatabaseDefinitionCE();
            TVT.loadDatas(0, 0, null);
            // ToDictionary throws on a duplicate _CompteurNomsChamps or _compteurLRD, so the
            // loaded ids must be unique. Both dictionaries must be filled before
            // MetRensListeDansChamps runs.
            TVT.ChampsDic = TVT.tvt.m_nomsChamps.ToDictionary(c => c._CompteurNomsChamps);
            TVT.RensListeDic = TVT.tvt.m_RensListeDef.ToDictionary(l => l._compteurLRD);
            TVT.MetRensListeDansChamps();
            return TVT;
        }

        // crée la base CE et ses tables avec le script livré à côté du programme (une instruction par ligne)
        public static void creeBaseCE(string connectionString, string script)
        {
            // The database is created without checking for it. Both callers call this method only
            // when the database file is absent.
            new SqlCeEngine(connectionString).CreateDatabase();
            using (SqlCeConnection myConnection = new SqlCeConnection(connectionString))
            {
                myConnection.Open();
                // The script is read from the program's base directory, not the data directory.
                // Each remaining line is executed as one statement, so every statement must fit on
                // a single line.
                foreach (string line in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, script)))
                {
                    // Lines that are blank after trimming are skipped. A comment line must start
                    // with -- at the very first column, because StartsWith is tested on the
                    // untrimmed line.
                    if (line.Trim() == "" || line.StartsWith("--")) continue;
                    using (SqlCeCommand cmd = new SqlCeCommand(line, myConnection)) cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
