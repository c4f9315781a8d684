using Microsoft.Identity.Client;
using System;
using System.IO;
using System.Security.Cryptography;

namespace NorneTo
{
    /// <summary>
    /// Keeps the user token cache of the sign-in client in a file of the user's, encrypted for
    /// that user, so that a sign-in outlives the app.
    /// </summary>
    static class TokenCacheHelper
    {
        public static readonly string CacheFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "HeyBBDD", "msalcache.bin3");

        private static readonly object FileLock = new object();

        /// <summary>
        /// Hands back the client with its user token cache read from and written to the file.
        /// </summary>
        public static PublicClientApplication GetUserCache(PublicClientApplication clientApp)
        {
            clientApp.UserTokenCache.SetBeforeAccess(BeforeAccessNotification);
            clientApp.UserTokenCache.SetAfterAccess(AfterAccessNotification);
            return clientApp;
        }

        private static void BeforeAccessNotification(TokenCacheNotificationArgs args)
        {
            lock (FileLock)
            {
                args.TokenCache.DeserializeMsalV3(File.Exists(CacheFilePath)
                    ? ProtectedData.Unprotect(File.ReadAllBytes(CacheFilePath), null, DataProtectionScope.CurrentUser)
                    : null);
            }
        }

        private static void AfterAccessNotification(TokenCacheNotificationArgs args)
        {
            if (args.HasStateChanged)
            {
                lock (FileLock)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(CacheFilePath));
                    File.WriteAllBytes(CacheFilePath, ProtectedData.Protect(args.TokenCache.SerializeMsalV3(), null, DataProtectionScope.CurrentUser));
                }
            }
        }
    }
}
