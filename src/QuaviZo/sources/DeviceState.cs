/*
 * Holds the state of one device, with a typed ExtraDeviceState kept next to its XML text in
 * StateData. Setting StateData parses the XML into Extra. UpdateExtraState works the other way and
 * rewrites the text from Extra, so after changing Extra it must be called before StateData is
 * read. PlayerPCState is a separate plain record.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace QuaviZo.sources
{
    [Obfuscation(Exclude = true)]
    public class DeviceState
    {
        public int DeviceId = 0;
        public DateTime LastUpdateTime;
        public int CompanyId = 0;
        public string CurrentState;
        public string ErrorState;
        public string DownloadState;
        public DateTime StartTime;
        public ExtraDeviceState Extra = new ExtraDeviceState();

        private string stateData;
        public string StateData
        {
            get { return stateData; }
            set
            {
                stateData = value;
                // Extra is cleared first. Null, empty or unparseable text therefore ends with a
                // new default ExtraDeviceState, not the previous one, and parse errors are
                // swallowed.
                Extra = null;
                if (value != null && value != "")
                {
                    try
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(ExtraDeviceState));
                        using (StringReader reader = new StringReader(value))
                        {
                            Extra = (ExtraDeviceState)serializer.Deserialize(reader);
                        }
                    }
                    catch { }
                }
                if (Extra == null)
                    Extra = new ExtraDeviceState();
            }
        }

        public void UpdateExtraState()
        {
            // A null Extra clears the stored text instead of serializing.
            if (Extra == null)
            {
                stateData = null;
                return;
            }
            XmlSerializer serializer = new XmlSerializer(typeof(ExtraDeviceState));
            using (StringWriter writer = new StringWriter())
            {
                serializer.Serialize(writer, Extra);
                // This writes the backing field directly, so the StateData setter does not run and
                // does not re-parse the text.
                stateData = writer.ToString();
            }
        }
    }

    [Serializable]
    [Obfuscation(Exclude = true)]
    public class ExtraDeviceState
    {
        public int NotificationStatus = 0;
        public int scheduleLevel = 0;
        public int DeviceType = 0;
        public int RoomId = 0;
        public string PendingCommand = "";
        public DateTime CommandTime;
    }

    [Serializable]
    [Obfuscation(Exclude = true)]
    public class PlayerPCState
    {
        public int id = 0;
        public int delay = 0;
        public string state = "";
        public string stateE = "";
        public string stateD = "";
        public string mess = "";
    }
}
