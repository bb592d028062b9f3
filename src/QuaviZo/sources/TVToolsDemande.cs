/*
 * Holds one helpdesk ticket as public fields: ids paired with display names for creator, last
 * updater, assignee, author and category, plus status, priority, title and text. Created and
 * LastUpdated have no initializer, so they stay DateTime.MinValue until set.
 */
using System;
using System.Reflection;

namespace QuaviZo.sources
{
    // a helpdesk ticket (table Demandes)
    [Obfuscation(Exclude = true)]
    public class TVToolsDemande
    {
        public int compteur = 0;
        public int userLevelId = 0;
        public int demandParentId = 0;
        public DateTime Created;
        public int CreatedId = 0;
        public string CreatedName = "";
        public DateTime LastUpdated;
        public int LastUpdatedId = 0;
        public string LastUpdatedName = "";
        public int Status = 0;
        public int AssigneeId = 0;
        public string AssigneeName = "";
        public int Priority = 0;
        public int AuthorId = 0;
        public string AuthorName = "";
        public string Title = "";
        public string ContentForFrontEnd = "";
        public string Extra = "";
        public string StoreName = "";
        public int CategoryId = 0;
        public string CategoryName = "";
        public int TicketID = 0;
    }
}
