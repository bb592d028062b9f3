/*
 * Holds one public field for each kind of data, most of them lists. Only list_langues gets an
 * object when the class is created. Every other field stays null until something assigns it, and
 * the empty constructor adds nothing to that.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace QuaviZo.sources
{
    [Obfuscation(Exclude = true)]
    public class tvtClass
    {
        public TVTOptionsEVW tvto;
        public List<CompaniesLevels> list_cll;
        public List<ScheduleLevels> list_sll;
        public List<ScheduleGroups> list_sgl;
        public List<MediaItems> list_mil;
        public List<TVTUser> TVTUserL;
        public List<TVTUserGroup> TVTUserGroupL;
        public List<Champs> m_nomsChamps;
        public List<rensCategory> m_rensCategory;
        public List<RensListeDef> m_RensListeDef;
        public List<TVTDashboard> list_tvapl;
        public List<TVTMessage> list_tvmpl;
        public HeadTVTLangue list_langues = new HeadTVTLangue();

        public tvtClass()
        {
        }
    }
}
