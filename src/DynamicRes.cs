/// <summary>
/// Abstract base for a downloadable resource. Subclasses implement the freshness check, download
/// from a CDN base and extraction, while the base holds version, name, md5, size, download
/// progress, task id and a status code. From outside, only Name, Size, Downloaded and Status are
/// readable.
/// </summary>
public abstract class DynamicRes
{
    /// <summary>
    /// These are plain static fields, not constants; status starts at 0, which matches STATUS_INIT.
    /// </summary>
    public static int STATUS_INIT = 0;
    public static int STATUS_DOWNLOADED = 1;
    public static int STATUS_EXTRACTED = 2;
    public static int STATUS_DOWN_FAILED = 10;

    protected string ver;
    protected string name;
    protected string md5;
    protected double size;
    protected double downloaded;
    protected int downTaskId;

    protected int status;

    public abstract bool IsNew();
    public abstract void Download(string cdnBase);
    public abstract void Extract();

    public DynamicRes(string ver, string name, string md5, double size)
    {
        this.ver = ver;
        this.name = name;
        this.md5 = md5;
        this.size = size;
    }

    // property
    public string Name
    {
        get { return name; }
    }

    public double Size
    {
        get { return size; }
    }

    public double Downloaded
    {
        get { return downloaded; }
    }

    public int Status
    {
        get { return status; }
    }
}
