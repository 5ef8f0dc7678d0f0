using UnityEngine;
using FrameWork;
using Outset;

/// <summary>
/// 服务器信息
/// </summary>
public class ServerInfo
{
    public int serverId;
    public int regionId;
    public string serverName;
    public int serverState;
    public int userCount;
}

/// <summary>
/// 角色信息
/// </summary>
public class PlayerInfo
{
    public int id;
    public int lv;
    public string name;
    public int atServerId;
}
/// <summary>
/// 账户信息
/// </summary>
public class AccountInfo
{
    public AccountType type;
    public string token;
}

/// <summary>
/// 登录管理器
/// </summary>
public class LoginManager : Singleton<LoginManager>
{
    public bool Init()
    {
        CheckSign();
        return true;
    }

    /// <summary>
    /// 校验客户端签名
    /// </summary>
    public void CheckSign()
    {
    }

    public static bool GetSignatureMD5Hash() { 
        #if UNITY_ANDROID
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivityObject = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaClass packageManagerClass = new AndroidJavaClass("android.content.pm.PackageManager");
        string packageName = currentActivityObject.Call<string>("getPackageName");
        int GET_SIGNATURES = packageManagerClass.GetStatic<int>("GET_SIGNATURES");

        AndroidJavaObject packageManagerObject = currentActivityObject.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject packageInfo = packageManagerObject.Call<AndroidJavaObject>("getPackageInfo", packageName, GET_SIGNATURES);

        AndroidJavaObject[] signatures = packageInfo.Get<AndroidJavaObject[]>("signatures");


        if (signatures != null && signatures.Length > 0) {
            int hashCode = signatures[0].Call<int>("hashCode");
            return hashCode == -1385008490;
        }
        return false;
        #endif
        return true;

    }

}
