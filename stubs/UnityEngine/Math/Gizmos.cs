// Stand-in for UnityEngine.Gizmos and Graphics: nothing is drawn; Gizmos keeps its colour and matrix.
namespace UnityEngine
{
    public static class Gizmos
    {
        private static Color _color = Color.white;
        private static Matrix4x4 _matrix = Matrix4x4.identity;

        public static Color color
        {
            get { return _color; }
            set { _color = value; }
        }

        public static Matrix4x4 matrix
        {
            get { return _matrix; }
            set { _matrix = value; }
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
