// Stand-in for UnityEngine.Gizmos and Graphics: nothing is drawn; Gizmos keeps its colour.
namespace UnityEngine
{
    public static class Gizmos
    {
        private static Color _color = Color.white;

        public static Color color
        {
            get { return _color; }
            set { _color = value; }
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }

    public static class Graphics
    {
        // No drawing: the destination keeps what it had.
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
        }
    }
}
