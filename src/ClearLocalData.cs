/*
 * Resets local player state. It deletes every PlayerPrefs key and, on Android and iOS, overwrites
 * the persistent copy of DB/player.db with the one packaged in StreamingAssets.
 */
using UnityEngine;
using Outset;
public class ClearLocalData : MonoBehaviour
{


    public void ClearLocal()
    {
        PlayerPrefs.DeleteAll();//清空玩家设置
        ClearPlayerData();


    }

    /// <summary>
    /// 清空玩家的页面信息
    /// </summary>
    public void ClearPlayerData()
    {

        // On any other platform no file is copied, so only PlayerPrefs are cleared.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)//需要在移动平台复制数据到沙盒目录

        {

            //从StreamingAssets目录把player.db数据文件复制到沙盒目录

            CopyFileFromStreamingAssetsToPersistentDataPath("/DB/player.db");

        }
    }
    /// <summary>
    /// 从StreamingAssets目录复制数据文件到沙盒目录（Application.persistentDataPath）

    /// </summary>

    private void CopyFileFromStreamingAssetsToPersistentDataPath(string relativePath)
    {
        string srcFilePath = Application.streamingAssetsPath + relativePath;//原始数据文件路径

        // The same relative path is used on both sides, so the copy lands in the matching spot
        // under persistentDataPath.
        string dstFilePath = Application.persistentDataPath + relativePath;//沙盒目录数据文件路径
        if (Application.platform == RuntimePlatform.Android)//Android平台

        {

            WWW www = new WWW(srcFilePath);//www类不需要担心Android平台下使用jar包的复杂性，在Unity内部实现了

            // The loop spins on the calling thread until loading finishes, so ClearLocal returns
            // only after the file is written.
            while (!www.isDone) { }//等待www类加载文件完毕

            FileUtil.WriteFile(dstFilePath, www.bytes);//把数据写入沙盒目录

        }

        else

        {

            // This branch runs on iOS, where StreamingAssets is an ordinary folder that can be
            // read directly.
            byte[] bytes = FileUtil.ReadFile(srcFilePath);//采用File类读取文件

            FileUtil.WriteFile(dstFilePath, bytes);

        }
    }
}
