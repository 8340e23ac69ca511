/*
 * Starts the Chic_Main form unless another instance is already running. IsInstanceRunning creates
 * a named mutex and treats the already-exists error as a sign of an earlier instance. Main then
 * finds that instance's window by its title, brings it to the front and exits. If no such window
 * is found, a new form starts anyway.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Chic_Main
{
    static class Program
    {
        /// <summary>
        /// The error CreateMutex leaves when a mutex with that name already exists; the returned
        /// handle then refers to the existing mutex.
        /// </summary>
        public const Int32 NATIVE_ERROR_ALREADY_EXISTS = 183; // winerror.h error

        [DllImport("coredll.dll", SetLastError = true)]
        static extern IntPtr FindWindow(string _ClassName, string _WindowName);

        [DllImport("coredll.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern IntPtr CreateMutex(
            IntPtr lpMutexAttributes,
            bool InitialOwner,
            string MutexName
        );

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern bool ReleaseMutex(
                IntPtr hMutex
        );

        [MTAThread]
        static void Main()
        {
            if (IsInstanceRunning())
            {
                // Looks up the window by its title alone, matching any window class.
                IntPtr hWnd = FindWindow(null, "Chic_Main");

                if (hWnd != IntPtr.Zero)
                {
                    SetForegroundWindow(hWnd);
                    return;
                }
            }

            // Runs the message loop until the main form closes.
            Application.Run(new Chic_Main());
        }


        public static bool IsInstanceRunning()
        {
            // The handle is neither stored nor closed, so the name stays taken until this process
            // ends; SetLastError on the import is what lets GetLastWin32Error read the result
            // below.
            IntPtr hMutex = CreateMutex(IntPtr.Zero, true, "Chic_Main");

            if (hMutex == IntPtr.Zero)
            {
                // The error code is shown in hexadecimal.
                throw new ApplicationException("Failure creating mutex: "
                    + Marshal.GetLastWin32Error().ToString("X"));
            }


            // This must be read right after CreateMutex, before another call with SetLastError can
            // replace the value.
            if (Marshal.GetLastWin32Error() == NATIVE_ERROR_ALREADY_EXISTS)
            {
                return true;
            }

            return false;
        }

        
    }
}
