/*
 * Turns a GameObject into strings and ints and builds it back. ObjNameData keeps the name and the
 * type names of its MonoBehaviours. ColliderData keeps the BoxCollider size and trigger flag.
 * PointData adds local position, Y rotation and layer. PointData.Decode creates a fresh object and
 * applies these in turn: layer, parent, position, rotation, unit scale, collider, then name and
 * scripts.
 */
using UnityEngine;
using System;
using System.Globalization;

public class JObject {}

public class ObjNameData
{
    //对象的名称
    public string objName;

    //脚本的名称数组
    public string[] scriptName;

    /// <summary>
    /// Only the short type name is stored, without namespace, in GetComponents order; two scripts
    /// of the same type give the name twice, and Decode adds both.
    /// </summary>
    public bool Encode(GameObject obj)
    {
        this.objName = obj.name;

        //获取全部脚本
        MonoBehaviour[] mList = obj.GetComponents<MonoBehaviour>();

        int count = mList.Length;
        scriptName = new string[count];
        for (int i = 0; i < count; i++)
        {
            scriptName[i] = mList[i].GetType().Name;
        }

        return true;
    }

    public bool Decode(GameObject obj)
    {
        obj.name = this.objName;

        for (int i = 0; i < scriptName.Length; i++)
        {
            // Type.GetType with a bare name only looks in the calling assembly and mscorlib, so
            // scripts in other assemblies come from the fallback scan.
            Type type = Type.GetType(scriptName[i]);
            if (type == null)
            {
                type = FindScriptType(scriptName[i]);
            }
            obj.AddComponent(type);
        }

        return true;
    }

    /// <summary>
    /// Scans loaded assemblies in order and returns the first type whose simple Name matches and
    /// that derives from MonoBehaviour, or null if none does. When an assembly only partly loads,
    /// the exception's Types array is used, and its failed entries are null, hence the t != null
    /// test.
    /// </summary>
    private static Type FindScriptType(string name)
    {
        foreach (System.Reflection.Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
        {
            Type[] types;
            try
            {
                types = asm.GetTypes();
            }
            catch (System.Reflection.ReflectionTypeLoadException e)
            {
                types = e.Types;
            }
            foreach (Type t in types)
            {
                if (t != null && t.Name == name && typeof(MonoBehaviour).IsAssignableFrom(t))
                {
                    return t;
                }
            }
        }
        return null;
    }
}

public class ColliderData
{
    //碰撞大小
    public string sx;

    public string sy;

    public string sz;

    //是否为触发
    public bool isTrigger;

    /// <summary>
    /// Reads collider.size directly, so the object needs a BoxCollider; PointData.Encode checks for
    /// one before calling this.
    /// </summary>
    public bool Encode(GameObject obj)
    {
        BoxCollider collider = obj.GetComponent<BoxCollider>();
        Vector3 size = collider.size;
        // Two decimals in the invariant culture, e.g. 1.236 becomes "1.24"; Decode parses with the
        // invariant culture too.
        sx = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", size.x);
        sy = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", size.y);
        sz = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", size.z);

        isTrigger = collider.isTrigger;

        return true;
    }

    public bool Decode(GameObject obj)
    {
        // A new BoxCollider is always added, so an object that already has one ends up with two.
        BoxCollider collider = obj.AddComponent<BoxCollider>();

        //大小
        if (collider != null)
        {
            collider.size = new Vector3(
                (float)Convert.ToDouble(this.sx, CultureInfo.InvariantCulture),
                (float)Convert.ToDouble(this.sy, CultureInfo.InvariantCulture),
                (float)Convert.ToDouble(this.sz, CultureInfo.InvariantCulture));
        }

        //是否为触发
        collider.isTrigger = this.isTrigger;

        return true;
    }
}

/// <summary>
/// collData stays null when the encoded object had no BoxCollider, and Decode then adds none.
/// </summary>
public class PointData
{
    // 碰撞体大小
    public ColliderData collData;

    //对象数据相关
    public ObjNameData objData;

    //坐标
    public string px;

    public string py;

    public string pz;

    // 水平方向 角度
    public string ry;

    //所在层
    public int layer;

    /// <summary>
    /// Values are local to the parent and rounded to two decimals. Only the Y Euler angle is kept:
    /// a rotation of (10, 45.678, 0) stores ry "45.68", and the X tilt is lost on decode.
    /// </summary>
    public bool Encode(GameObject obj)
    {
        BoxCollider collider = obj.GetComponent<BoxCollider>();

        if (collider != null)
        {
            collData = new ColliderData();
            collData.Encode(obj);
        }

        //对象数据编码
        objData = new ObjNameData();
        objData.Encode(obj);

        //计算坐标点

        Vector3 pos = obj.transform.localPosition;

        px = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", pos.x);
        py = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", pos.y);
        pz = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", pos.z);

        ry = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", obj.transform.localEulerAngles.y);

        layer = obj.layer;

        return true;
    }

    /// <summary>
    /// objData must be set, as Encode does, or the last step throws. The parent is assigned before
    /// localPosition so that the stored local values land relative to it as they were when encoded.
    /// Scale is always reset to 1.
    /// </summary>
    public GameObject Decode(GameObject parent)
    {
        GameObject obj = new GameObject();

        //设置层次
        obj.layer = layer;

        if (parent != null)
        {
            obj.transform.parent = parent.transform;
        }

        //坐标设置
        obj.transform.localPosition = new Vector3(
            (float)Convert.ToDouble(px, CultureInfo.InvariantCulture),
            (float)Convert.ToDouble(py, CultureInfo.InvariantCulture),
            (float)Convert.ToDouble(pz, CultureInfo.InvariantCulture));

        //角度设置
        obj.transform.localRotation = Quaternion.Euler(
            0,
            (float)Convert.ToDouble(ry, CultureInfo.InvariantCulture),
            0);

        obj.transform.localScale = new Vector3(1, 1, 1);

        //碰撞数据
        if (collData != null)
        {
            collData.Decode(obj);
        }

        //对象名字 脚本的解码
        objData.Decode(obj);

        //返回当前对象
        return obj;
    }
}
