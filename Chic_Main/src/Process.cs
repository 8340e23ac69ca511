/*
 * Lists the processes running on the device through the Toolhelp snapshot functions, and can end
 * one of them. GetProcesses and FindProcess each take a process snapshot and pass one reusable
 * byte buffer to Process32First and then to Process32Next. Each filled buffer is decoded into the
 * nested PROCESSENTRY32 class. GetProcesses copies the ID, name, thread count and memory base of
 * each entry into a Process, while FindProcess stops at the first entry whose name matches. Kill
 * opens the stored ID with terminate rights and ends that process.
 */
using System;
using System.Text;
using System.Collections;
using System.Runtime.InteropServices;

namespace Chic_Main
{
    public class Process
    {
        /// <summary>
        /// Mirrors the native process entry as a flat byte layout: the constants give each field's
        /// byte offset, and the byte-array constructor reads the fields back out of a buffer that
        /// the snapshot functions filled.
        /// </summary>
        private class PROCESSENTRY32
        {
            private const int SizeOffset = 0;
            private const int UsageOffset = 4;
            private const int ProcessIDOffset = 8;
            private const int DefaultHeapIDOffset = 12;
            private const int ModuleIDOffset = 16;
            private const int ThreadsOffset = 20;
            private const int ParentProcessIDOffset = 24;
            private const int PriClassBaseOffset = 28;
            private const int dwFlagsOffset = 32;
            /// <summary>
            /// Each field before the name takes four bytes, so the name starts at 36; the 520 bytes
            /// up to 556 hold MAX_PATH two-byte characters, and the two trailing four-byte fields
            /// end at 564, the size of the whole entry.
            /// </summary>
            private const int ExeFileOffset = 36;
            private const int MemoryBaseOffset = 556;
            private const int AccessKeyOffset = 560;
            private const int Size = 564;
            private const int MAX_PATH = 260;
            public uint dwSize;
            public uint cntUsage;
            public uint th32ProcessID;
            public uint th32DefaultHeapID;
            public uint th32ModuleID;
            public uint cntThreads;
            public uint th32ParentProcessID;
            public long pcPriClassBase;
            public uint dwFlags;
            // TCHAR * - string
            public string szExeFile;
            // Win32CE
            public uint th32MemoryBase;
            public uint th32AccessKey;

            public PROCESSENTRY32()
            {
            }

            /// <summary>
            /// Copies every field out of the buffer at its offset, so the entry keeps its values
            /// after the next snapshot call overwrites the same buffer. The buffer must be at least
            /// 564 bytes long, or BitConverter throws on the last read.
            /// </summary>
            public PROCESSENTRY32(byte[] aData)
            {
                dwSize = GetUInt(aData, SizeOffset);
                cntUsage = GetUInt(aData, UsageOffset);
                th32ProcessID = GetUInt(aData, ProcessIDOffset);
                th32DefaultHeapID = GetUInt(aData, DefaultHeapIDOffset);
                th32ModuleID = GetUInt(aData, ModuleIDOffset);
                cntThreads = GetUInt(aData, ThreadsOffset);
                th32ParentProcessID = GetUInt(aData, ParentProcessIDOffset);
                pcPriClassBase = GetUInt(aData, PriClassBaseOffset);
                dwFlags = GetUInt(aData, dwFlagsOffset);
                szExeFile = GetString(aData, ExeFileOffset, MAX_PATH);
                th32MemoryBase = GetUInt(aData, MemoryBaseOffset);
                th32AccessKey = GetUInt(aData, AccessKeyOffset);
            }

            /// <summary>
            /// Reads the four bytes starting at Offset as an unsigned integer in the machine's byte
            /// order.
            /// </summary>
            static private UInt32 GetUInt(byte[] aData, int Offset)
            {
                return BitConverter.ToUInt32(aData, Offset);
            }

