// Stand-in for DOTween's enums (DG.Tweening): Ease, LoopType, PathType, PathMode, RotateMode.
namespace DG.Tweening
{
    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InBack,
        OutBack,
        InOutBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum PathType
    {
        Linear
    }

    public enum PathMode
    {
        Ignore,
        Full3D,
        TopDown2D,
        Sidescroller2D
    }

    public enum RotateMode
    {
        // shortest way to the end angles (never beyond 360°)
        Fast,
        // straight from the start angles to the end angles, so 0 to 360 turns a full circle
        FastBeyond360
    }
}
