using Microsoft.Identity.Client;
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace TelreDor
{
    /// <summary>
    /// Token cache serialization to and from a base64 string. MSAL helps you (de)serialize your cache.
    /// For more information, visit https://aka.ms/msal-net-token-cache-serialization
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    internal class TokenCacheHelper
    {

        // Path to the token cache
        public readonly string CacheFilePath = System.Reflection.Assembly.GetExecutingAssembly().Location + ".msalcache.bin3";

        /// <summary>
        /// The whole MSAL cache as a data URL: "data:application/octet-stream;base64," followed by
        /// the Base64 of the MsalV3 bytes. Empty or null means no cache.
        /// </summary>
        public string token = "";
        /// <summary>
        /// Set after each cache write and never reset here; whoever persists token must clear it.
        /// </summary>
        public bool changed = false;
        /// <summary>
        /// Holds the last exception message, since both notifications swallow their exceptions.
        /// </summary>
        public string error = "";
        private readonly object FileLock = new object();

        public void BeforeAccessNotification(TokenCacheNotificationArgs args)
        {
            // Serializes with AfterAccess so token isn't read while it is being replaced.
            lock (FileLock)
            {
                try
                {
                    if (token != "" && token!=null)
                    {
                        string dataPrefx = "data:application/octet-stream;base64,";
                        // A token without this prefix is ignored and the cache is left as it was,
                        // not cleared.
                        if (token.StartsWith(dataPrefx))
                        {
                            string s = token.Substring(dataPrefx.Length);
                            byte[] bytes = System.Convert.FromBase64String(s);
                            args.TokenCache.DeserializeMsalV3(bytes);
                        }
                    }
                    else
                    {
                        // Deserializing null gives MSAL an empty cache.
                        args.TokenCache.DeserializeMsalV3(null);
                    }
                }
                catch (Exception ex)
                {
                    error = ex.Message.ToString();
                }
            }
        }

        public void AfterAccessNotification(TokenCacheNotificationArgs args)
        {
            // if the access operation resulted in a cache update
            if (args.HasStateChanged)
            {
                lock (FileLock)
                {
                    // reflect changes in the token string
                    try
                    {
                        byte[] bytes = args.TokenCache.SerializeMsalV3();
                        token = "data:application/octet-stream;base64," + System.Convert.ToBase64String(bytes);
                        changed = true;
                    }
                    catch (Exception ex)
                    {
                        error = ex.Message.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Initializes the cache against a storage mechanism
        /// </summary>
        /// <param name="tokenCache">The token cache to attach the notifications to</param>
        public void EnableSerialization(ITokenCache tokenCache)
        {
            // Both callbacks are needed; without AfterAccess, token would never pick up new
            // sign-ins.
            tokenCache.SetBeforeAccess(BeforeAccessNotification);
            tokenCache.SetAfterAccess(AfterAccessNotification);
        }




    }
}
