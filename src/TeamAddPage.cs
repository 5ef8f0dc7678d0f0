using UnityEngine;


/// <summary>
/// Adds no behaviour beyond PageBase; Init passes the options through unchanged.
/// </summary>
public class TeamAddPage : PageBase
{

    #region start
    // Use this for initialization
    void Start()
    {
        
    }
    #endregion
    #region  init
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="options"></param>
    public override void Init(params object[] options)
    {
        base.Init(options);
    }
    #endregion

    #region update
    // Update is called once per frame
    void Update()
    {

    }
    #endregion

}
