// Stand-in for the 2D UI kit's MiniJSON encoder, in the namespace its caller imports (LegacyRALVEVAN): real JSON
// (objects, arrays, strings, numbers, booleans, null), written by the framework's serializer.
using System.Web.Script.Serialization;

namespace LegacyRALVEVAN
{
    public static class MiniJSON
    {
        public static string jsonEncode(object json)
        {
            return new JavaScriptSerializer().Serialize(json);
        }
    }
}
