/*
 * Command-line program that opens or creates an EVW compact database in a given directory,
 * connects to a fixed company, and registers a named device under that company through findDevice.
 * Main calls Open first. Every later call uses the database object that Open returns, and one
 * error string is passed by ref through all of them. If the connection returns "0", the company is
 * created and the connection is tried again. Exit codes are 1 for bad arguments, 2 for a failed
 * open, 3 for error text left after the device lookup, and 0 otherwise.
 */
using System;
using System.IO;
using everyWhereDatabase;

namespace EveryWhere
{
    // the web service's part: opens the EVW database, connects the company and registers a device through findDevice
    public static class Program
    {
        const string companyName = "QuaviZo";
        const string companyPassword = "QuaviZo";

        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("usage: EveryWhere.exe <data directory> <device name>");
                return 1;
            }
            string errorT = "";
            TVToolsEveryWhereDatabase evw = Open(args[0], ref errorT);
            // Any value of ok other than 1 counts as failure. The message printed is whatever
            // Open's calls left in errorT.
            if (evw.ok != 1)
            {
                Console.WriteLine("error: " + errorT);
                return 2;
            }

            string companyID = evw.ConnectCE(companyPassword, companyName, ref errorT);
            // The code takes "0" as meaning the company was not found. It sends the create command
            // and retries once, so a second "0" goes on to findDevice unchanged.
            if (companyID == "0")
            {
                Console.WriteLine("create company: " + evw.sendCommandDatabase("1!0!" + companyName + "!" + companyPassword, ref errorT));
                companyID = evw.ConnectCE(companyPassword, companyName, ref errorT);
            }
            Console.WriteLine("company " + companyName + ": " + companyID);

            string scheduleLevel = "";
            bool mustSetIP = false;
            int level = 0;
            // Int32.Parse throws if ConnectCE returned text that is not a number. scheduleLevel,
            // mustSetIP and level are outputs filled by findDevice.
            string id = evw.findDevice(2, args[1], "", "", "", "", ref scheduleLevel, Int32.Parse(companyID), "", ref mustSetIP, ref level, "", "", "", ref errorT);
            Console.WriteLine("device " + args[1] + ": " + id + " (mustSetIP " + mustSetIP + ", level " + level + ")");
            // Only errorT is checked, not id. Text left in errorT by an earlier step, such as
            // ConnectCE, also ends in exit code 3.
            if (!string.IsNullOrEmpty(errorT))
            {
                Console.WriteLine("error: " + errorT);
                return 3;
            }
            return 0;
        }

        // ouvre la base EVW CE du répertoire de données, la crée avec EveryWhereCE.sql si elle n'existe pas, puis charge les options
        public static TVToolsEveryWhereDatabase Open(string dataDirectory, ref string errorT)
        {
            // CreateDirectory does nothing when the directory already exists, so both new and
            // existing data directories are accepted.
            Directory.CreateDirectory(dataDirectory);
            string dataSource = Path.Combine(dataDirectory, "EveryWhere.sdf");
            TVToolsEveryWhereDatabase evw = new TVToolsEveryWhereDatabase(1, dataSource);
            // Only a missing file triggers creation, using the script that sits beside the
            // program. An existing file is opened as it is and never rebuilt here.
            if (!File.Exists(dataSource)) QuaviZo.Program.creeBaseCE(evw.myConnectionString, "EveryWhereCE.sql");
            evw.chargeOptions(ref errorT);
            return evw;
        }
    }
}
