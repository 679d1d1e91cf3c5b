/// <summary>
/// Global config.
///  You can config game global parameters like game release etc.
/// </summary>

namespace StartScene
{
    public class GlobalConfig
    {
        public const bool IS_RELEASE = true; // is release state
        public const bool LEVEL_CHEAT = false;

        public static bool IS_IPHONEX = false;//check the game running in iphone x or not

        /// <summary>
        /// Static rather than const, so it can be changed at runtime; when false, dashes for
        /// ordinary levels stay hidden.
        /// </summary>
        public static bool NEED_SHOW_TUTORRIAL = false;
    }
}