            /// <summary>
            /// Writes Value as four bytes at Offset, in the same byte order that GetUInt reads.
            /// </summary>
            static private void SetUInt(byte[] aData, int Offset, int Value)
            {
                byte[] b = BitConverter.GetBytes(Value);
                Buffer.BlockCopy(b, 0, aData, Offset, b.Length);
            }

            static private UInt16 GetUShort(byte[] aData, int Offset)
            {
                return BitConverter.ToUInt16(aData, Offset);
            }

            /// <summary>
            /// Truncates Value to 16 bits and writes those two bytes at Offset.
            /// </summary>
            static private void SetUShort(byte[] aData, int Offset, int Value)
            {
                byte[] b = BitConverter.GetBytes((Int16)Value);
                Buffer.BlockCopy(b, 0, aData, Offset, b.Length);
            }

            /// <summary>
            /// Decodes Length bytes as UTF-16, two bytes per character, so the text can still carry
            /// the terminating '\0' and whatever follows it.
            /// </summary>
            static private string GetString(byte[] aData, int Offset, int Length)
            {
                return Encoding.Unicode.GetString(aData, Offset, Length);
            }

            /// <summary>
            /// Writes one byte per character with no terminator, so a shorter value leaves the rest
            /// of the field unchanged.
            /// </summary>
            static private void SetString(byte[] aData, int Offset, string Value)
            {
                byte[] b = Encoding.ASCII.GetBytes(Value);
                Buffer.BlockCopy(b, 0, aData, Offset, b.Length);
            }

            /// <summary>
            /// Builds an empty 564-byte entry with only its size field set, because the snapshot
            /// functions expect that field to be filled in before Process32First; every other byte
            /// stays zero.
            /// </summary>
            public byte[] ToByteArray()
            {
                byte[] b = new byte[Size];

                SetUInt(b, SizeOffset, Size);

                return b;
            }

            public string Name
            {
                // Cuts the decoded name at its first '\0'; if there is none, IndexOf returns -1
                // and Substring throws.
                get { return szExeFile.Substring(0, szExeFile.IndexOf('\0')); }
            }

            public UInt64 PID
            {
                get { return th32ProcessID; }
            }

            public UInt64 BaseAddress
            {
                get { return th32MemoryBase; }
            }

            public UInt64 ThreadCount
            {
                get { return cntThreads; }
            }
        }

        /// <summary>
        /// TH32CS_SNAPPROCESS limits the snapshot to processes, and PROCESS_TERMINATE is the access
        /// right that Kill requests.
        /// </summary>
        private const int TH32CS_SNAPPROCESS = 0x00000002;
        private const int PROCESS_TERMINATE = 0x0001;
        private const int INVALID_HANDLE_VALUE = -1;

        private string processName;
        private IntPtr processId;
        private int threadCount;
        private int baseAddress;

        [DllImport("toolhelp.dll")]
        public static extern IntPtr CreateToolhelp32Snapshot(uint flags, uint processid);

        [DllImport("toolhelp.dll")]
        public static extern int CloseToolhelp32Snapshot(IntPtr handle);

        [DllImport("toolhelp.dll")]
        public static extern int Process32First(IntPtr handle, byte[] pe);

        [DllImport("toolhelp.dll")]
        public static extern int Process32Next(IntPtr handle, byte[] pe);

        [DllImport("coredll.dll")]
        static extern IntPtr OpenProcess(Int32 flags, bool fInherit, Int32 PID);

        [DllImport("coredll.dll")]
        static extern bool TerminateProcess(IntPtr hProcess, uint ExitCode);

        [DllImport("coredll.dll")]
        static extern bool CloseHandle(IntPtr handle);


        public Process()
        {
        }

        /// <summary>
        /// Used by GetProcesses to wrap one snapshot entry; the public constructor instead leaves
        /// the name null and the ID zero.
        /// </summary>
        private Process(IntPtr processId, string processName, int threadCount, int baseAddress)
        {
            this.processId = processId;
            this.processName = processName;
            this.threadCount = threadCount;
            this.baseAddress = baseAddress;               
        }

