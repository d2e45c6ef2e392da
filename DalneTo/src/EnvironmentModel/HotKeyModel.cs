/*
 * Registers three configured keys as system-wide hotkeys on a window handle and keeps each
 * registration in step with its entry's IsGlobal flag. The constructor gathers the three entries
 * from the configuration and subscribes to their change event. Asyn then registers only the
 * entries currently marked global. Each later toggle unregisters that id and registers it again
 * only if the flag is now on. Dispose unsubscribes from the entries and unregisters every id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DalneTo.Base;
using DalneTo.Model;

namespace DalneTo.EnvironmentModel
{
    /// <summary>
    /// 快捷键设置
    /// </summary>
    public class HotKeyModel : TyExcute<bool>
    {

        private IntPtr Handle { get; set; }

        /// <summary>
        /// Dispose walks this whole list, so it unregisters all three ids, including ones that were
        /// never registered.
        /// </summary>
        private List<HotKeyReflection> HotkeysList = new List<HotKeyReflection>();
        public HotKeyModel(IntPtr handle)
        {
            Handle = handle;
            HotkeysList.Add(GlobalModel.Instance.Config.F3Global);
            HotkeysList.Add(GlobalModel.Instance.Config.F4Global);
            HotkeysList.Add(GlobalModel.Instance.Config.F5Global);
            foreach (var item in HotkeysList)
            {
                item.ChangeIsGlobal += Global_ChangeIsGlobal;
            }
        }

        /// <summary>
        /// Always unregisters before anything else, so the id is never registered twice. It
        /// registers again, with the entry's current Key, only when IsGlobal is now true. For
        /// example, turning the flag from true to false only unregisters.
        /// </summary>
        private void Global_ChangeIsGlobal(object sender, TyEventArgs<HotKeyReflection> e)
        {
            RemoveHotKey(e.Result.Id);
            if (e.Result.IsGlobal)
            {
                AddHotKey(e.Result.Key, e.Result.Id);
            }
        }

        public override void Asyn()
        {
            foreach (HotKeyReflection hotKeyReflection in HotkeysList.Where(hotKeyReflection => hotKeyReflection.IsGlobal))
            {
                AddHotKey(hotKeyReflection.Key, hotKeyReflection.Id);
            }
        }

        /// <summary>
        /// KeyModifiers.None means the bare key, with no Ctrl, Alt or Shift, fires the hotkey. A
        /// failed registration is only logged, so the caller gets no signal.
        /// </summary>
        public void AddHotKey(Keys key, int id)
        {
            //注册热键
            if (!APIOpration.RegisterHotKey(Handle, id, APIOpration.KeyModifiers.None, key))
            {
                LogModel.Instance.WriteNormalText("快捷键" + key + "注册全局失败！");
            }
        }

        public void RemoveHotKey(int id)
        {
            //注销热键
            if (!APIOpration.UnregisterHotKey(Handle, id))
            {
                LogModel.Instance.WriteNormalText("快捷键id" + id + "取消全局失败！");
            }
        }
        public override void Dispose()
        {
            foreach (HotKeyReflection reflection in HotkeysList)
            {
                reflection.ChangeIsGlobal -= Global_ChangeIsGlobal;
                // The result of UnregisterHotKey is ignored here, so ids that were not registered
                // fail without any log entry.
                APIOpration.UnregisterHotKey(Handle, reflection.Id);
            }
        }

    }


    public class HotKeyReflection
    {
        public int Id { get; set; }
        public event EventHandler<TyEventArgs<HotKeyReflection>> ChangeIsGlobal;
        protected virtual void OnChangeIsGlobal(TyEventArgs<HotKeyReflection> e)
        {
            var handler = ChangeIsGlobal;
            if (handler != null) handler(this, e);
        }
        private bool _isGlobal;
        public bool IsGlobal
        {
            get { return _isGlobal; }
            set
            {
                // Setting the value it already has raises no event, so the hotkey is not
                // unregistered and registered again.
                if (_isGlobal != value)
                {
                    _isGlobal = value;
                    // The entry passes itself, and Global_ChangeIsGlobal reads its Id, Key and new
                    // IsGlobal from e.Result.
                    OnChangeIsGlobal(new TyEventArgs<HotKeyReflection>(this, null));
                }
            }
        }
        public Keys Key { get; set; }
    }
}
