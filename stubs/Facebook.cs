// Stand-in for the Facebook SDK (Facebook.Unity.FB): no service is reached; each call prints what it
// would send.
using System;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static void Init(string appId) => Debug.Log("facebook: init " + appId);

        public static void ShareLink(Uri contentURL, string contentTitle = "", string contentDescription = "") =>
            Debug.Log("facebook: share " + contentURL + " \"" + contentTitle + "\"");
    }
}