        public override string ToString()
        {
            return processName;
        }

        public int BaseAddress
        {
            get { return baseAddress; }
        }

        public int ThreadCount
        {
            get { return threadCount; }
        }

        public IntPtr ProcessId
        {
            get { return processId; }
        }

        public string ProcessName
        {
            get { return processName; }
        }

        /// <summary>
        /// Ends the process with exit code 0 and then closes the handle; if the process cannot be
        /// opened, nothing happens and no error is reported.
        /// </summary>
        public void Kill()
        {
            IntPtr hProcess = Process.OpenProcess(PROCESS_TERMINATE, false, (int)processId);

            // OpenProcess reports a failure with a null handle.
            if (hProcess != IntPtr.Zero)
            {
                TerminateProcess(hProcess, 0);
                CloseHandle(hProcess);
            }
        }

        /// <summary>
        /// Returns one Process per snapshot entry, in the order the snapshot yields them, and
        /// throws if the snapshot cannot be taken.
        /// </summary>
        public static Process[] GetProcesses()
        {

            ArrayList al = new ArrayList();
            IntPtr hSnapshot = CreateToolhelp32Snapshot(TH32CS_SNAPPROCESS, 0);

            // This cast check treats both a null handle and INVALID_HANDLE_VALUE (-1) as failure.
            if ((int)hSnapshot > 0)
            {

                try
                {
                    PROCESSENTRY32 Pe;
                    PROCESSENTRY32 Pe2 = new PROCESSENTRY32();

                    // The same buffer goes to every call, and each call overwrites it with the
                    // next entry.
                    byte[] buffer = Pe2.ToByteArray();

                    int I = Process32First(hSnapshot, buffer);

                    // The loop continues only while the call returns 1, meaning it filled an
                    // entry; 0 means no entries remain.
                    while (I == 1)
                    {
                        // The entry must be decoded here, before the next call overwrites the
                        // buffer.
                        Pe = new PROCESSENTRY32(buffer);

                        // The unsigned values are narrowed to int to fit the Process fields.
                        Process P = new Process(new IntPtr((int)Pe.PID), Pe.Name, (int)Pe.ThreadCount, (int)Pe.BaseAddress);
                        al.Add(P);

                        I = Process32Next(hSnapshot, buffer);
                    }

                }
                catch (Exception e)
                {
                    // Any failure inside the loop is rethrown as a plain Exception that carries
                    // only the original message.
                    throw new System.Exception("Exception: " + e.Message);
                }

                CloseToolhelp32Snapshot(hSnapshot);

                return (Process[])al.ToArray(typeof(Process));
            }

            throw new System.Exception("Unable to get processes!");
        }

        /// <summary>
        /// Reports whether any running process has exactly the name pName; the comparison is
        /// ordinal and case-sensitive, and the scan stops at the first match.
        /// </summary>
        public static bool FindProcess(string pName)
        {
            bool blResult = false;

            IntPtr hSnapshot = CreateToolhelp32Snapshot(TH32CS_SNAPPROCESS, 0);

            if ((int)hSnapshot > 0)
            {

                try
                {
                    PROCESSENTRY32 Pe;
                    PROCESSENTRY32 Pe2 = new PROCESSENTRY32();

                    byte[] buffer = Pe2.ToByteArray();

                    int I = Process32First(hSnapshot, buffer);

                    while (I == 1)
                    {
                        Pe = new PROCESSENTRY32(buffer);

                        if (Pe.Name == pName)
                        {
                            blResult = true;
                            break;
                        }


                        I = Process32Next(hSnapshot, buffer);
                    }

                }
                catch (Exception e)
                {
                    throw new System.Exception("Exception: " + e.Message);
                }

                // Reached both when a match breaks the loop and when the snapshot runs out of
                // entries.
                CloseToolhelp32Snapshot(hSnapshot);
            }
            else
            {
                throw new System.Exception("Unable to get processes!");
            }

            return blResult;
        }

    }
}
