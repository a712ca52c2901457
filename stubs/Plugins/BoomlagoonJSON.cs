// Stand-in for the Boomlagoon JSON library: the scripts only import its namespace (TouchButton.cs), so it holds no code.
namespace Boomlagoon.JSON
{
    class JSONObject { }
}
