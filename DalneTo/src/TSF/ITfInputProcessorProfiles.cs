/*
 * The Text Services Framework profiles interface (msctf), in its native method order. Every method
 * keeps its HRESULT as the int result.
 */
using System;
using System.Runtime.InteropServices;

namespace TSF
{
    /// <summary>
    /// With an IUnknown-only COM interface, the runtime calls these members through the vtable by
    /// their declared position. Adding, removing or reordering a method makes every later call land
    /// on the wrong native method.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("1F02B6C5-7842-4EE6-8A0B-9A24183A95CA")]
    internal interface ITfInputProcessorProfiles
    {
        [PreserveSig]
        int Register(ref Guid rclsid);

        [PreserveSig]
        int Unregister(ref Guid rclsid);

        [PreserveSig]
        int AddLanguageProfile(ref Guid rclsid, short langid, ref Guid guidProfile,
                               [MarshalAs(UnmanagedType.LPWStr)] string pchDesc, uint cchDesc,
                               [MarshalAs(UnmanagedType.LPWStr)] string pchIconFile, uint cchFile, uint uIconIndex);

        [PreserveSig]
        int RemoveLanguageProfile(ref Guid rclsid, short langid, ref Guid guidProfile);

        [PreserveSig]
        int EnumInputProcessorInfo(out IntPtr ppEnum);

        [PreserveSig]
        int GetDefaultLanguageProfile(short langid, ref Guid catid, out Guid pclsid, out Guid pguidProfile);

        [PreserveSig]
        int SetDefaultLanguageProfile(short langid, ref Guid rclsid, ref Guid guidProfiles);

        [PreserveSig]
        int ActivateLanguageProfile(ref Guid rclsid, short langid, ref Guid guidProfiles);

        [PreserveSig]
        int GetActiveLanguageProfile(ref Guid rclsid, out short plangid, out Guid pguidProfile);

        /// <summary>
        /// The description comes back as a BSTR in an IntPtr, so the caller must convert it and
        /// then free it with FreeBSTR, as GetInputMethodList does.
        /// </summary>
        [PreserveSig]
        int GetLanguageProfileDescription(ref Guid rclsid, short langid, ref Guid guidProfile, out IntPtr pbstrProfile);

        [PreserveSig]
        int GetCurrentLanguage(out short plangid);

        [PreserveSig]
        int ChangeCurrentLanguage(short langid);

        /// <summary>
        /// ppLangId receives a COM-allocated array of pulCount 16-bit language ids. The caller
        /// reads it and frees it with FreeCoTaskMem, as GetLangIDs does.
        /// </summary>
        [PreserveSig]
        int GetLanguageList(out IntPtr ppLangId, out uint pulCount);

        [PreserveSig]
        int EnumLanguageProfiles(short langid, out IEnumTfLanguageProfiles ppEnum);

        [PreserveSig]
        int EnableLanguageProfile(ref Guid rclsid, short langid, ref Guid guidProfile,
                                  [MarshalAs(UnmanagedType.Bool)] bool fEnable);

        /// <summary>
        /// MarshalAs Bool maps the native 4-byte BOOL, not a 1-byte bool.
        /// </summary>
        [PreserveSig]
        int IsEnabledLanguageProfile(ref Guid rclsid, short langid, ref Guid guidProfile,
                                     [MarshalAs(UnmanagedType.Bool)] out bool pfEnable);
    }
}
