/*
 * Default share hook that does nothing unless a subclass overrides it.
 */
namespace SDK
{
    public class FaceBookSDK
    {
        public virtual void Share(string url) { }
    }
}
