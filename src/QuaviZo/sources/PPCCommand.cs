/*
 * A command record whose per-device data sits in parallel lists in PPCCommandExtra, matched by
 * index. UpdateExtraState replaces a null Extra. It pads DeviceStates with 0 and DeviceMessages
 * with "" until each is as long as DeviceIds; longer lists are not trimmed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace QuaviZo.sources
{
    [Obfuscation(Exclude = true)]
    public class PPCCommand
    {
        public int PPCID = 0;
        public int EndFlag = 0;
        public PPCCommandExtra Extra = new PPCCommandExtra();

        public void UpdateExtraState()
        {
            if (Extra == null)
                Extra = new PPCCommandExtra();
            // Example: with 3 ids, 1 state and no messages, this adds two 0 states and three ""
            // messages.
            while (Extra.DeviceStates.Count < Extra.DeviceIds.Count)
                Extra.DeviceStates.Add(0);
            while (Extra.DeviceMessages.Count < Extra.DeviceIds.Count)
                Extra.DeviceMessages.Add("");
        }
    }

    [Serializable]
    [Obfuscation(Exclude = true)]
    public class PPCCommandExtra
    {
        public List<int> DeviceIds = new List<int>();
        public List<int> DeviceStates = new List<int>();
        public List<string> DeviceMessages = new List<string>();
    }
}
