/*
 * The msctf entry point that makes a profiles object, the keyboard-category GUID and S_OK.
 */
using System;
using System.Runtime.InteropServices;

namespace TSF
{
    internal static class TSF_NativeAPI
    {
        public const int S_OK = 0;

        /// <summary>
        /// GUID_TFCAT_TIP_KEYBOARD：键盘类输入法
        /// </summary>
        public static readonly Guid GUID_TFCAT_TIP_KEYBOARD = new Guid("34745C63-B2F0-4784-8B67-5E12C8701A31");

        [DllImport("msctf.dll")]
        public static extern int TF_CreateInputProcessorProfiles(out ITfInputProcessorProfiles profiles);
    }
}
