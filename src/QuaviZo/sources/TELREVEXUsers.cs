/*
 * Defines data records for users, tokens and dashboard items, centred on TVTUser, which keeps most
 * settings in public fields and a further set packed into numbered slots of the strings param2,
 * param4, param5, param6 and param8. putArgument unpacks those strings into typed fields through
 * getArgument, and faitArgument packs the typed fields back through addArgument, using the same
 * slot numbers. So the unpacked fields are only current after putArgument has run, and edits to
 * them reach the param strings only when faitArgument runs. IPTVDefinition applies the same pack
 * and unpack pattern to a single slot. The remaining classes are plain token and request shapes,
 * plus a dashboard item sorted by name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace QuaviZo.sources
{
    /// <summary>
    /// A user record that mixes plain fields with packed param strings. IComparable lets a list of
    /// users sort by Name1 without a separate comparer.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]  // applique [Obfuscation] à toute la classe et ses membres
    // ObfuscationAttribute(Exclude = True) masque la classe à l'obfuscation et empeche sa suppression
    public class TVTUser : basicParametersClass, IComparable
    {
        /// <summary>
        /// The plain field behind CompteurWPF. The XML and Newtonsoft.Json serializers write this
        /// field, not the property.
        /// </summary>
        public int Compteur;
        /// <summary>
        /// Every WPF-suffixed property carries the XmlIgnore and JsonIgnore pair. Both serializers
        /// pick up public fields and public properties alike, so without the pair each value would
        /// be written twice: once under the field name and again under the property name.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public int CompteurWPF
        {
            get { return this.Compteur; }
            set { this.Compteur = value; }
        }
        public string Name;
        public string Password;
        public int Groupe;
        public string email;
        public string info;
        public int company_ID;     // Company ID
        public int flag;
        public int startingLevel;
        public string rightString;
        public int startingLevelDesigns;
        public int startingLevelVideos;
        public int startingLevelGroups;
        public int startingLevelTemplates;
        public int startingLevelTemplates1b;
        public string startingLevelTemplates1;
        public int startingLevelDatabase;
        public int startingLevelMD;
        public int startingLevelApplication;

        public int startingLevelCommands;
        public int Admin;
        /// <summary>
        /// copyUser copies this field. copyPreferenceFromReferencedUser takes its source user as a
        /// parameter and never reads this field itself.
        /// </summary>
        public int referencedUser;
        public int dashboardNum;
        public int startingLevelDashboard;
        public int startingLevelMessage;
        public int bookingConfigurationNum;

        /// <summary>
        /// putArgument and faitArgument translate only param2, param4, param5, param6 and param8.
        /// param1, param3 and param7 are carried by copyUser but are never read or written by those
        /// two methods.
        /// </summary>
        public string param1 = "";
        public string param2 = "";
        public string param3 = "";
        public string param4 = "";
        public string param5 = "";
        public string param6 = "";
        public string param7 = "";
        public string param8 = "";

        public int headLevel;
        public int headLevelDesigns;
        public int headLevelVideos;
        public int headLevelTemplates;
        public int headLevelTemplates1b;
        public int headLevelDatabase;

        public int userType;

        public int var1;
        public int var2;
        public int tempId;
        public string nameForSearch = "";

        public int everyWhereLimitedUserSL;
        /// <summary>
        /// cannotSaveRights, everyWhereLimitedUser, everyWhereLimitedUserLevel and familyCounter
        /// are not packed into any param string. putArgument does not reset them either, so they
        /// live only in this object and its direct serialization.
        /// </summary>
        public bool cannotSaveRights;
        public bool everyWhereLimitedUser;
        public int everyWhereLimitedUserLevel;
        public int familyCounter;
        /// <summary>
        /// The year-1900 value marks a date as unset. faitArgument writes a date slot only when the
        /// field differs from it, and putArgument restores it before parsing.
        /// </summary>
        public DateTime lastModified = new DateTime(1900, 1, 1);
        public DateTime lastModifiedFamily = new DateTime(1900, 1, 1);
        public DateTime deleteDate = new DateTime(1900, 1, 1);
        public int deleteState;

        public string jobTitle = "";

        public TELREVEXUserRights R;

        /// <summary>
        /// This is the sort key used by CompareTo. Name is not consulted when users are sorted.
        /// </summary>
        public string Name1;
        public int profilSignage;
        public string separateur = "";
        public int profilMessage;

        public string startingLevelmz = "";
        /// <summary>
        /// Unlike the WPF-suffixed properties, this is a stored field in its own right. It is
        /// serialized as itself and is not tied to Password.
        /// </summary>
        public string PasswordWPF1 = "";
        public string statsConfig ;

        public int jobStats;
        /// <summary>
        /// putArgument fills this list from slot 5 of param2, one entry per userID:right pair.
        /// faitArgument writes it back to the same slot in list order.
        /// </summary>
        public List<SElementRights> slRightL1;

        /// <summary>
        /// webAccessRights is param4 slot 7. webAccessRights2 sits instead in param6 slot 19, so
        /// the two are packed into different strings.
        /// </summary>
        public int webAccessRights;
        public int webAccessRights2;
        public int webAccessFlag;
        public int webAccessval1;
        public int webAccessval2;
        public int webAccessval3;
        public int webAccessval4;

        public string webAccessS1 = "";
        public string webAccessS2 = "";
        public string webAccessS3 = "";
        public string webAccessS4 = "";
        public string webAccessS5 = "";
        public string webAccessS6 = "";
        public string webAccessS7 = "";
        public int webAccessS7i;
        public string webAccessS8 = "";
        public int webAccessS8i;
        public int webAccessS8v;
        public int everywhereUserType;
        public int scheduleUserType;
        public int scheduleAdvancedMode;
        public string bookingEMail = "";
        /// <summary>
        /// googleAutenticator, googleAutenticatorTemp and code2FA are param6 slots 9 to 11, and
        /// microsoftAutenticator is slot 20. putArgument resets each to empty before reading it
        /// back.
        /// </summary>
        public string googleAutenticator = "";
        public string microsoftAutenticator = "";
        public string googleAutenticatorTemp = "";
        public string code2FA = "";
        public string phone = "";
        public string company = "";
        public int disabledAccount;

        /// <summary>
        /// These four fields are param5 slots 1 to 4, in this order. faitArgument rebuilds the
        /// whole of param5 from them alone.
        /// </summary>
        public string MicrosoftTenant = "";
        public string MicrosoftAppId = "";
        public string MicrosoftAppSecret = "";
        public string MicrosoftAuthority = "";

        /// <summary>
        /// The first three fields are param6 slots 1 to 3. Their Herited counterparts are neither
        /// packed nor reset by putArgument.
        /// </summary>
        public int authorizeMediasDirectoryId1;  
        public int authorizeMediasDirectoryId2;
        public int authorizeMediasDirectoryId3;
        public int authorizeMediasDirectoryId1Herited;
        public int authorizeMediasDirectoryId2Herited;
        public int authorizeMediasDirectoryId3Herited;
        /// <summary>
        /// Packed as param6 slot 4. Like the other numeric slots, it is omitted from the packed
        /// text while it is zero.
        /// </summary>
        public int uniqueID;
        public int stateForDelete;

        public string redmineUser = "";
        public string authorizedRoomIds = "";
        public string authorizedRoomNames = "";
        public string mediasAttachedPictos = "";
        public string mediasAttachedGeneral = "";

        public string customAppUrl = "";

        public string AIApiKey = "";
        /// <summary>
        /// Sets the core fields to empty or zero and creates R and slRightL1, so later code can add
        /// to the list without a null check. Fields with initializers above keep those values, and
        /// the remaining ints default to zero.
        /// </summary>
        public TVTUser()
        {
            this.Compteur = 0;
            this.Name = "";
            this.Password = "";
            this.Groupe = 0;
            this.email = "";
            this.info = "";
            this.company_ID = 0;
            this.flag = 0;
            this.startingLevelCommands = 0;
            this.startingLevel = 0;
            this.startingLevelDesigns = 0;
            this.startingLevelVideos = 0;
            this.startingLevelGroups = 0;
            this.startingLevelDashboard = 0;
            this.startingLevelMessage = 0;
            this.startingLevelMD = 0;

            this.startingLevelTemplates = 0;
            this.startingLevelDatabase = 0;
            this.startingLevelTemplates1b = 0;
            this.startingLevelTemplates1 = "";
            this.rightString = "";
            this.Admin = 0;
            this.referencedUser = 0;
            this.bookingConfigurationNum = 0;
            this.R = new TELREVEXUserRights();
            this.slRightL1 = new List<SElementRights>();
            this.nameForSearch = ""; 
        }


        /// <summary>
        /// Builds a new user carrying this user's rights, levels, type, nameForSearch, customAppUrl
        /// and all eight param strings. It does not copy Compteur, Name, Name1 or Password, and R
        /// and slRightL1 on the copy are the fresh objects from the constructor. Unpacked settings
        /// such as webAccessRights start at their defaults on the copy and come back only when
        /// putArgument parses the copied param strings.
        /// </summary>
        public TVTUser copyUser()
        {
            TVTUser u = new TVTUser();
            u.Groupe =this.Groupe;
            u.email = this.email;
            u.info = this.info;
            u.company_ID = this.company_ID;
            u.flag = this.flag;
            u.startingLevel = this.startingLevel;
            u.rightString = this.rightString;
            u.startingLevelCommands = this.startingLevelCommands;
            u.startingLevelDesigns = this.startingLevelDesigns;
            u.startingLevelVideos = this.startingLevelVideos;
            u.startingLevelGroups = this.startingLevelGroups;
            u.startingLevelDashboard = this.startingLevelDashboard;
            u.startingLevelMessage = this.startingLevelMessage;
            u.startingLevelTemplates = this.startingLevelTemplates;
            u.startingLevelDatabase = this.startingLevelDatabase;
            u.startingLevelMD = this.startingLevelMD;
            u.startingLevelTemplates1 = this.startingLevelTemplates1;
            u.startingLevelTemplates1b = this.startingLevelTemplates1b;
            u.startingLevelApplication = this.startingLevelApplication;

            u.Admin = this.Admin;
            u.referencedUser = this.referencedUser;
            u.bookingConfigurationNum = this.bookingConfigurationNum;
            u.dashboardNum = this.dashboardNum;

            // Copying the raw param strings is what lets putArgument on the copy recover the
            // packed settings. If faitArgument has not run on this user since its fields last
            // changed, the copy receives the older packed values.
            u.param1 = this.param1;
            u.param2 = this.param2;
            u.param3 = this.param3;
            u.param4 = this.param4;
            u.param5 = this.param5;
            u.param6 = this.param6;
            u.param7 = this.param7;
            u.param8 = this.param8;

            u.headLevel = this.headLevel;
            u.headLevelDesigns = this.headLevelDesigns;
            u.headLevelVideos = this.headLevelVideos;
            u.headLevelTemplates = this.headLevelTemplates;
            u.headLevelDatabase = this.headLevelDatabase;
            u.headLevelTemplates1b = this.headLevelTemplates1b;
            u.userType = this.userType;
            u.var1 = this.var1;
            u.var2 = this.var2;
            u.nameForSearch = this.nameForSearch;
            u.customAppUrl = this.customAppUrl;
            return u;
        }


        /// <summary>
        /// Overwrites this user's flag, starting and head levels, rightString, Admin, param2 and
        /// param4 with those of u. Identity, contact fields and the other param strings are left
        /// alone. A null u throws on the first read.
        /// </summary>
        public void copyPreferenceFromReferencedUser( TVTUser u)
        {
            this.flag = u.flag;
            this.startingLevel = u.startingLevel;
            this.rightString = u.rightString;
            this.startingLevelCommands = u.startingLevelCommands;
            this.startingLevelDesigns = u.startingLevelDesigns;
            this.startingLevelVideos = u.startingLevelVideos;
            this.startingLevelGroups = u.startingLevelGroups;
            this.startingLevelDashboard = u.startingLevelDashboard;
            this.startingLevelMessage = u.startingLevelMessage;
            this.startingLevelTemplates = u.startingLevelTemplates;
            this.startingLevelMD = u.startingLevelMD;
            this.startingLevelDatabase = u.startingLevelDatabase;
            this.startingLevelTemplates1 = u.startingLevelTemplates1;
            this.startingLevelTemplates1b = u.startingLevelTemplates1b;
            this.startingLevelApplication = u.startingLevelApplication;
            this.headLevel = u.headLevel;
            this.headLevelDesigns = u.headLevelDesigns;
            this.headLevelVideos = u.headLevelVideos;
            this.headLevelTemplates = u.headLevelTemplates;
            this.headLevelDatabase = u.headLevelDatabase;
            this.headLevelTemplates1b = u.headLevelTemplates1b;
            // Only the raw strings move. Fields unpacked from param2 and param4, such as
            // profilSignage or webAccessRights, keep their old values until putArgument runs
            // again, while param5, param6 and param8 stay with this user.
            this.param2 = u.param2;
            this.param4 = u.param4;
            this.Admin = u.Admin;
        }


        [XmlIgnore]
        [JsonIgnore]
        public int startingLevelWPF
        {
            get { return this.startingLevel; }
            set { this.startingLevel = value; }
        }
        [XmlIgnore]
        [JsonIgnore]
        public int startingLevelApplicationWPF
        {
            get { return this.startingLevelApplication; }
            set { this.startingLevelApplication = value; }
        }





        [XmlIgnore]
        [JsonIgnore]
        public string NameWPF
        {
            get { return this.Name; }
            set { this.Name = value; }
        }
        /// <summary>
        /// Binds to Name1, the field CompareTo sorts on, so an edit through this property changes
        /// the user's sort position.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public string NameWPF1
        {
            get { return this.Name1; }
            set { this.Name1 = value; }
        }
        [XmlIgnore]
        [JsonIgnore]
        public string PasswordWPF
        {
            get { return this.Password; }
            set { this.Password = value; }
        }

        [XmlIgnore]
        [JsonIgnore]
        public int GroupeWPF
        {
            get { return this.Groupe; }
            set { this.Groupe = value; }
        }
        [XmlIgnore]
        [JsonIgnore]
        public string emailWPF
        {
            get { return this.email; }
            set { this.email = value; }
        }
        [XmlIgnore]
        [JsonIgnore]
        public string infoWPF
        {
            get { return this.info; }
            set { this.info = value; }
        }
        [XmlIgnore]
        [JsonIgnore]
        public int flagWPF
        {
            get { return this.flag; }
            set { this.flag = value; }
        }

        /// <summary>
        /// Rebuilds the unpacked settings from the five packed strings. First every unpacked field
        /// is reset to its default, then each non-empty string is read slot by slot through
        /// getArgument. Resetting first means a slot that faitArgument left out, because its value
        /// was the default, comes back as that default. A null or empty string leaves all of its
        /// fields at their defaults. Numeric slots wrapped in try keep the default when parsing
        /// fails.
        /// </summary>
        public void putArgument()
        { 
            // The fr-FR culture governs the date slots. In a custom format the slash and colon are
            // replaced by the culture's date and time separators, which for fr-FR are a slash and
            // a colon. Text written by faitArgument with this culture therefore parses back
            // exactly.
            System.Globalization.CultureInfo customCulture = new System.Globalization.CultureInfo("fr-FR");
            this.profilSignage = 0;
            this.profilMessage = 0;
            this.separateur = "";
            this.startingLevelmz = "";
            this.statsConfig = "";
            this.jobStats = 0;
            this.webAccessFlag = 0;
            this.webAccessRights = 0;
            this.webAccessRights2 = 0;
            this.webAccessval1 = 0;
            this.webAccessS1 = "";
            this.webAccessval2 = 0;
            this.webAccessS2 = "";
            this.webAccessval3 = 0;
            this.webAccessS3 = "";
            this.webAccessval4 = 0;
            this.webAccessS4 = "";
            this.webAccessS5 = "";
            this.webAccessS6 = "";
            this.webAccessS7 = "";
            this.webAccessS7i = 0;
            this.webAccessS8 = "";
            this.webAccessS8i = 0;
            this.webAccessS8v = 0;
            this.everywhereUserType = 0;
            this.scheduleUserType = 0;
            this.scheduleAdvancedMode = 0;

            this.bookingEMail = "";
            this.googleAutenticator = "";
            this.microsoftAutenticator = "";
            this.googleAutenticatorTemp = "";
            this.code2FA = "";
            this.phone = "";
            this.company = "";
            this.MicrosoftTenant = "";
            this.MicrosoftAppId = "";
            this.MicrosoftAppSecret = "";
            this.MicrosoftAuthority = "";

            this.authorizeMediasDirectoryId1 = 0;  
            this.authorizeMediasDirectoryId2 = 0;
            this.authorizeMediasDirectoryId3 = 0;
            this.uniqueID = 0;
            this.lastModified = new DateTime(1900, 1, 1);
            this.lastModifiedFamily = new DateTime(1900, 1, 1);
            this.everyWhereLimitedUserSL = 0;
            this.jobTitle = "";
            this.authorizedRoomIds = "";
            this.authorizedRoomNames = "";
            this.mediasAttachedPictos = "";
            this.mediasAttachedGeneral = "";
            this.deleteDate = new DateTime(1900, 1, 1);
            this.deleteState = 0;
            this.disabledAccount = 0;

            this.customAppUrl = "";

            this.redmineUser = "";
            // The list is replaced rather than cleared, so repeated calls do not append the slot 5
            // pairs twice. A list reference taken earlier keeps its old entries.
            this.slRightL1 = new List<SElementRights>();
            // param2
            if (this.param2 != null && this.param2 != "")
            {
                // Slot 1 of param2. Int32.Parse runs outside any try here, so a non-numeric slot
                // throws FormatException out of putArgument. Every field handled after this point
                // is then left at its reset default.
                var s = getArgument(this.param2, 1);

                //profilSignage
                if (s != "")
                    this.profilSignage = Int32.Parse(s);
                //separateur
                this.separateur = getArgument(this.param2, 2);

                //profilMessage
                s = getArgument(this.param2, 3);
                // Slot 3 has the same uncaught parse as slot 1; only a non-empty slot is parsed at
                // all.
                if (s != "")
                    this.profilMessage = Int32.Parse(s);
                // 4: startingLevelmz
                this.startingLevelmz = getArgument(this.param2, 4);
                // sl right sur 5
                s = getArgument(this.param2, 5);
                // Splits slot 5 on commas, then splits each piece on its first colon. For example,
                // 3:2,7:1 gives two SElementRights: _userID 3 with _right 2, and _userID 7 with
                // _right 1. A piece with no colon, including the empty piece between two adjacent
                // commas, is skipped. A non-numeric side of a colon throws from int.Parse with no
                // catch.
                if (s != "")
                {
                    int coma = 0;
                    string part = "";
                    string part1 = "";
                    while (s != "")
                    {
                        // Each pass takes the text before the next comma and keeps the rest. When
                        // no comma is left, the whole remainder is the last piece, and setting s
                        // to empty ends the loop.
                        coma = s.IndexOf(',');
                        if (coma != -1)
                        {
                            part = s.Substring(0, coma);
                            s = s.Substring(coma + 1);
                        }
                        else
                        {
                            part = s;
                            s = "";
                        }
                        // The split happens at the first colon, so 3:2:1 yields userID text 3 and
                        // right text 2:1. int.Parse then rejects the right text.
                        coma = part.IndexOf(':');
                        if (coma != -1)
                        {
                            part1 = part.Substring(coma + 1);
                            part = part.Substring(0, coma);
                            int no = int.Parse(part);
                            int u = int.Parse(part1);
                            SElementRights e = new SElementRights();
                            e._userID = no;
                            e._right = u;
                            this.slRightL1.Add(e);
                        }
                    }

                }

                //(6) statsConfig
                this.statsConfig = getArgument(this.param2, 6);
                //(7)  jobStats
                s = getArgument(this.param2, 7);
                if (s != "")
                {
                    // From jobStats onward, every numeric slot swallows parse failures. Bad text
                    // leaves the field at the zero set during the reset above.
                    try
                    {
                       
                        jobStats = int.Parse(s);
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
            // param4
            if (this.param4 != null && this.param4 != "")
            {
                //(7) option web access
                var s = getArgument(this.param4, 7);
                // param4 slots start at 7. Slots 1 to 6 of this string are never read by
                // putArgument or written by faitArgument.
                if (s != "")
                {
                    try
                    {
                        this.webAccessRights = int.Parse(s);
                    }
                    catch(Exception ex)
                    {

                    }
                }
                //(8) option web access flag
                s = getArgument(this.param4, 8);
                if (s != "")
                {
                    try
                    {
                        this.webAccessFlag = int.Parse(s);
                    }
                    catch (Exception ex)
                    {

                    }
                }
                //(9) option web access val1
                s = getArgument(this.param4, 9);
                if (s != "")
                {
                    try
                    {
                        this.webAccessval1 = int.Parse(s);
                    }
                    catch (Exception ex)
                    {

                    }
                }
                //(10) option web access val2
                s = getArgument(this.param4, 10);
                if (s != "")
                {
                    try
                    {
                        this.webAccessval2 = int.Parse(s);
                    }
                    catch (Exception ex)
                    {

                    }
                }
                //(11) option web access val3
                s = getArgument(this.param4, 11);
                if (s != "")
                {
                    try
                    {
                        this.webAccessval3 = int.Parse(s);
                    }
                    catch (Exception ex)
                    {

                    }
                }
                //(12) option web access val4
                s = getArgument(this.param4, 12);
                if (s != "")
                {
                    try
                    {
                        this.webAccessval4 = int.Parse(s);
                    }
                    catch (Exception ex)
                    {

                    }
                }
                // (13) webAccessS1
                this.webAccessS1 = getArgument(this.param4, 13);
                // (14) webAccessS2
                this.webAccessS2 = getArgument(this.param4, 14);
                // (15) webAccessS3
                this.webAccessS3 = getArgument(this.param4, 15);
                // (16) webAccessS4
                this.webAccessS4 = getArgument(this.param4, 16);
                // (17) webAccessS5
                this.webAccessS5 = getArgument(this.param4, 17);
                // (18) webAccessS6
                this.webAccessS6 = getArgument(this.param4, 18);
                // (19) webAccessS7
                this.webAccessS7 = getArgument(this.param4, 19); 
                // (20) webAccessS7i
                s = getArgument(this.param4, 20);
                if (s != "")
                {
                    try
                    {
                        this.webAccessS7i = int.Parse(s);
                    }
                    catch (Exception ex)
                    {

                    }
                }

                //(21)  everywhereUserType
                s = getArgument(this.param4, 21);
                if (s != "")
                {
                    try
                    {
                        everywhereUserType = int.Parse(s);
                    }
                    catch (Exception ex)
                    {

                    }
                }

                //(22)  scheduleUserType
                s = getArgument(this.param4, 22);
                if (s != "")
                {
                    try
                    {
                        scheduleUserType = int.Parse(s);
                    }
                    catch (Exception ex)
                    {

                    }
                }

                //(23)  scheduleAdvancedMode
                s = getArgument(this.param4, 23);
                if (s != "")
                {
                    try
                    {
                        scheduleAdvancedMode = int.Parse(s);
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }


            //param5
            if (this.param5 != null && this.param5 != "")
            {
                //(1) mstenant 
                this.MicrosoftTenant = getArgument(this.param5, 1);
                //(2) msappId 
                this.MicrosoftAppId = getArgument(this.param5, 2);
                //(3) msappSecret 
                this.MicrosoftAppSecret = getArgument(this.param5, 3);
                //(4) msAuthority 
                this.MicrosoftAuthority = getArgument(this.param5, 4);
            }
            //param6
            if (this.param6 != null && this.param6 != "")
            {
                // (1) authorizeMediasDirectoryId1
                var s = getArgument(this.param6, 1);
                // param6 declares its own s. Slots 1 to 4 are numeric, and each failure is caught
                // on its own, so one bad slot does not stop the slots after it.
                if (s != "")
                {
                    try
                    {
                        authorizeMediasDirectoryId1 = int.Parse(s);
                    }
                    catch (Exception ex)
                    {

                    }
                }
                // (2) authorizeMediasDirectoryId2
                s = getArgument(this.param6, 2);
                if (s != "")
                {
                    try
                    {
                        authorizeMediasDirectoryId2 = int.Parse(s);
                    }
                    catch (Exception ex)
                    {

                    }
                }
                // (3) authorizeMediasDirectoryId3
                s = getArgument(this.param6, 3);
                if (s != "")
                {
                    try
                    {
                        authorizeMediasDirectoryId3 = int.Parse(s);
                    }
                    catch (Exception ex)
                    {

                    }
                }
                // (4) uniqueID
                s = getArgument(this.param6, 4);
                if (s != "")
                {
                    try
                    {
                        uniqueID = int.Parse(s);
                    }
                    catch (Exception ex)
                    {

                    }
                }
                // (5) webAccessS8
                this.webAccessS8 = getArgument(this.param6, 5);
                // (6) webAccessS8i
                s = getArgument(this.param6, 6);
                // webAccessS8 and its two numeric companions live in param6 slots 5 to 7, not in
                // param4 with the other webAccess values. faitArgument writes them to the same
                // slots.
                if (s != "")
                {
                    try
                    {
                        this.webAccessS8i = int.Parse(s);
                    }
                    catch (Exception ex)
                    {

                    }
                }
                // (7) webAccessS8v
                s = getArgument(this.param6, 7);
                if (s != "")
                {
                    try
                    {
                        this.webAccessS8v = int.Parse(s);
                    }
                    catch (Exception ex)
                    {

                    }
                }
                // (8) bookingEMail 
                this.bookingEMail = getArgument(this.param6, 8);
                // (9) googleAutenticator 
                this.googleAutenticator = getArgument(this.param6, 9);
                // (10) googleAutenticatorTemp 
                this.googleAutenticatorTemp = getArgument(this.param6, 10);
                // (11) code2FA 
                this.code2FA = getArgument(this.param6, 11);
                // (12) phone 
                this.phone = getArgument(this.param6, 12);
                // 13  inutilisé
                //(14) company 
                this.company = getArgument(this.param6, 14);
                //(15) lastmodified
                s = getArgument(this.param6, 15);
                if (s != "")
                {
                    try
                    {
                        // ParseExact requires the whole pattern, from the four-digit year down to
                        // the seconds. Any other shape, such as one missing the seconds, is
                        // caught, and lastModified stays at the reset default.
                        lastModified = DateTime.ParseExact(s, "yyyy/MM/dd HH:mm:ss", customCulture);
                    }
                    catch (Exception ex)
                    {

                    }
                }
                //(16) lastmodifiedfamily
                s = getArgument(this.param6, 16);
                if (s != "")
                {
                    try
                    {
                        lastModifiedFamily = DateTime.ParseExact(s, "yyyy/MM/dd HH:mm:ss", customCulture);
                    }
                    catch (Exception ex)
                    {

                    }
                }
                //(17)  everyWhereLimitedUserSL
                s = getArgument(this.param6, 17);
                if (s != "")
                {
                    try
                    {
                        this.everyWhereLimitedUserSL = int.Parse(s);
                    }
                    catch (Exception ex)
                    {

                    }
                }

                //(18) jobTitle 
                this.jobTitle = getArgument(this.param6, 18);
                //(19) webAccessRights2
                s = getArgument(this.param6, 19);
                if (s != "")
                {
                    try
                    {
                        this.webAccessRights2 = int.Parse(s);
                    }
                    catch (Exception ex)
                    {

                    }
                }
                //(20) microsoftAutenticator
                this.microsoftAutenticator = getArgument(this.param6, 20);
            }

            //param8
            if (this.param8 != null && this.param8 != "")
            {
                //(1) authorizedRoomIds 
                this.authorizedRoomIds = getArgument(this.param8, 1);
                //(2) authorizedRoomNames 
                this.authorizedRoomNames = getArgument(this.param8, 2);
                //(3) mediasAttachedPictos 
                this.mediasAttachedPictos = getArgument(this.param8, 3);
                //(4) deleteDate 
                var s = getArgument(this.param8, 4);
                // Slot 4 of param8 uses the same exact pattern and culture as the param6 dates. An
                // unparsable value leaves the year-1900 marker in place.
                if (s != "")
                {
                    try
                    {
                        deleteDate = DateTime.ParseExact(s, "yyyy/MM/dd HH:mm:ss", customCulture);
                    }
                    catch (Exception ex)
                    {

                    }
                }
                //(5) deleteState
                 s = getArgument(this.param8, 5);
                if (s != "")
                {
                    try
                    {
                        deleteState = int.Parse(s);
                    }
                    catch (Exception ex)
                    {

                    }
                }
                //(6) mediasAttachedGeneral 
                this.mediasAttachedGeneral = getArgument(this.param8, 6);
                //(7) customAppUrl 
                this.customAppUrl = getArgument(this.param8, 7);
                //(8) disabledAccount
                s = getArgument(this.param8, 8);
                // disabledAccount returns to 0 whenever slot 8 is absent, since faitArgument omits
                // the slot when the value is 0.
                if (s != "")
                {
                    try
                    {
                        disabledAccount = int.Parse(s);
                    }
                    catch (Exception ex)
                    {

                    }
                }
                //(9) redmineUser 
                this.redmineUser = getArgument(this.param8, 9);
            }
        }

        /// <summary>
        /// The inverse of putArgument. It clears the five packed strings, then uses addArgument to
        /// append a slot only for each field that differs from its default: zero, empty string,
        /// empty list or the year-1900 date. Slot numbers match putArgument one for one, so a value
        /// written here comes back to the same field. param1, param3 and param7 are untouched.
        /// </summary>
        public void faitArgument()
        {
            System.Globalization.CultureInfo customCulture = new System.Globalization.CultureInfo("fr-FR");
            // Starting from empty strings means a field that has returned to its default since the
            // last call drops out of the packed text instead of keeping its old slot.
            this.param2 = "";
            this.param4 = "";
            this.param5 = "";
            this.param6 = "";
            this.param8 = "";

            //param2
            if (this.profilSignage != 0)
                this.param2 = addArgument(this.param2, 1, this.profilSignage.ToString());
            if (this.separateur != "")
                this.param2 = addArgument(this.param2, 2, this.separateur);
            if (this.profilMessage != 0)
                this.param2 = addArgument(this.param2, 3, this.profilMessage.ToString());
            if (this.startingLevelmz != "")
                this.param2 = addArgument(this.param2, 4, this.startingLevelmz);
            // Rebuilds slot 5 as comma-separated userID:right pairs in list order, the shape
            // putArgument splits back. For example, entries (3,2) and (7,1) give 3:2,7:1. An empty
            // list writes no slot 5 at all.
            if (this.slRightL1.Count != 0)
            {
                string s = "";
                for (int i = 0; i < this.slRightL1.Count; i++)
                {
                    // A comma goes before every pair except the first, so the result never has a
                    // leading or trailing comma.
                    if (s != "")
                        s += ",";
                    s = s + this.slRightL1[i]._userID.ToString() + ":" + this.slRightL1[i]._right.ToString();
                }
                this.param2 = addArgument(this.param2, 5, s);
            }
            //(6) statsConfig
            if (statsConfig != "")
                this.param2 = addArgument(this.param2, 6, statsConfig);
            //(7) jobStats
            if (jobStats != 0)
                this.param2 = addArgument(this.param2, 7, jobStats.ToString());


            //param4
            if (this.webAccessRights != 0)
                 this.param4 = addArgument(this.param4, 7, this.webAccessRights.ToString());
            if (this.webAccessFlag != 0)
                this.param4 = addArgument(this.param4, 8, this.webAccessFlag.ToString());
            if (this.webAccessval1 != 0)
                this.param4 = addArgument(this.param4, 9, this.webAccessval1.ToString());
            if (this.webAccessval2 != 0)
                this.param4 = addArgument(this.param4, 10, this.webAccessval2.ToString());
            if (this.webAccessval3 != 0)
                this.param4 = addArgument(this.param4, 11, this.webAccessval3.ToString());
            if (this.webAccessval4 != 0)
                this.param4 = addArgument(this.param4, 12, this.webAccessval4.ToString());
            if (this.webAccessS1 != "")
                this.param4 = addArgument(this.param4, 13, this.webAccessS1);
            if (this.webAccessS2 != "")
                this.param4 = addArgument(this.param4, 14, this.webAccessS2);
            if (this.webAccessS3 != "")
                this.param4 = addArgument(this.param4, 15, this.webAccessS3);
            if (this.webAccessS4 != "")
                this.param4 = addArgument(this.param4, 16, this.webAccessS4);
            if (this.webAccessS5 != "")
                this.param4 = addArgument(this.param4, 17, this.webAccessS5);
            if (this.webAccessS6 != "")
                this.param4 = addArgument(this.param4, 18, this.webAccessS6);
            if (this.webAccessS7 != "")
                this.param4 = addArgument(this.param4, 19, this.webAccessS7);
            if (this.webAccessS7i != 0)
                this.param4 = addArgument(this.param4, 20, this.webAccessS7i.ToString());
            if (this.everywhereUserType != 0)
                this.param4 = addArgument(this.param4, 21, this.everywhereUserType.ToString());
            if (scheduleUserType != 0)
                this.param4 = addArgument(this.param4, 22, scheduleUserType.ToString());
            if (scheduleAdvancedMode != 0)
                this.param4 = addArgument(this.param4, 23, scheduleAdvancedMode.ToString());
            // param5
            if (this.MicrosoftTenant != "")
                this.param5 = addArgument(this.param5, 1, this.MicrosoftTenant);
            if (this.MicrosoftAppId != "")
                this.param5 =addArgument(this.param5,2, this.MicrosoftAppId);
            if (this.MicrosoftAppSecret  != "")
                this.param5 = addArgument(this.param5, 3, this.MicrosoftAppSecret);
            if (this.MicrosoftAuthority != "")
                this.param5 = addArgument(this.param5, 4, this.MicrosoftAuthority);


            //param6

            if (this.authorizeMediasDirectoryId1 != 0)
                this.param6 = addArgument(this.param6, 1, this.authorizeMediasDirectoryId1.ToString());
            if (this.authorizeMediasDirectoryId2 != 0)
                this.param6 = addArgument(this.param6, 2, this.authorizeMediasDirectoryId2.ToString());
            if (this.authorizeMediasDirectoryId3 != 0)
                this.param6 = addArgument(this.param6, 3, this.authorizeMediasDirectoryId3.ToString());
            if (this.uniqueID != 0)
                this.param6 = addArgument(this.param6, 4, this.uniqueID.ToString());
            if (webAccessS8 != "")
                this.param6 = addArgument(this.param6, 5, this.webAccessS8);
            if (webAccessS8i != 0)
                this.param6 = addArgument(this.param6, 6, this.webAccessS8i.ToString());

            if (webAccessS8v != 0)
                this.param6 = addArgument(this.param6, 7, this.webAccessS8v.ToString());
            if (bookingEMail != "")
                this.param6 = addArgument(this.param6, 8, this.bookingEMail);
            if (googleAutenticator != "")
                this.param6 = addArgument(this.param6, 9, this.googleAutenticator);
            if (googleAutenticatorTemp != "")
                this.param6 = addArgument(this.param6, 10, this.googleAutenticatorTemp);
            if (code2FA != "")
                this.param6 = addArgument(this.param6, 11, this.code2FA);
            if (phone != "")
                this.param6 = addArgument(this.param6, 12, this.phone);
            // inutilisé (13)
            if (company != "")
                this.param6 = addArgument(this.param6, 14, this.company);
            // Compared against the same marker that putArgument resets to, so an unset date never
            // produces a slot 15.
            if (lastModified != new DateTime(1900, 1, 1))
            {
                // Formatted with the same pattern and culture that putArgument parses with, which
                // keeps the round trip exact to the second. Any fraction of a second is dropped.
                string ds2 = lastModified.ToString("yyyy/MM/dd HH:mm:ss", customCulture);
                this.param6 = addArgument(this.param6, 15, ds2);
            }
            if (lastModifiedFamily != new DateTime(1900, 1, 1))
            {
                string ds3 = lastModifiedFamily.ToString("yyyy/MM/dd HH:mm:ss", customCulture);
                this.param6 = addArgument(this.param6, 16, ds3);
            }
            if (everyWhereLimitedUserSL != 0)
                this.param6 = addArgument(this.param6, 17, this.everyWhereLimitedUserSL.ToString());
            if (jobTitle != "")
                this.param6 = addArgument(this.param6, 18, this.jobTitle);
            if (webAccessRights2 != 0)
                this.param6 = addArgument(this.param6, 19, this.webAccessRights2.ToString());
            if (microsoftAutenticator != "")
                this.param6 = addArgument(this.param6, 20, this.microsoftAutenticator);
            //param8
            if (authorizedRoomIds != "")
                this.param8 = addArgument(this.param8, 1, this.authorizedRoomIds);
            if (authorizedRoomNames != "")
                this.param8 = addArgument(this.param8, 2, this.authorizedRoomNames);
            if (mediasAttachedPictos != "")
                this.param8 = addArgument(this.param8, 3, this.mediasAttachedPictos);
            if (deleteDate != new DateTime(1900, 1, 1))
            {
                string ds4 = deleteDate.ToString("yyyy/MM/dd HH:mm:ss", customCulture);
                this.param8 = addArgument(this.param8, 4, ds4);
            }
            if (this.deleteState != 0)
                this.param8 = addArgument(this.param8, 5, this.deleteState.ToString());
            if (mediasAttachedGeneral != "")
                this.param8 = addArgument(this.param8, 6, this.mediasAttachedGeneral);

            if (customAppUrl != "")
                this.param8 = addArgument(this.param8, 7, this.customAppUrl);
       
            if (this.disabledAccount != 0)
                this.param8 = addArgument(this.param8, 8, this.disabledAccount.ToString());

            if (this.redmineUser != "")
                this.param8 = addArgument(this.param8, 9, this.redmineUser);
        }


        /// <summary>
        /// Orders users by Name1 through string.Compare, which is culture-sensitive and ranks a
        /// null Name1 before any string. As an explicit interface member it is reached only through
        /// IComparable, for example by List.Sort with the default comparer. The cast throws
        /// InvalidCastException when obj is not a TVTUser, and a null obj fails when s.Name1 is
        /// read.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            TVTUser s = (TVTUser)obj;
            return string.Compare(this.Name1, s.Name1);
        }


    }

    /// <summary>
    /// Uses the same pack and unpack pattern as TVTUser, but for a single slot. The packed string
    /// is passed in and returned instead of being kept in a field.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]  // applique [Obfuscation] à toute la classe et ses membres
    // ObfuscationAttribute(Exclude = True) masque la classe à l'obfuscation et empeche sa suppression
    public class IPTVDefinition : basicParametersClass
    {
        public string iptvDirectory = ""; // le rep physique dans lequel sont mis les média à diffuser
        /// <summary>
        /// Parsing happens here, so a new instance is usable at once. A null or empty param gives
        /// an empty iptvDirectory.
        /// </summary>
        public IPTVDefinition(string param)
        {
            this.putArgument(param);
        }
        /// <summary>
        /// iptvDirectory is reset before reading, so calling this again with a null or empty param
        /// clears an earlier value rather than keeping it.
        /// </summary>
        public void putArgument(string param)
        {
            this.iptvDirectory = "";
            if (param != null && param != "")
            {
                this.iptvDirectory = getArgument(param, 1);
            }
        }
        /// <summary>
        /// Returns an empty string when iptvDirectory is empty. putArgument reads that back as an
        /// empty directory, so the round trip also holds in that case.
        /// </summary>
        public string faitArgument()
        {
            string param = "";
            if (this.iptvDirectory != "")
            {
                param = addArgument(param, 1, this.iptvDirectory);
            }
            return param;

        }
    }

    /// <summary>
    /// A plain pair of counts with auto-properties, both zero until set.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    public class DuplicateItemsResult
    {
        public int GroupsWithDuplicates { get; set; }
        public int TotalDuplicateRecords { get; set; }
    }
    /// <summary>
    /// Property names mix PascalCase and snake_case. Under default serializer settings these names
    /// are the field names on the wire, so renaming one changes the serialized shape.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    public class TokenResponse
    {
        public string Token { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
        public string refresh_token { get; set; }
        public string username { get; set; }
        public bool IsTrustedDevice { get; set; }
        /// <summary>
        /// A nested object that stays null unless a value is assigned or deserialized.
        /// </summary>
        public CryptoParams crypto_params { get; set; }
    }
    public class CryptoParams {
        public string aes_iv { get; set; }
        public string public_key { get; set; }
        public string crypto_mode { get; set; }

    }
    /// <summary>
    /// When a field is missing from incoming data, its member keeps the default: null for
    /// RefreshToken and false for RevokeAllSessions.
    /// </summary>
    public class LogoutRequest
    {
        public string RefreshToken { get; set; }
        public bool RevokeAllSessions { get; set; }
    }

    public class RefreshTokenRequest
    {
        public string RefreshToken { get; set; }
        public bool StoreInCookie { get; set; }

        /// <summary>
        /// Defaults to true, so a request built or deserialized without this member counts as
        /// trusted. The IsTrustedDevice flags on TokenResponse and RefreshToken default to false
        /// instead.
        /// </summary>
        public bool IsTrustedDevice { get; set; } = true;


    }

    [System.Reflection.Obfuscation(Exclude = true)]  // applique [Obfuscation] à toute la classe et ses membres
    // ObfuscationAttribute(Exclude = True) masque la classe à l'obfuscation et empeche sa suppression
    public class TokenCreation
    {
        public string Token { get; set; }
        public string guid { get; set; }
        /// <summary>
        /// The DateTime Kind is whatever the setter supplies; nothing in this class converts it.
        /// </summary>
        public DateTime expires { get; set; }
    }


    /// <summary>
    /// A stored refresh-token record. IsExpired and IsActive are computed on every read rather than
    /// stored, so their values change with the clock while the object itself stays unchanged.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]  // applique [Obfuscation] à toute la classe et ses membres
    // ObfuscationAttribute(Exclude = True) masque la classe à l'obfuscation et empeche sa suppression
    public class RefreshToken
    {

        public int Id { get; set; }
        public string Token { get; set; }
        public int UserId { get; set; }
        public string Username { get; set; }
        public DateTime IssuedAt { get; set; }
        public DateTime ExpiresAt { get; set; }
        public bool IsRevoked { get; set; }
        /// <summary>
        /// DateTime comparison uses ticks and ignores Kind, so ExpiresAt must hold a UTC time for
        /// this check to line up with UtcNow. A local time would shift expiry by the machine's UTC
        /// offset. Because the test is &gt;=, the token counts as expired at the exact ExpiresAt
        /// instant.
        /// </summary>
        public bool IsExpired => DateTime.UtcNow >= this.ExpiresAt;
        /// <summary>
        /// IsRevoked alone makes the token inactive whatever ExpiresAt holds, and expiry alone does
        /// too. Only a token that is neither revoked nor past ExpiresAt is active.
        /// </summary>
        public bool IsActive => !this.IsRevoked && !this.IsExpired;
        public string DeviceInfo { get; set; }
        public string IpAddress { get; set; }
        public string JwtId { get; set; }

        public string LogasEmail { get; set; }
        public bool IsTrustedDevice { get; set; }
    }

    /// <summary>
    /// Sorted by name through IComparable, with the same explicit-interface, cast and null
    /// behaviour as TVTUser.CompareTo.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]  // applique [Obfuscation] à toute la classe et ses membres
    // ObfuscationAttribute(Exclude = True) masque la classe à l'obfuscation et empeche sa suppression
    public class TELREVEXDashboardItemMultiWall : basicParametersClass, IComparable
    {
        public int dx;
        public int dy;
        public int tx;
        public int ty;

        int IComparable.CompareTo(object obj)
        {
            TELREVEXDashboardItemMultiWall s = (TELREVEXDashboardItemMultiWall)obj;
            // Compares name, which the initializer sets to empty. Items never given a name compare
            // equal to one another and sort ahead of every named item.
            return string.Compare(this.name, s.name);
        }

        public string name = "";
        public string dir = "";
        public string template = "";

    }
}
