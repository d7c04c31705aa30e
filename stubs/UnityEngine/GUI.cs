// Stand-in for UnityEngine's immediate-mode GUI, Gizmos, Matrix4x4 and TextAnchor (the engine is not here):
// nothing is drawn and no button is ever clicked.
namespace UnityEngine
{
    /// Only GUI.matrix uses it; as nothing is drawn it holds nothing.
    public struct Matrix4x4
    {
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => new Matrix4x4();
    }

    public static class GUI
    {
        public static Matrix4x4 matrix { get; set; }
    }

    public sealed class GUIStyle { }

    public sealed class GUILayoutOption { }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) => false;
        public static void Box(string text, params GUILayoutOption[] options) { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void Space(float pixels) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public enum TextAnchor
    {
        UpperCenter
    }
}
