using System;
using System.Collections.Generic;
using System.Reflection;

namespace QuaviZo.sources
{
    // the changes to save on schedules, schedule elements and their items
    [Obfuscation(Exclude = true)]
    public class valiseAModif
    {
        public const int A_Sauver_SUPPRIME = 1;
        public const int A_Sauver_MODIFIE = 2;
        public const int A_Sauver_NVELINDEP = 3;

        public List<Schedule> sl = new List<Schedule>();
        public List<SElement> se = new List<SElement>();
        public List<SEItem> sei = new List<SEItem>();
        public List<int> ScheduleAVirer = new List<int>();
        public List<int> SElementAVirer = new List<int>();
        public List<int> SEItemAVirer = new List<int>();
    }

    // the changes to save on the info card of one item
    [Obfuscation(Exclude = true)]
    public class valiseAModifID
    {
        public int numIDRens;
        public List<valiseAModifIDLigne> val = new List<valiseAModifIDLigne>();
    }

    [Obfuscation(Exclude = true)]
    public class valiseAModifIDLigne
    {
        public int commande;        // valiseAModif.A_Sauver_*
        public int typeChamp;
        public int numIDRensItem;
        public int numID;
        public int numeroChamp;
        public string str = "";
        public int num = 0;
        public DateTime date;
        public int placeDansLID;
    }

    // the counters given to the new values, by place in IDRens._lid
    [Obfuscation(Exclude = true)]
    public class valiseAModifRes
    {
        public List<valiseAModifResLigne> ligne = new List<valiseAModifResLigne>();
    }

    [Obfuscation(Exclude = true)]
    public class valiseAModifResLigne
    {
        public int placeDansLID;
        public int compteur;
    }
}
