/// <summary>
/// Props.type values.
/// </summary>
public enum ePropsType
{
    FRAG = 4
}
