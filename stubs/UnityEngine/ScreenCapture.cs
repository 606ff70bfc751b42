// Stand-in for UnityEngine.ScreenCapture: src only names the type (a field of ApplicationManager).
namespace UnityEngine
{
    public class ScreenCapture { }
}
