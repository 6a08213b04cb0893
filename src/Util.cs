/*
 * Helpers for Graph requests: turn a raw reply into a dictionary and build a picture path.
 */
using System.Collections.Generic;
using Facebook.MiniJSON;

namespace FBIntegration
{
    public static class Util
    {
        public static Dictionary<string, object> DeserializeJSONRequest(string raw)
        {
            return (Dictionary<string, object>)Json.Deserialize(raw);
        }

        public static string GetPictureURL(string id, int width, int height)
        {
            // For id 42 at 50 by 50 this gives /42/picture?width=50&height=50.
            return "/" + id + "/picture?width=" + width + "&height=" + height;
        }
    }
}
