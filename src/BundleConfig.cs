/*
 * Describes one asset bundle: its name, md5, size, the asset and scene paths it holds, and its
 * dependency lists. isValid checks the required fields through Assert.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using UnityEngine;

public class BundleConfig
{
    public string name;
    public string md5;
    public int size;
    public List<string> paths; // 资源路径列表
    public List<string> scenePaths; // 场景列表
    public string[] allDeps;    //所依赖的文件列表
    public string[] directDeps;
    /// <summary>
    /// Both path lists start empty so AddPath and AddScenePath work at once; the dependency arrays
    /// stay null until assigned.
    /// </summary>
    public BundleConfig()
    {
        paths = new List<string>();
        scenePaths = new List<string>();
    }

    public void AddPath(string name)
    {
        paths.Add(name);
    }

    public void AddScenePath(string name)
    {
        scenePaths.Add(name);
    }

    public bool isValid()
    {
        // Each Assert.Be throws on failure, and the catch turns the first failure into false. An
        // empty or null name or md5, or a size of 0 or less, gives false without saying which.
        try {
            Assert.Be(name != null && !name.Equals(string.Empty), "name can't be empty");
            Assert.Be(md5 != null && !md5.Equals(string.Empty), "md5 can't be empty");
            Assert.Be(size > 0, "size can't be zero");
        } catch (Exception) {
            return false;
        }
        return true;
    }
}
