/*
 * Declares the COM types needed to list Text Services Framework language profiles. An enumerator
 * fills a caller-supplied array of profile records, and the struct mirrors the native record
 * layout.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using TSF;

namespace TSF
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("3d61bf11-ac5f-42c8-a4cb-931bcc28c744")]
    internal interface IEnumTfLanguageProfiles
    {
        void Clone(out IEnumTfLanguageProfiles enumIPP);

        /// <summary>
        /// With PreserveSig, the HRESULT comes back as the int result instead of as a thrown
        /// exception, so callers must check it. fetched says how many array slots were filled.
        /// </summary>
        [PreserveSig]

        int Next(int count, [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] TF_LANGUAGEPROFILE[] profiles, out int fetched);

        void Reset();

        void Skip(int count);
    }

    internal struct TF_LANGUAGEPROFILE
    {
        internal Guid clsid;
        internal short langid;
        internal Guid catid;
        [MarshalAs(UnmanagedType.Bool)]
        internal bool fActive;
        internal Guid guidProfile;
    }

}
