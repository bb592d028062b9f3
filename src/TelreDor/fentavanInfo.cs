/*
 * Settings record with a list of brand names and a set of integer identifiers whose defaults are
 * fixed in code.
 */
using System.Collections.Generic;

namespace TelreDor
{
    public class fentavanInfoMarque
    {
        public string marque = "";
    }

    public class fentavanInfo
    {
        /// <summary>
        /// Public fields with initializers, so a new instance always starts with a non-null list
        /// and these defaults until a caller or serializer overwrites them.
        /// </summary>
        public List<fentavanInfoMarque> pim = new List<fentavanInfoMarque>();
        public int playlistSalonId = 13790;
        public int genericPlaylistSalonId = 15303;
        public int mediaSalonId = 13800;        
        public int headScheduleLevelId = 70;
        public int gallevioSalonScheduleLevelId = 141;
        public int fiducialSalonScheduleLevelId = 144;        
        public int refUserId = 86;
        public int gallevioMarquesUserId = 61;
        public int fiducialMarquesUserId = 63;
    }
}
