/*
 * Stand-in for the Windows Script Host COM library (IWshRuntimeLibrary), which no package registry
 * serves and Mono cannot activate. WshShell.CreateShortcut gives an IWshShortcut for a .lnk path,
 * loaded from that file when it exists.
 */
namespace IWshRuntimeLibrary
{
    public class WshShell
    {
        public object CreateShortcut(string pathLink)
        {
            return new IWshShortcut(pathLink);
        }
    }
}
