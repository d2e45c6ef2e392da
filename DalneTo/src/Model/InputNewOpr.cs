/*
 * Switches and reads the active input method through the Text Services Framework, matching methods
 * by their description text. SetInput walks every language ID the TSF wrapper reports and every
 * method listed for it, activates the first match through ActiveInputMethodWithDesc and records
 * the matched name in CurrentLang. GetInputLang asks the wrapper for the current language ID and
 * turns it into a description with GetCurrentInputMethodDesc. Each native helper creates its own
 * profiles object and releases it in a finally block, so no COM object is held between calls.
 */
using System;
using System.Runtime.InteropServices;
using TSF;

namespace DalneTo.Model
{
    public class InputNewOpr:IInputOpr
    {
        #region Implementation of IInputOpr

        public void SetInput(string name)
        {
            // Blank input falls back to 五笔, the same as the Windows Forms switcher.
            if (name.Trim().Length==0)
            {
                name = "五笔";
            }
            var supportedLangIDs = TSFWapper.GetLangIDs();
            if (supportedLangIDs.Length>0)
            {
                var switchLang = false;
                foreach (var langID in supportedLangIDs)
                {
                    foreach (var item in TSFWapper.GetInputMethodList(langID))
                    {
                        // An exact match and a containing match lead to the same action, so the
                        // first item that meets either one wins. For example, with 五笔 and a list
                        // of 微软五笔 then 五笔, the first item 微软五笔 is chosen.
                        if (item == name)
                        {
                            ActiveInputMethodWithDesc(langID, item);
                            // CurrentLang takes the matched name whatever
                            // ActiveInputMethodWithDesc returns.
                            CurrentLang = item;
                            switchLang = true;
                            break;
                        }
                        if (item.Contains(name))
                        {
                            ActiveInputMethodWithDesc(langID, item);
                            CurrentLang = item;
                            switchLang = true;
                            break;
                        }
                    }
                    // Leaves the outer loop as well once a method has been matched, so later
                    // language IDs are not searched.
                    if (switchLang)
                        break;
                }
            }
        }

        /// <summary>
        /// Set by SetInput to the method name it matched.
        /// </summary>
        public string CurrentLang { get; set; }

        public string GetInputLang()
        {
            short currentlangID;
            TSFWapper.GetCurrentLang(out currentlangID);
            return GetCurrentInputMethodDesc(currentlangID);
        }

        /// <summary>
        /// Finds the description of the active keyboard profile in three steps. The default
        /// keyboard profile for langID supplies a CLSID. The active profile for that CLSID supplies
        /// its language and profile GUID. Those three values give the description. Any failed step
        /// ends with an empty string.
        /// </summary>
        public static string GetCurrentInputMethodDesc(short langID)
        {
            ITfInputProcessorProfiles profiles;
            if (TSF_NativeAPI.TF_CreateInputProcessorProfiles(out profiles) == TSF_NativeAPI.S_OK)
            {
                try
                {
                    Guid clsid;
                    Guid guidProfile;
                    // Copies the keyboard-category GUID into a local because
                    // GetDefaultLanguageProfile takes it by ref.
                    var guidCatTIPKeyboard = new Guid(TSF_NativeAPI.GUID_TFCAT_TIP_KEYBOARD.ToByteArray());
                    if (profiles.GetDefaultLanguageProfile(
                        langID,
                        ref guidCatTIPKeyboard,
                        out clsid,
                        out guidProfile) == TSF_NativeAPI.S_OK)
                    {
                        // This call overwrites langID and guidProfile with the active profile's
                        // values, and the description lookup below uses those values.
                        if (profiles.GetActiveLanguageProfile(ref clsid, out langID, out guidProfile) == TSF_NativeAPI.S_OK)
                        {
                            try
                            {
                                IntPtr desc;
                                if (profiles.GetLanguageProfileDescription(ref clsid, langID, ref guidProfile, out desc) == TSF_NativeAPI.S_OK)
                                {
                                    // The caller owns the BSTR that TSF returns, so it is copied
                                    // into a managed string and then freed.
                                    var text = Marshal.PtrToStringBSTR(desc);
                                    Marshal.FreeBSTR(desc);
                                    return text;
                                }
                            }
                            catch(Exception)
                            {
                            }
                        }
                    }
                }
                finally
                {
                    Marshal.ReleaseComObject(profiles);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Enumerates the profiles of langID one at a time and activates the first enabled one
        /// whose description equals desc exactly. It returns true only when that activation reports
        /// S_OK, and false when nothing matches.
        /// </summary>
        private bool ActiveInputMethodWithDesc(short langID, string desc)
        {
            ITfInputProcessorProfiles profiles;
            if (TSF_NativeAPI.TF_CreateInputProcessorProfiles(out profiles) == TSF_NativeAPI.S_OK)
            {
                try
                {
                    IEnumTfLanguageProfiles ppEnum = null;
                    if (profiles.EnumLanguageProfiles(langID, out ppEnum) == TSF_NativeAPI.S_OK && ppEnum != null)
                    {
                        // A one-element buffer receives each profile. Next keeps returning S_OK
                        // while profiles remain.
                        var pProfile = new[] { new TF_LANGUAGEPROFILE() };
                        var fetch = 0;
                        while (ppEnum.Next(1, pProfile, out fetch) == TSF_NativeAPI.S_OK)
                        {
                            IntPtr descPtr;
                            if (profiles.GetLanguageProfileDescription(ref pProfile[0].clsid, pProfile[0].langid, ref pProfile[0].guidProfile, out descPtr) == TSF_NativeAPI.S_OK)
                            {
                                bool isEnable;
                                if (profiles.IsEnabledLanguageProfile(ref pProfile[0].clsid, pProfile[0].langid, ref pProfile[0].guidProfile, out isEnable) == TSF_NativeAPI.S_OK)
                                {
                                    if (isEnable)
                                    {
                                        // Uses an ordinal exact comparison, so a description that
                                        // only contains desc does not match here.
                                        if (Marshal.PtrToStringBSTR(descPtr).Equals(desc))
                                        {
                                            Marshal.FreeBSTR(descPtr);
                                            return profiles.ActivateLanguageProfile(ref pProfile[0].clsid, pProfile[0].langid, ref pProfile[0].guidProfile) == TSF_NativeAPI.S_OK;
                                        }
                                    }
                                }
                                // Frees the description of each profile that was not activated
                                // before moving on to the next one; a match frees it before it returns.
                                Marshal.FreeBSTR(descPtr);
                            }
                        }
                    }
                }
                finally
                {
                    Marshal.ReleaseComObject(profiles);
                }
            }
            return false;
        }
        #endregion
    }
}
