using System;

using OgwwWrapper;


namespace TalriVik
{
    public class IconEditApplication : OgwwWrapper.WinApp
    {
        private static IconEditApplication _oSingleton = null;
        IconEditMainFrame _mainFrame = null;   // Updated inside run()

        public IconEditApplication(IntPtr hInstanceHandle) :
            base(hInstanceHandle)
        {
            
        }


        // Returns the one and only singleton instance.
        public static IconEditApplication GetSingleton()
        {
            return _oSingleton;
        }


        public static void Main(string[] args)
        {
            // Obtain the current process hInstance.
            System.IntPtr hInstance = Win32.GetModuleHandle(null);

            // The singleton is set before Run so GetSingleton works during the message loop, and
            // disposed after Run returns.
            using (_oSingleton = new IconEditApplication(hInstance))
            {
                _oSingleton.Run();
            }

            // Cleared after disposal so GetSingleton never hands out a disposed instance.
            _oSingleton = null;
        }


        // Returns the current instance of this application.
        public new System.IntPtr GetHInstance()
        {
            if (_oSingleton != null)
            {
                // The cast reaches the base member, which asks the singleton's native object.
                return ((WinApp)_oSingleton).GetHInstance();
            }
            return System.IntPtr.Zero;
        }


        // Returns the existing main frame window of this instance.
        public IconEditMainFrame GetMainFrame()
        {
            return _mainFrame;
        }


        public void Run()
        {
            // Field and local refer to the same frame; the using disposes it when the frame's loop
            // ends, then the field is cleared.
            using (IconEditMainFrame mainFrame = _mainFrame = new IconEditMainFrame(IconEditMainFrame.COLOR_WINDOW_BG))
            {
                _mainFrame.Run((int)ShowWindowFlags.SW_SHOW);
            }
            _mainFrame = null;
        }
    }
}
