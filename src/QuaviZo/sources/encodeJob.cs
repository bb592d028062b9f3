/*
 * Holds one row of a queue: a counter, job type, done flag and error text, a numeric id, the user,
 * two dates, and eight string and eight integer slots. creationDate and effectiveDate have no
 * initializer, so they stay DateTime.MinValue until set, while every other slot starts empty or
 * zero.
 */
using System;
using System.Reflection;

namespace QuaviZo.sources
{
    // one row of the encoding job queue (table jobs)
    [Obfuscation(Exclude = true)]
    public class encodeJob
    {
        public int _compteur = 0;
        public int _typeJob = 0;
        public int _doneJob = 0;
        public string _errorJob = "";
        public int _numID = 0;
        public string _user = "";
        public DateTime creationDate;
        public DateTime effectiveDate;
        public string s1 = "";
        public string s2 = "";
        public string s3 = "";
        public string s4 = "";
        public string s5 = "";
        public string s6 = "";
        public string s7 = "";
        public string s8 = "";
        public int v1 = 0;
        public int v2 = 0;
        public int v3 = 0;
        public int v4 = 0;
        public int v5 = 0;
        public int v6 = 0;
        public int v7 = 0;
        public int v8 = 0;
    }
}
