// Stand-in for DOTween's plugin option types (DG.Tweening.Plugins.Options): they only tell tweener types apart.
namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions
    {
    }

    public struct VectorOptions
    {
    }

    public struct QuaternionOptions
    {
    }

    public struct ColorOptions
    {
    }

    public struct PathOptions
    {
    }
}
