#if !UNITY_WEBPLAYER && !UNITY_WP8 && !UNITY_WP_8_1
#endif
namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }
}
