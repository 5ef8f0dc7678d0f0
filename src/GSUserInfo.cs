/*
 * An empty class that holds no data and has only a parameterless constructor.
 */
using UnityEngine;

public class GSUserInfo
{
    public GSUserInfo()
    {
    }
}
