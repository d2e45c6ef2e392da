/*
 * Reads the installed languages, the keyboard input methods of a language and the current language
 * through a TSF profiles object made and released on each call. A failed step gives an empty
 * result.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace TSF
{
    internal static class TSFWapper
    {
        /// <summary>
        /// 系统中的语言
        /// </summary>
        public static short[] GetLangIDs()
        {
            var langIDs = new List<short>();
            ITfInputProcessorProfiles profiles;
            // Each method creates its own profiles object and releases it in finally, so nothing
            // is kept between calls, and the object is released even when a step in between
            // throws.
            if (TSF_NativeAPI.TF_CreateInputProcessorProfiles(out profiles) == TSF_NativeAPI.S_OK)
            {
                try
                {
                    IntPtr langPtrs;
                    uint count;
                    if (profiles.GetLanguageList(out langPtrs, out count) == TSF_NativeAPI.S_OK)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            // Element i sits at byte offset 2*i; for a count of 3, the reads are
                            // at offsets 0, 2 and 4.
                            langIDs.Add(Marshal.ReadInt16(langPtrs, sizeof(short) * i));
                        }
                        // The language buffer is released with the COM task allocator once all ids
                        // are copied.
                        Marshal.FreeCoTaskMem(langPtrs);
                    }
                }
                finally
                {
                    Marshal.ReleaseComObject(profiles);
                }
            }
            return langIDs.ToArray();
        }

        /// <summary>
        /// 该语言下启用的键盘输入法名称
        /// </summary>
        public static string[] GetInputMethodList(short langID)
        {
            var list = new List<string>();
            ITfInputProcessorProfiles profiles;
            if (TSF_NativeAPI.TF_CreateInputProcessorProfiles(out profiles) == TSF_NativeAPI.S_OK)
            {
                try
                {
                    IEnumTfLanguageProfiles ppEnum;
                    if (profiles.EnumLanguageProfiles(langID, out ppEnum) == TSF_NativeAPI.S_OK && ppEnum != null)
                    {
                        // A one-element array is reused for every Next call, which fills slot 0.
                        // The loop ends on any HRESULT other than S_OK, or when fetch is not 1.
                        var pProfile = new[] { new TF_LANGUAGEPROFILE() };
                        int fetch;
                        while (ppEnum.Next(1, pProfile, out fetch) == TSF_NativeAPI.S_OK && fetch == 1)
                        {
                            // Only keyboard-category profiles pass; profiles of any other category
                            // are skipped.
                            if (pProfile[0].catid != TSF_NativeAPI.GUID_TFCAT_TIP_KEYBOARD)
                                continue;
                            bool isEnable;
                            // A profile is skipped both when the enabled check itself fails and
                            // when it reports the profile as disabled.
                            if (profiles.IsEnabledLanguageProfile(ref pProfile[0].clsid, pProfile[0].langid, ref pProfile[0].guidProfile, out isEnable) != TSF_NativeAPI.S_OK || !isEnable)
                                continue;
                            IntPtr desc;
                            if (profiles.GetLanguageProfileDescription(ref pProfile[0].clsid, pProfile[0].langid, ref pProfile[0].guidProfile, out desc) == TSF_NativeAPI.S_OK)
                            {
                                // The BSTR is copied into a managed string and then freed. A
                                // profile whose description call fails is left out of the list.
                                list.Add(Marshal.PtrToStringBSTR(desc));
                                Marshal.FreeBSTR(desc);
                            }
                        }
                        Marshal.ReleaseComObject(ppEnum);
                    }
                }
                finally
                {
                    Marshal.ReleaseComObject(profiles);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// 当前语言
        /// </summary>
        public static bool GetCurrentLang(out short langID)
        {
            // langID is preset to 0 so that it has a value when the profiles object cannot be
            // created.
            langID = 0;
            ITfInputProcessorProfiles profiles;
            if (TSF_NativeAPI.TF_CreateInputProcessorProfiles(out profiles) == TSF_NativeAPI.S_OK)
            {
                try
                {
                    return profiles.GetCurrentLanguage(out langID) == TSF_NativeAPI.S_OK;
                }
                finally
                {
                    Marshal.ReleaseComObject(profiles);
                }
            }
            return false;
        }
    }
}
