/*
 * Holds static settings for networking, resource servers, analytics channels and database paths.
 * HTTPServerRoot and TALKINGDATA_CHANNEL_ID choose their value at run time: they take the Android
 * entry on Android and the other entry on every other platform, including the editor. Of the HTTP
 * roots, HTTPServerRoot only ever reads the two production entries.
 */
namespace Outset
{
    public class CommonConstants
    {
        
        public static readonly string STRING_GAME_VERSION = "1.0.4";

        public static readonly float ENV_SETTING_PING_INTERVAL = 5f;
        public static readonly float ENV_SETTING_TCP_RECONNECT_INTERVAL = 5f;
        public static readonly float ENV_SETTING_HTTP_TIMEOUT = 10f;

        public static readonly int ENV_SETTING_HTTP_MAX_CONCURRENT_CONNECT = 3;
        
        public static readonly string ENV_SETTING_DEV_HTTP_SERVER_ROOT = "https://api.sniper.example";
        public static readonly string ENV_SETTING_DEV_TCP_SERVER = "tcp-dev.sniper.example";
        public static readonly int ENV_SETTONG_DEV_TCP_PORT = 8888;

        public static readonly string ENV_SETTING_QA_HTTP_SERVER_ROOT =
            "https://api.sniper.example";
        public static readonly string ENV_SETTING_QA_TCP_SERVER = "tcp-qa.sniper.example";
        public static readonly int ENV_SETTONG_QA_TCP_PORT = 8888;

        public static readonly string ENV_SETTING_PROD_HTTP_SERVER_ROOT = 
            "https://api.sniper.example";
        public static readonly string ENV_SETTING_PROD_TCP_SERVER = "tcp.sniper.example";
        public static readonly int ENV_SETTONG_PROD_TCP_PORT = 8888;

        public static readonly string ENV_SETTING_PROD_ANDRIUD_HTTP_SERVER_ROOT = 
            "https://api.sniper.example";
        public static readonly string ENV_SETTING_PROD_ANDRIUD_TCP_SERVER = "tcp-a.sniper.example";
        public static readonly int ENV_SETTONG_PROD_ANDRIUD_TCP_PORT = 8888;

        public static readonly string ENV_SETTING_INTERNAL_CRASHREPORT_SERVER =
            "http://192.168.11.75:8082/crash/report";

        public static readonly string RES_VERSION_URL = "https://version.sniper.example/main";
        public static readonly string RES_STATIC_URL = "https://static.sniper.example/";

        public static readonly string RES_URL = "http://hotdata.sniper.example/";
        /// <summary>
        /// This field and PASSWORD are static but not readonly, so other code can change them while
        /// the game runs.
        /// </summary>
        public static bool isHotUpdata = false;

        public static readonly string STRING_TALKINGDATA_APPID = "YOUR_TALKINGDATA_APP_ID";
        public static readonly string STRING_TALKINGDATA_APPID_QA = "YOUR_TALKINGDATA_APP_ID";

        public static readonly string STRING_CHANNEL_OFFICIAL_IOS = "official_app_store";
        public static readonly string STRING_CHANNEL_OFFICIAL_ANDROID = "official_google_play";

        public static readonly string STRING_CHANNEL_QA_IOS = "QA_app_store";
        public static readonly string STRING_CHANNEL_QA_ANDROID = "QA_google_play";

        /// <summary>
        /// Both data paths start with a slash, so they expect to be appended to a base directory
        /// that has no trailing separator.
        /// </summary>
        public static readonly string NET_DATA_DB = "/DB/data.db";

        public static readonly string SINGLE_DATA_DB = "/DB/data.db";
        public static readonly string SINGLE_DATA_DB_LOCK = "/DB/data_lock.db";

        /// <summary>
        /// These player database names have no leading slash, unlike the data paths, so callers
        /// have to supply the separator when they combine them with a directory.
        /// </summary>
        public static readonly string PLAYER_DB = "player.db";
        public static readonly string PLAYER_DB_LOCK = "player_lock.db";

        public static string PASSWORD = "YOUR_DB_PASSWORD";

        public static readonly string GAME_NAME = "sniper";

        /// <summary>
        /// Always returns the main id; the QA id is never chosen here.
        /// </summary>
        public static string TalkingDataID
        {
            get
            {
                return STRING_TALKINGDATA_APPID;
            }
        }
        public static string HTTPServerRoot
        {
            get
            {
                if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
                    return ENV_SETTING_PROD_ANDRIUD_HTTP_SERVER_ROOT;
                return ENV_SETTING_PROD_HTTP_SERVER_ROOT;
            }
        }

        public static readonly string STRING_ADJUST_APP_TOKEN = "YOUR_ADJUST_APP_TOKEN";

        /// <summary>
        /// Both branches return the QA channel names, one for Android and one for every other
        /// platform.
        /// </summary>
        public static string TALKINGDATA_CHANNEL_ID
        {
            get
            {
                if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
                    return STRING_CHANNEL_QA_ANDROID;
                return STRING_CHANNEL_QA_IOS;
            }
        }

        /// <summary>
        /// These paths are computed once from persistentDataPath when the class is first
        /// initialized. They end in a slash, so a file name can be appended directly.
        /// </summary>
        public static readonly string STRING_LOADINGBG_SAVEPATH = UnityEngine.Application.persistentDataPath + "/Res/LoadingPics/";
        public static readonly string STRING_ADVERTISE_PIC_SAVEPATH = UnityEngine.Application.persistentDataPath + "/Res/AdvertisePics/";
        public static readonly string STRING_PLAYERICON_SAVEPATH = UnityEngine.Application.persistentDataPath + "/Res/PlayerIcon/";
        /// <summary>
        /// Always returns false.
        /// </summary>
        public static bool AndroidOBBSupport()
        {
            return false;        
        }
    }
}
