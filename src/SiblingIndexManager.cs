/*
 * Keeps a static dictionary from path to index, shared by every caller. Reg finds the scene object
 * by path and returns early if that path is already a key.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 一个静态的list来管理弹出的ui层级，SettingPage2
/// </summary>
public class SiblingIndexManager : MonoBehaviour
{
    private static Dictionary<string, int> _idxDic = new Dictionary<string, int>();

    public static void Reg(string path,int index)
    {
        var top = GameObject.Find(path);
        if (top!=null)
        {
            if (_idxDic.ContainsKey(path))
            {
                return;
            }
            
        }
    }
}
